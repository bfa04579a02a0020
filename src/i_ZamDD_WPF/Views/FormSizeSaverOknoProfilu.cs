using System;
using System.Windows;

namespace i_ZamDD_WPF.Views
{
    /// <summary>
    /// Remembers the size, position and maximized state of the profile window. The saved text is
    /// FormSizeSaverSettings.ToString(), kept by the caller through the getter and setter.
    /// </summary>
    public static class FormSizeSaverOknoProfilu
    {
        /// <summary>
        /// Call before InitializeComponent: Initialized comes at its end, so the saved size
        /// replaces the one written in the XAML; with nothing saved yet the window keeps its XAML
        /// size. The size is saved once, when the window closes.
        /// </summary>
        public static void RegisterForm(Window window, Func<string> getSetting, Action<string> saveSetting)
        {
            window.Initialized += (sender, e) =>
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
            };
            window.Closing += (sender, e) =>
            {
                // A maximized or minimized window keeps its normal bounds in RestoreBounds.
                Rect r = window.WindowState == WindowState.Normal ? new Rect(window.Left, window.Top, window.Width, window.Height) : window.RestoreBounds;
                saveSetting(new FormSizeSaverSettings { Height = r.Height, Width = r.Width, YLoc = r.Top, XLoc = r.Left, Maximized = window.WindowState == WindowState.Maximized }.ToString());
            };
        }
    }
}
