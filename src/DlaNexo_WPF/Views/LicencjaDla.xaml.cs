/*
 * Asks the LicGen_v4 service for a licence using the program and company details the caller sets
 * before showing the window. Window_Loaded displays those inputs. A successful fetch replaces
 * NrLicencji with the server's number, fills the result properties and closes with DialogResult
 * true, while a failure leaves them unset and keeps the window open.
 */
using System;
using System.Windows;
using DlaNexo_WPF.GenLicWS_v4;

namespace DlaNexo_WPF.Views
{
    /// <summary>
    /// Fetches the program's licence for the company from the licence server. Licencja stays
    /// empty unless the server handed one out.
    /// </summary>
    public partial class LicencjaDla : Window
    {
        public string NrLicencji { get; set; }
        public string Program { get; set; }
        public string Wersja { get; set; }
        public string Klient { get; set; }
        public string NIP { get; set; }
        public string GuidProgramu { get; set; }
        public bool CzySaObszary { get; set; }

        /// <summary>
        /// The licence handed out, encrypted; empty when none was.
        /// </summary>
        public string Licencja { get; private set; }
        public bool CzyDemo { get; private set; }
        public DateTime DataWaznosci { get; private set; }
        public int IleStanowisk { get; private set; }
        public string DaneDystrybutora { get; private set; }

        public LicencjaDla()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs once the window loads, so the caller must assign these properties before showing
        /// it.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            txtProgram.Text = Program + " " + Wersja;
            txtKlient.Text = Klient;
            txtNIP.Text = NIP;
            txtNrLicencji.Text = NrLicencji;
        }

        private void btnPobierz_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Any exception from this call skips every assignment below, so no partial result
                // is kept.
                PobranaLicencja pobrana = new LicGen_v4().PobierzLicencje(GuidProgramu, NIP, NrLicencji, Program, Wersja, Klient, CzySaObszary);
                NrLicencji = pobrana.NrLicencji;
                CzyDemo = pobrana.CzyDemo;
                DataWaznosci = pobrana.DataWaznosci;
                IleStanowisk = pobrana.IleStanowisk;
                DaneDystrybutora = pobrana.DaneDystrybutora;
                Licencja = pobrana.Licencja;
                // This closes a window opened with ShowDialog; until then the user can press
                // Pobierz again after a failure.
                DialogResult = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Nie pobrano licencji: " + ex.Message, "Licencja", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }
    }
}
