// Stand-in for Telerik UI for WPF (themes, StyleManager, LocalizationManager), written from this
// project's callers only, not from the vendor's code.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// A colour scheme: the background of the windows and controls it is applied to (a light tint,
    /// so that the controls' own text stays readable). Stored in settings by its class name (e.g.
    /// "Office2016Theme").
    /// </summary>
    [TypeConverter(typeof(ThemeConverter))]
    public abstract class Theme
    {
        internal readonly Brush Tlo;

        protected Theme(byte r, byte g, byte b)
        {
            Tlo = new SolidColorBrush(Color.FromRgb(r, g, b));
            Tlo.Freeze();
        }
    }

    public class Windows8Theme : Theme { public Windows8Theme() : base(0xFF, 0xFF, 0xFF) { } }
    public class Windows7Theme : Theme { public Windows7Theme() : base(0xE9, 0xEE, 0xF4) { } }
    public class VistaTheme : Theme { public VistaTheme() : base(0xF0, 0xF4, 0xF9) { } }
    public class Office2019Theme : Theme { public Office2019Theme() : base(0xF3, 0xF3, 0xF3) { } }
    public class Office2016Theme : Theme { public Office2016Theme() : base(0xF1, 0xF1, 0xF1) { } }
    public class Office2013Theme : Theme { public Office2013Theme() : base(0xFA, 0xFA, 0xFA) { } }
    public class Office_SilverTheme : Theme { public Office_SilverTheme() : base(0xE3, 0xE7, 0xEC) { } }
    public class Office_BlueTheme : Theme { public Office_BlueTheme() : base(0xD6, 0xE4, 0xF5) { } }
    public class Office_BlackTheme : Theme { public Office_BlackTheme() : base(0xD4, 0xD4, 0xD4) { } }
    public class CrystalTheme : Theme { public CrystalTheme() : base(0xF7, 0xF7, 0xF7) { } }
    public class FluentTheme : Theme { public FluentTheme() : base(0xFF, 0xFF, 0xFF) { } }
    public class GreenTheme : Theme { public GreenTheme() : base(0xE3, 0xF1, 0xE3) { } }
    public class Expression_DarkTheme : Theme { public Expression_DarkTheme() : base(0xC8, 0xC8, 0xC8) { } }
    public class TransparentTheme : Theme { public TransparentTheme() : base(0xF5, 0xF5, 0xF5) { } }
    public class SummerTheme : Theme { public SummerTheme() : base(0xFF, 0xF8, 0xE7) { } }

    /// <summary>Theme to and from its class name, so that settings can store one.</summary>
    public class ThemeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string nazwa = value as string;
            if (nazwa == null)
                return base.ConvertFrom(context, culture, value);
            if (nazwa.Trim().Length == 0)
                return null;
            Type typ = typeof(Theme).Assembly.GetTypes().FirstOrDefault(t => t.IsSubclassOf(typeof(Theme)) && t.Name == nazwa.Trim());
            if (typ == null)
                throw new FormatException("Nieznany motyw: " + nazwa);
            return Activator.CreateInstance(typ);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
                return value == null ? "" : value.GetType().Name;
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>
    /// ApplicationTheme colours every open window and each RadWindow made later.
    /// </summary>
    public static class StyleManager
    {
        private static Theme motyw;

        public static Theme ApplicationTheme
        {
            get { return motyw; }
            set
            {
                motyw = value;
                if (Application.Current != null)
                    foreach (Window okno in Application.Current.Windows)
                        Zastosuj(okno, value);
            }
        }

        internal static void Zastosuj(Control kontrolka, Theme theme)
        {
            if (kontrolka == null)
                return;
            if (theme == null)
                kontrolka.ClearValue(Control.BackgroundProperty);
            else
                kontrolka.Background = theme.Tlo;
        }
    }

    /// <summary>
    /// Texts of the controls by key. Manager is the one in use; a subclass replaces texts by
    /// returning them from GetStringOverride, and null there means "no replacement".
    /// </summary>
    public class LocalizationManager
    {
        public static LocalizationManager Manager { get; set; } = new LocalizationManager();

        public virtual string GetStringOverride(string key)
        {
            return null;
        }
    }
}
