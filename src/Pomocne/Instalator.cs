using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text;
using System.Text.RegularExpressions;

namespace Pomocne
{
    /// <summary>
    /// Installs T-SQL scripts written as for SSMS: batches separated by lines holding only GO.
    /// </summary>
    public class Instalator
    {
        private static readonly Regex LiniaGO = new Regex(@"^\s*GO\s*(--.*)?$", RegexOptions.IgnoreCase);

        /// <summary>
        /// Runs each batch in turn on the caller's open connection; the first error stops the
        /// script and reaches the caller.
        /// </summary>
        public void InstallSQLScript(string sSkrypt, SqlConnection cn)
        {
            foreach (string paczka in PodzielNaPaczki(sSkrypt))
            {
                using (var cmd = new SqlCommand(paczka, cn))
                {
                    cmd.CommandTimeout = 0;
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// The batches of a script, without the GO lines and without empty batches.
        /// </summary>
        public static List<string> PodzielNaPaczki(string sSkrypt)
        {
            var paczki = new List<string>();
            var biezaca = new StringBuilder();
            foreach (string linia in (sSkrypt ?? string.Empty).Replace("\r\n", "\n").Split('\n'))
            {
                if (LiniaGO.IsMatch(linia))
                {
                    DodajPaczke(paczki, biezaca);
                    continue;
                }
                biezaca.AppendLine(linia);
            }
            DodajPaczke(paczki, biezaca);
            return paczki;
        }

        private static void DodajPaczke(List<string> paczki, StringBuilder biezaca)
        {
            string paczka = biezaca.ToString().Trim();
            if (paczka.Length > 0)
                paczki.Add(paczka);
            biezaca.Clear();
        }
    }
}
