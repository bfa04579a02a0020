using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using DlaNexo_WPF.Properties;
using DlaNexo_WPF.ViewModels;
using Pomocne;

namespace DlaNexo_WPF.Views
{
    /// <summary>
    /// The fields both connection dialogs share: server, database, Windows or SQL login, and the
    /// nexo operator with the password the engine checks at sign-in.
    /// </summary>
    public partial class ctrlPolaczenieNexo : UserControl
    {
        private int? idOperatora;
        private string polaczenieListy;

        /// <summary>
        /// The plain connection string of the accepted fields.
        /// </summary>
        public string Polaczenie { get; private set; }

        /// <summary>
        /// The plain user string "Id|Login|Password" of the accepted operator.
        /// </summary>
        public string Uzytkownik { get; private set; }

        public ctrlPolaczenieNexo()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fills the fields from a plain connection string and a user string, encrypted or not,
        /// and loads the operators when the connection is given.
        /// </summary>
        public void Ustaw(string polaczenie, string uzytkownik)
        {
            string serwer, baza, login, haslo, loginOperatora, hasloOperatora;
            bool autentykacjaWindows;
            int id;
            bool jestPolaczenie = LogowanieNexoLauncherViewModel.RozbierzPolaczenie(polaczenie, out serwer, out baza, out autentykacjaWindows, out login, out haslo);
            txtSerwer.Text = serwer;
            txtBaza.Text = baza;
            if (jestPolaczenie && !autentykacjaWindows)
                rbSQL.IsChecked = true;
            txtLogin.Text = login;
            pbHaslo.Password = haslo;

            if (LogowanieNexoLauncherViewModel.RozbierzUzytkownika(Szyfrowanie.Deszyfrujv2(uzytkownik), out id, out loginOperatora, out hasloOperatora))
            {
                idOperatora = id;
                pbHasloOperatora.Password = hasloOperatora;
            }

            if (jestPolaczenie)
                PobierzOperatorow(false);
        }

        private string DajPolaczenie()
        {
            return LogowanieNexoLauncherViewModel.ZbudujPolaczenie(txtSerwer.Text.Trim(), txtBaza.Text.Trim(), rbWindows.IsChecked == true, txtLogin.Text, pbHaslo.Password);
        }

        /// <summary>
        /// Loads the operators of the database in the fields and selects the one last chosen.
        /// Errors are shown only when the user asked for the list.
        /// </summary>
        private void PobierzOperatorow(bool bPokazBlad)
        {
            try
            {
                string polaczenie = DajPolaczenie();
                cmbOperator.ItemsSource = LogowanieNexoLauncherViewModel.DajUzytkownikow(polaczenie).DefaultView;
                cmbOperator.SelectedValue = idOperatora;
                polaczenieListy = polaczenie;
            }
            catch (Exception ex)
            {
                cmbOperator.ItemsSource = null;
                polaczenieListy = null;
                if (bPokazBlad)
                    MessageBox.Show(ex.Message, "Pobranie operatorów");
            }
        }

        private void btnPobierz_Click(object sender, RoutedEventArgs e)
        {
            PobierzOperatorow(true);
        }

        /// <summary>
        /// Accepts the fields when an operator of the database now in the fields is chosen: sets
        /// Polaczenie, Uzytkownik and SharedIdUsera (the operator's Osoba_Id), and keeps both,
        /// encrypted, for the next sign-in.
        /// </summary>
        public bool Zatwierdz()
        {
            string polaczenie = DajPolaczenie();
            var wiersz = cmbOperator.SelectedItem as DataRowView;
            if (wiersz == null || polaczenie != polaczenieListy)
            {
                MessageBox.Show("Pobierz listę operatorów podanej bazy i wybierz operatora.", "Logowanie");
                return false;
            }

            idOperatora = Convert.ToInt32(wiersz["Id"]);
            Polaczenie = polaczenie;
            Uzytkownik = LogowanieNexoLauncherViewModel.ZbudujUzytkownika(idOperatora.Value, Convert.ToString(wiersz["Login"]), pbHasloOperatora.Password);
            LogowanieNexoLauncherViewModel.SharedIdUsera = wiersz["Osoba_Id"] == DBNull.Value ? (int?)null : Convert.ToInt32(wiersz["Osoba_Id"]);
            Settings.Default.OstatniePolaczenie = Szyfrowanie.Szyfrujv2(Polaczenie);
            Settings.Default.OstatniUzytkownik = Szyfrowanie.Szyfrujv2(Uzytkownik);
            Settings.Default.Save();
            return true;
        }
    }
}
