using System.Windows;
using Pomocne;

namespace DlaNexo_WPF.Views
{
    /// <summary>
    /// Changes the connection and the nexo operator of the running program.
    /// </summary>
    public partial class ParametryPolaczeniaNexo : Window
    {
        /// <summary>
        /// The connection string, plain.
        /// </summary>
        public string Get_Connection => ctrlPolaczenie.Polaczenie;

        /// <summary>
        /// The user string "Id|Login|Password", encrypted.
        /// </summary>
        public string Get_User => Szyfrowanie.Szyfrujv2(ctrlPolaczenie.Uzytkownik);

        public ParametryPolaczeniaNexo()
        {
            InitializeComponent();
        }

        /// <param name="conn">The plain connection string.</param>
        /// <param name="user">The user string, encrypted or not.</param>
        public ParametryPolaczeniaNexo(string conn, string user) : this()
        {
            ctrlPolaczenie.Ustaw(conn, user);
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (ctrlPolaczenie.Zatwierdz())
                DialogResult = true;
        }
    }
}
