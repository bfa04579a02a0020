/*
 * Shows licence details the caller passes in as ready-made strings, copying them into text fields
 * and closing on OK.
 */
using System.Windows;

namespace DlaNexo_WPF.Views
{
    /// <summary>
    /// The program and the licence it runs under.
    /// </summary>
    public partial class About : Window
    {
        /// <summary>
        /// InitializeComponent runs first because the text boxes exist only after it, and every
        /// value arrives already formatted as text.
        /// </summary>
        public About(string podmiot, string programIWersja, string dystrybutor, string nrLicencji, string ileStanowisk, string dataWaznosci, string rodzaj)
        {
            InitializeComponent();
            txtPodmiot.Text = podmiot;
            txtProgram.Text = programIWersja;
            txtDystrybutor.Text = dystrybutor;
            txtNrLicencji.Text = nrLicencji;
            txtIleStanowisk.Text = ileStanowisk;
            txtDataWaznosci.Text = dataWaznosci;
            txtRodzaj.Text = rodzaj;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
