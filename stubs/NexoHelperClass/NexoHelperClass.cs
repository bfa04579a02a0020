// Stand-in for the InsERT nexo engine (Sfera) and its helper, which can't be had here. It keeps
// the session state (engine started, operator signed in) and the ZD documents it was asked for,
// to number them; it opens no SQL connection and checks no password.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NexoHelperClass.Core
{
    /// <summary>
    /// One line of a ZD (purchase order to a supplier).
    /// </summary>
    public class PozycjaZD
    {
        public int IdAsortymentu { get; set; }
        public decimal Ilosc { get; set; }
        public string JednostkaMiary { get; set; }
        public string Opis { get; set; }
        public string NumerReferencyjny { get; set; }
    }

    /// <summary>
    /// A ZD made by the engine: its number, supplier, warehouse and lines.
    /// </summary>
    public class DokumentZD
    {
        public string Sygnatura { get; set; }
        public int IdKontrahenta { get; set; }
        public int IdMagazynu { get; set; }
        public List<PozycjaZD> Pozycje { get; set; }
    }

    public static class NexoHelperClass
    {
        private static readonly object blokada = new object();
        private static readonly List<DokumentZD> dokumenty = new List<DokumentZD>();
        private static bool uruchomiona;
        private static string zalogowanyOperator;

        public static bool CzySferaUruchomiona()
        {
            return uruchomiona;
        }

        /// <summary>
        /// Starts the engine on the given server and database; a new start drops the operator of
        /// the previous session.
        /// </summary>
        public static void UruchomSfere(string serwer, string baza, bool autentykacjaWindows, string login, string haslo)
        {
            lock (blokada)
            {
                zalogowanyOperator = null;
                uruchomiona = true;
            }
        }

        /// <summary>
        /// Signs the operator in. An operator with no login can't sign in: the sign-in fails and
        /// the engine session ends, as no work can be done in it.
        /// </summary>
        public static void ZalogujOperatoraSfery(string login, string haslo)
        {
            lock (blokada)
            {
                if (!uruchomiona)
                    throw new InvalidOperationException("Sfera nie jest uruchomiona.");
                if (string.IsNullOrEmpty(login))
                {
                    uruchomiona = false;
                    throw new InvalidOperationException("Nie znaleziono operatora Sfery.");
                }
                zalogowanyOperator = login;
            }
        }

        public static void ZakonczSfere()
        {
            lock (blokada)
            {
                uruchomiona = false;
                zalogowanyOperator = null;
            }
        }

        /// <summary>
        /// Makes one ZD for the supplier and warehouse from the given lines, numbered "ZD n/yyyy"
        /// within the current year. Throws InvalidOperationException when the engine is not
        /// started or no operator is signed in, ArgumentException when there are no lines.
        /// </summary>
        public static DokumentZD UtworzZD(int idKontrahenta, int idMagazynu, IEnumerable<PozycjaZD> pozycje)
        {
            lock (blokada)
            {
                if (!uruchomiona || string.IsNullOrEmpty(zalogowanyOperator))
                    throw new InvalidOperationException("Sfera nie jest uruchomiona lub nie zalogowano operatora.");
                List<PozycjaZD> lista = pozycje == null ? new List<PozycjaZD>() : pozycje.ToList();
                if (lista.Count == 0)
                    throw new ArgumentException("Dokument ZD nie ma pozycji.", nameof(pozycje));

                string rok = "/" + DateTime.Today.Year;
                int numer = dokumenty.Count(d => d.Sygnatura.EndsWith(rok)) + 1;
                var dokument = new DokumentZD { Sygnatura = "ZD " + numer + rok, IdKontrahenta = idKontrahenta, IdMagazynu = idMagazynu, Pozycje = lista };
                dokumenty.Add(dokument);
                return dokument;
            }
        }
    }
}
