using System.Configuration;

namespace DlaNexo_WPF.Properties
{
    /// <summary>
    /// The sign-in dialog's memory of the last sign-in, both values encrypted, in the user's
    /// settings.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default => defaultInstance;

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string OstatniePolaczenie
        {
            get { return (string)this["OstatniePolaczenie"]; }
            set { this["OstatniePolaczenie"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string OstatniUzytkownik
        {
            get { return (string)this["OstatniUzytkownik"]; }
            set { this["OstatniUzytkownik"] = value; }
        }
    }
}
