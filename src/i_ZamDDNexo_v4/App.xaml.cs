/*
 * Starts the app by hand: it applies the "pl-Pl" culture to the UI thread, creates and shows
 * MainWindow, then runs the dispatcher loop.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows;

namespace i_ZamDDNexo_v4
{
    public class App : Application
    {
        public App()
        {
            try
            {
                // The culture is set before MainWindow is built, because its constructor reads
                // CurrentCulture for its Language.
                CultureInfo ci = new CultureInfo("pl-Pl");
                Thread.CurrentThread.CurrentCulture = ci;
                Thread.CurrentThread.CurrentUICulture = ci;

                MainWindow mw = new MainWindow();
                mw.Show();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "App");
            }
        }

        [STAThread]
        public static void Main()
        {
            App app = new App();
            app.Run();
        }
    }
}
