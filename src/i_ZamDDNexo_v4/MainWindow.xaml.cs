/*
 * Runs the main shell window. The constructor restores the stored size and theme and builds the
 * XAML. On Loaded, a busy indicator covers RunLog, which starts on a worker thread but does its UI
 * work through the dispatcher: it shows the launcher login dialog when a command-line switch is
 * present, then sets sUser, sConnStr and status. Loaded then either builds MainWindow_ViewModel
 * from those fields plus the tab control and busy indicator, or disables the menu and offers to
 * close. Tab changes pass the selected tab's product list to the view model.
 */
using System;
using System.Data.SqlClient;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Media;
using DlaNexo_WPF.Views;
using i_ZamDD_WPF.UserControls;
using i_ZamDD_WPF.Views;
using i_ZamDDNexo_v4.Properties;
using i_ZamDDNexo_v4.ViewModels;
using i_ZamDDNexo_v4.Views.FormSizeSavers;
using Telerik.Windows.Controls;

namespace i_ZamDDNexo_v4
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : RadWindow
    {
        /// <summary>
        /// Holds the login dialog's Get_User value. When it is non-empty before login, it goes
        /// through Deszyfrujv2 to prefill the dialog, and Loaded hands it to the view model.
        /// </summary>
        public string sUser { get; set; }
        /// <summary>
        /// Stays null until a login dialog returns DialogRes true; Loaded treats null or empty as
        /// having no database connection.
        /// </summary>
        private string sConnStr { get; set; }
        /// <summary>
        /// Created only by Loaded after a successful login.
        /// </summary>
        MainWindow_ViewModel mw_VM;
        string status = "";
        public MainWindow()
        {
            try
            {
                // RegisterForm restores the stored size first, leaving Height at 0 when nothing
                // usable is stored. It also hooks Closing so the current bounds are written to
                // MainWindowSettings and saved.
                FormSizeSaverMainWindow.RegisterForm(this, () => Settings.Default.MainWindowSettings, s => { Settings.Default.MainWindowSettings = s; Settings.Default.Save(); });
                // The theme is set before InitializeComponent so the controls it creates take it.
                StyleManager.ApplicationTheme = Settings.Default.Thema;

                InitializeComponent();

                // WPF formats bound values as en-US unless Language is set; this uses the culture
                // App put on the thread.
                this.Language = XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag);
                // Below 10 is the same threshold RegisterForm uses for an unusable saved size, so
                // a first run opens at 950 by 500.
                if (radWindow.Height < 10)
                {
                    radWindow.Height = 500;
                    radWindow.Width = 950;
                    radWindow.HorizontalAlignment = HorizontalAlignment.Center;
                }
                radWindow.IconTemplate = this.Resources["WindowIconTemplate"] as DataTemplate;
            }
            catch (Exception e)
            {
                MessageBox.Show("Napotkano problem\n" + e.Message, "MainWindow");
            }
        }

        /// <summary>
        /// The busy indicator covers the whole sign-in. The finally clears it even when sign-in
        /// fails, and any exception here is shown in a message.
        /// </summary>
        private async void radWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                busy.IsBusy = true;

                // Finds the Window hosting this RadWindow to show it in the taskbar and set the
                // embedded icon; with no host, both steps are skipped.
                Window win = (sender as RadWindow).ParentOfType<Window>();
                if (win != null)
                {
                    win.ShowInTaskbar = true;
                    win.Icon = ConvertToImageSource(i_ZamDDNexo_v4.Properties.Resources.welrobex);
                }
                // RunLog's sleep happens off the UI thread, and its dialog runs through
                // Dispatcher.Invoke, which returns only after the dialog closes, so the fields it
                // sets are ready after the await.
                await Task.Run(() => RunLog());

                // This branch is taken when the launcher switch is absent or the dialog did not
                // report success; answering No leaves the window open with its menu disabled.
                if (string.IsNullOrEmpty(sConnStr))
                {
                    radMenu.IsEnabled = false;
                    MessageBoxResult mr = MessageBox.Show("Nie połączono z bazą danych. \n Czy zamknąć program?", "Komunikat", MessageBoxButton.YesNo, MessageBoxImage.Question);
                    if (mr == MessageBoxResult.Yes)
                    {
                        this.Close();
                    }
                }
                else
                {
                    mw_VM = new MainWindow_ViewModel(status, sConnStr,
                        ref radTabControl, ref busy, sUser);
                    this.DataContext = mw_VM;

                    // When Wersja is null it becomes empty, so the title then has three spaces
                    // between Nazwa and the dash.
                    this.Header = string.Format("{0} {1} {2}",Settings.Default.Nazwa, (Settings.Default.Wersja ?? ""), " - Program do tworzenia zamówień");
                    mw_VM.SprawdzLicencje();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Napotkano problem\n" + ex.Message, "MainWindow");
            }
            finally
            {
                busy.IsBusy = false;
            }
        }
        /// <summary>
        /// Every step that touches the UI is inside Dispatcher.Invoke; only the sleep runs on the
        /// calling worker thread.
        /// </summary>
        public void RunLog()
        {
            try
            {

                Thread.Sleep(500);
                Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    // autologowanie
                    string pName = "/UruchomionePrzezInsLauncher";
                    // Login happens only when a command-line argument equals this switch, ignoring
                    // case.
                    if (Environment.GetCommandLineArgs().Any(a => string.Compare(a, pName, true) == 0))
                    {
                        LogowanieNexoLauncher log = string.IsNullOrEmpty(sUser) ? new LogowanieNexoLauncher() : new LogowanieNexoLauncher(Pomocne.Szyfrowanie.Deszyfrujv2(sUser));
                        if (!string.IsNullOrEmpty(sConnStr))
                        {
                            try
                            {
                                // Takes the value of the second ';' segment: "Data
                                // Source=s;Initial Catalog=db" gives "Logowanie do db". Too few
                                // segments or no '=' ends in the empty catch and keeps the default
                                // header.
                                string[] pconn = sConnStr.Split(';');
                                log.Set_Header = "Logowanie do " + pconn[1].Split('=')[1];
                            }
                            catch { }
                        }
                        log.Owner = Application.Current.MainWindow;
                        log.ShowDialog();

                        if (log.DialogRes)
                        {
                            // sUser keeps Get_User as returned, while sConnStr keeps the
                            // Deszyfrujv2 form of Get_Conn, which Loaded and the view model
                            // receive.
                            sUser = log.Get_User;
                            sConnStr = Pomocne.Szyfrowanie.Deszyfrujv2(log.Get_Conn);
                            Settings.Default.Save();

                            // The status needs a connection string and two '|' parts. If either is
                            // wrong, the exception goes to the outer catch and the alert.
                            string[] parm_user = Pomocne.Szyfrowanie.Deszyfrujv2(log.Get_User).Split('|');

                            // For example, a user value that becomes "5|admin" puts "admin" after
                            // the user label.
                            status = "Połączono do bazy: " + new SqlConnectionStringBuilder(sConnStr).InitialCatalog + " | Zalogowano użytkownika: " + parm_user[1];
                        }
                    }
                }));
            }
            catch (Exception e)
            {
                // The exception is caught on the worker thread, so the alert goes through the
                // dispatcher. Loaded's await then completes normally and continues with whatever
                // fields were set before the failure.
                Application.Current.Dispatcher.Invoke((Action)(() => RadWindow.Alert(new DialogParameters() { Content = "Błąd podczas uruchamiana aplikacji. " + e.Message, Header = "Błąd" })));
            }
        }
        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// The source is a copy, so the GDI bitmap and the Bitmap are released once it is made.
        /// </summary>
        public static ImageSource ConvertToImageSource(Icon icon)
        {
            // Stays null on any failure, and the caller assigns that as the window icon.
            ImageSource imageSource = null;
            try
            {
                Bitmap bitmap = icon.ToBitmap();
                IntPtr hBitmap = bitmap.GetHbitmap();

                // Int32Rect.Empty copies the whole bitmap, and IntPtr.Zero means no palette.
                imageSource = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                DeleteObject(hBitmap);
                bitmap.Dispose();
            }
            catch
            {

            }
            return imageSource;
        }

        private void radTabControl_SelectionChanged(object sender, Telerik.Windows.Controls.RadSelectionChangedEventArgs e)
        {
            try
            {
                foreach (var item in mw_VM.ProfileZD)
                {
                    if (item.indexZakladki == mw_VM.WybranaZakladka)
                    {
                        // Runs for every profile whose indexZakladki equals WybranaZakladka.
                        // Content that is not a ctrlListaProduktowDoZD arrives as null. Any
                        // exception, such as mw_VM still being null before Loaded finishes, ends
                        // the handler with no message.
                        mw_VM.Wyswietl((radTabControl.SelectedItem as RadTabItem).Content as ctrlListaProduktowDoZD, item);
                    }
                }
            }
            catch
            {

            }
        }
    }
}
