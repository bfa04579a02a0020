using System.Windows;
using System.Windows.Controls;
using DlaNexo_WPF.Properties;
using Pomocne;

namespace DlaNexo_WPF.Views
{
    /// <summary>
    /// Sign-in at the program's start: connection and nexo operator. Opens with the connection
    /// and operator of the last sign-in, kept encrypted in the user's settings.
    /// </summary>
    public partial class LogowanieNexoLauncher : Window
    {
        /// <summary>
        /// True when the user signed in.
        /// </summary>
        public bool DialogRes { get; private set; }

        /// <summary>
        /// The user string "Id|Login|Password", encrypted.
        /// </summary>
        public string Get_User => Szyfrowanie.Szyfrujv2(ctrlPolaczenie.Uzytkownik);

        /// <summary>
        /// The connection string, encrypted.
        /// </summary>
        public string Get_Conn => Szyfrowanie.Szyfrujv2(ctrlPolaczenie.Polaczenie);

        public string Set_Header
        {
            set { Title = value; }
        }

        public new ContentControl Owner
        {
            get { return base.Owner; }
            set { base.Owner = value as Window; }
        }

        public LogowanieNexoLauncher() : this(Settings.Default.OstatniUzytkownik)
        {
        }

        /// <param name="user">The operator to preselect: "Id|Name|Password", encrypted or not.</param>
        public LogowanieNexoLauncher(string user)
        {
            InitializeComponent();
            ctrlPolaczenie.Ustaw(Szyfrowanie.Deszyfrujv2(Settings.Default.OstatniePolaczenie), user);
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (!ctrlPolaczenie.Zatwierdz())
                return;

            DialogRes = true;
            DialogResult = true;
        }
    }
}
