using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace DlaNexo_WPF.ViewModels
{
    /// <summary>
    /// The rules of the sign-in and connection dialogs, and the operator signed in. Names no WPF
    /// type.
    /// </summary>
    public class LogowanieNexoLauncherViewModel
    {
        /// <summary>
        /// Osoba_Id of the operator chosen in the last accepted dialog; null before any.
        /// </summary>
        public static int? SharedIdUsera { get; set; }

        /// <summary>
        /// The connection string in one of the two shapes the program reads by position: with a
        /// SQL login "Persist Security Info=True;User ID=L;Password=P;Initial Catalog=DB;Data
        /// Source=SRV", with Windows login "Integrated Security=SSPI;Persist Security
        /// Info=False;Initial Catalog=DB;Data Source=SRV".
        /// </summary>
        public static string ZbudujPolaczenie(string serwer, string baza, bool autentykacjaWindows, string login, string haslo)
        {
            if (autentykacjaWindows)
                return "Integrated Security=SSPI;Persist Security Info=False;Initial Catalog=" + baza + ";Data Source=" + serwer;
            return "Persist Security Info=True;User ID=" + login + ";Password=" + haslo + ";Initial Catalog=" + baza + ";Data Source=" + serwer;
        }

        /// <summary>
        /// Reads the fields back from a connection string by key; a missing key gives "". False
        /// when the server or the database is missing.
        /// </summary>
        public static bool RozbierzPolaczenie(string polaczenie, out string serwer, out string baza, out bool autentykacjaWindows, out string login, out string haslo)
        {
            var pola = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string czesc in (polaczenie ?? string.Empty).Split(';'))
            {
                int i = czesc.IndexOf('=');
                if (i > 0)
                    pola[czesc.Substring(0, i).Trim()] = czesc.Substring(i + 1);
            }
            serwer = DajPole(pola, "Data Source");
            baza = DajPole(pola, "Initial Catalog");
            login = DajPole(pola, "User ID");
            haslo = DajPole(pola, "Password");
            autentykacjaWindows = pola.ContainsKey("Integrated Security");
            return serwer.Length > 0 && baza.Length > 0;
        }

        private static string DajPole(Dictionary<string, string> pola, string klucz)
        {
            string wartosc;
            return pola.TryGetValue(klucz, out wartosc) ? wartosc : string.Empty;
        }

        /// <summary>
        /// The user string "Id|Login|Password", Id being Uzytkownicy.Id.
        /// </summary>
        public static string ZbudujUzytkownika(int id, string login, string haslo)
        {
            return id + "|" + login + "|" + haslo;
        }

        /// <summary>
        /// Splits a decrypted user string as the program does (fields 0, 1 and 2 of a split on
        /// '|'). False when there are fewer than three fields or the id is not a number.
        /// </summary>
        public static bool RozbierzUzytkownika(string uzytkownik, out int id, out string login, out string haslo)
        {
            string[] pola = (uzytkownik ?? string.Empty).Split('|');
            login = pola.Length > 1 ? pola[1] : string.Empty;
            haslo = pola.Length > 2 ? pola[2] : string.Empty;
            return int.TryParse(pola[0], out id) && pola.Length >= 3;
        }

        /// <summary>
        /// The nexo operators (Id, Osoba_Id, Login) of the database, by login.
        /// </summary>
        public static DataTable DajUzytkownikow(string polaczenie)
        {
            using (var cn = new SqlConnection(polaczenie))
            {
                cn.Open();
                return Pomocne.Pomocne.RunSQL(cn, "SELECT Id, Osoba_Id, Login FROM ModelDanychContainer.Uzytkownicy ORDER BY Login", false);
            }
        }
    }
}
