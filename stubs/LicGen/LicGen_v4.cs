// Stand-in for the licence server's web service (GenLicWS_v4), which can't be reached here.
// Every call refuses, so no licence is ever handed out and no purchase is registered.
using System;
using System.Net;

namespace DlaNexo_WPF.GenLicWS_v4
{
    /// <summary>
    /// A licence as the server hands it out.
    /// </summary>
    public class PobranaLicencja
    {
        public string Licencja { get; set; }
        public string NrLicencji { get; set; }
        public bool CzyDemo { get; set; }
        public DateTime DataWaznosci { get; set; }
        public int IleStanowisk { get; set; }
        public string DaneDystrybutora { get; set; }
    }

    public class LicGen_v4
    {
        /// <summary>
        /// Registers a purchase of the program by the company and returns its transaction id.
        /// </summary>
        public Guid StartTransakcji(string guid, string nip, string nr, string nazwaKlienta)
        {
            throw Odmowa();
        }

        /// <summary>
        /// Hands out the licence of the program for the company.
        /// </summary>
        public PobranaLicencja PobierzLicencje(string guid, string nip, string nr, string program, string wersja, string nazwaKlienta, bool czySaObszary)
        {
            throw Odmowa();
        }

        private static WebException Odmowa()
        {
            return new WebException("Serwer licencji jest niedostępny.");
        }
    }
}
