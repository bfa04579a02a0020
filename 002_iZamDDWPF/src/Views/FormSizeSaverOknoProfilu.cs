using System;
using System.Windows;

namespace i_ZamDD_WPF.Views
{
    /// <summary>
    /// Remembers the size, position and maximized state of the profile window. The saved text is
    /// FormSizeSaverSettings.ToString(), kept by the caller through the getter and setter.
    /// </summary>
    public class FormSizeSaverOknoProfilu
    {
        private readonly Window window;
        private readonly Func<string> getSetting;
        private readonly Action<string> saveSetting;

        private FormSizeSaverOknoProfilu(Window window, Func<string> getSetting, Action<string> saveSetting)
        {
            this.window = window;
            this.getSetting = getSetting;
            this.saveSetting = saveSetting;

            // Initialized comes at the end of InitializeComponent, so the saved size replaces the
            // one written in the XAML. The size is saved once, when the window closes.
            window.Initialized += InitializedHandler;
            window.Closing += ClosingHandler;
        }

        /// <summary>
        /// Call before InitializeComponent. With nothing saved yet the window keeps its XAML size.
        /// </summary>
        public static FormSizeSaverOknoProfilu RegisterForm(Window window, Func<string> getSetting, Action<string> saveSetting)
        {
            return new FormSizeSaverOknoProfilu(window, getSetting, saveSetting);
        }

        private void InitializedHandler(object sender, EventArgs e)
        {
            FormSizeSaverSettings settings = FormSizeSaverSettings.FromString(getSetting());
            if (settings.Height > 0 && settings.Width > 0)
            {
                window.WindowStartupLocation = WindowStartupLocation.Manual;
                window.Height = settings.Height;
                window.Width = settings.Width;
                window.Top = settings.YLoc;
                window.Left = settings.XLoc;
            }
            if (settings.Maximized)
            {
                window.WindowState = WindowState.Maximized;
            }
        }

        private void ClosingHandler(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // A maximized or minimized window keeps its normal bounds in RestoreBounds.
            Rect r = window.WindowState == WindowState.Normal ? new Rect(window.Left, window.Top, window.Width, window.Height) : window.RestoreBounds;
            saveSetting(new FormSizeSaverSettings { Height = r.Height, Width = r.Width, YLoc = r.Top, XLoc = r.Left, Maximized = window.WindowState == WindowState.Maximized }.ToString());
        }
    }
}
