using System;
using System.Globalization;
using System.Windows;

namespace i_ZamDDNexo_v4.Views.FormSizeSavers
{
    /// <summary>
    /// Keeps the main window's size, place and maximized state in one string setting.
    /// </summary>
    public static class FormSizeSaverMainWindow
    {
        /// <summary>
        /// Restores the stored size at once, so the caller can read Height right after
        /// registering (0 when nothing usable is stored), and the place and maximized state only
        /// with a usable stored size. On closing it hands the current values to saveSetting.
        /// </summary>
        public static void RegisterForm(Window form, Func<string> getSetting, Action<string> saveSetting)
        {
            FormSizeSaverSettings settings = FormSizeSaverSettings.FromString(getSetting());
            form.Height = settings.Height;
            form.Width = settings.Width;
            if (settings.Height >= 10)
            {
                form.WindowStartupLocation = WindowStartupLocation.Manual;
                form.Top = settings.YLoc;
                form.Left = settings.XLoc;
                if (settings.Maximized)
                    form.WindowState = WindowState.Maximized;
            }

            form.Closing += (sender, e) =>
            {
                // A maximized window keeps the size and place it returns to.
                Rect granice = form.WindowState == WindowState.Normal ? new Rect(form.Left, form.Top, form.Width, form.Height) : form.RestoreBounds;
                saveSetting(new FormSizeSaverSettings
                {
                    Height = granice.Height,
                    Width = granice.Width,
                    YLoc = granice.Top,
                    XLoc = granice.Left,
                    Maximized = form.WindowState == WindowState.Maximized
                }.ToString());
            };
        }
    }

    [Serializable]
    class FormSizeSaverSettings
    {
        public double Height = 0;
        public double Width = 0;
        public double YLoc = 0;
        public double XLoc = 0;
        public bool Maximized = false;
        /// <summary>
        /// Invariant "R" keeps the text round-trippable despite the pl-PL culture set at startup,
        /// whose decimal separator is a comma. Example: "500;950;10;20;False".
        /// </summary>
        public override string ToString()
        {
            return string.Join(";",
                Height.ToString("R", CultureInfo.InvariantCulture),
                Width.ToString("R", CultureInfo.InvariantCulture),
                YLoc.ToString("R", CultureInfo.InvariantCulture),
                XLoc.ToString("R", CultureInfo.InvariantCulture),
                Maximized.ToString(CultureInfo.InvariantCulture));
        }
        /// <summary>
        /// A null, short or malformed value gives all zeros and not maximized, never an exception.
        /// </summary>
        internal static FormSizeSaverSettings FromString(string value)
        {
            try
            {
                string[] parts = value.Split(';');
                FormSizeSaverSettings settings = new FormSizeSaverSettings();
                settings.Height = double.Parse(parts[0], CultureInfo.InvariantCulture);
                settings.Width = double.Parse(parts[1], CultureInfo.InvariantCulture);
                settings.YLoc = double.Parse(parts[2], CultureInfo.InvariantCulture);
                settings.XLoc = double.Parse(parts[3], CultureInfo.InvariantCulture);
                settings.Maximized = bool.Parse(parts[4]);
                return settings;
            }
            catch (Exception)
            {
                return new FormSizeSaverSettings();
            }
        }
    }
}
