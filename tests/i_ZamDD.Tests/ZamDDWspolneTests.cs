using i_ZamDD_WPF.ViewModels;
using i_ZamDD_WPF.Wspolne;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using Xunit;

namespace i_ZamDD.Tests
{
    /// <summary>
    /// The profile's default columns, the profile window's delete rule and both window size
    /// savers' settings text. The settings classes are internal, so they are reached by name.
    /// </summary>
    public class ZamDDWspolneTests
    {
        [Fact]
        public void DomyslneKolumny_FormatIWyrownanie_SaNaListachEdytora()
        {
            // The editor finds the stored texts by name; one missing from its lists would show
            // as no selection.
            var formaty = Format.Formats.Select(f => f.Display).Concat(new[] { Format.Empty.Display }).ToList();
            var wyrownania = Wyrownanie.Wyrównania.Select(w => w.Display).ToList();

            Assert.All(ZamDDHelpers.DajUstawieniaOgolne(0), k =>
            {
                Assert.Contains(k._Formatowanie, formaty);
                Assert.Contains(k._Wyrownanie, wyrownania);
                Assert.Equal(k._Typ, Typ.Typs[k._Typ].Val);
            });
        }

        [Fact]
        public void OknoProfilu_Usun_KolumnaUzytkownikaOdpada_SystemoweZostaja()
        {
            var kolumny = ZamDDHelpers.DajUstawieniaOgolne(0);
            // A document measure, a stock measure and a calculated column the user added.
            for (int typ = 1; typ <= 3; typ++)
                kolumny.Add(new __i_ZamDD_Zapytanie { _Id_zapytania = 39 + typ, _Nazwa = "Moja" + typ, _Typ = typ });
            var okno = new OknoProfilu_ViewModel(0) { RadGVKolumny = new ObservableCollection<__i_ZamDD_Zapytanie>(kolumny) };

            // tw_Id ("S"), Check, IleDoZam, then the three added ones.
            foreach (int id in new[] { 1, 5, 30, 40, 41, 42 })
            {
                Assert.Equal(id >= 40, okno.DeleteCommand.CanExecute(id));
                okno.DeleteCommand.Execute(id);
            }

            Assert.Equal(Enumerable.Range(1, 39), okno.RadGVKolumny.Select(k => k._Id_zapytania));
        }

        private static Type Klasa(string nazwa)
        {
            return Type.GetType(nazwa, true);
        }

        private static object ZTekstu(Type typ, string tekst)
        {
            return typ.GetMethod("FromString", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { tekst });
        }

        private static object Pole(object o, string nazwa)
        {
            return o.GetType().GetField(nazwa).GetValue(o);
        }

        public static readonly object[][] TypyUstawien =
        {
            new object[] { "i_ZamDD_WPF.Views.FormSizeSaverSettings, i_ZamDD_WPF" },
            new object[] { "i_ZamDDNexo_v4.Views.FormSizeSavers.FormSizeSaverSettings, i_ZamDDNexo_v4" }
        };

        [Theory]
        [MemberData(nameof(TypyUstawien))]
        public void FormSizeSaverSettings_TekstWracaTymiSamymiWartosciami(string nazwaTypu)
        {
            Type typ = Klasa(nazwaTypu);
            object s = Activator.CreateInstance(typ, true);
            typ.GetField("Height").SetValue(s, 612.5);
            typ.GetField("Width").SetValue(s, 950.25);
            typ.GetField("YLoc").SetValue(s, -8.0);
            typ.GetField("XLoc").SetValue(s, 1920.0);
            typ.GetField("Maximized").SetValue(s, true);

            // In the culture App sets at start, whose decimal separator is a comma.
            CultureInfo kultura = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("pl-PL");
            object r;
            try
            {
                r = ZTekstu(typ, s.ToString());
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = kultura;
            }

            Assert.Equal(new object[] { 612.5, 950.25, -8.0, 1920.0, true },
                new[] { "Height", "Width", "YLoc", "XLoc", "Maximized" }.Select(p => Pole(r, p)));
        }

        [Theory]
        [MemberData(nameof(TypyUstawien))]
        public void FormSizeSaverSettings_PustyTekst_DajeZera(string nazwaTypu)
        {
            // "" is the saved value before the first close.
            object r = ZTekstu(Klasa(nazwaTypu), "");

            Assert.Equal(new object[] { 0.0, 0.0, 0.0, 0.0, false },
                new[] { "Height", "Width", "YLoc", "XLoc", "Maximized" }.Select(p => Pole(r, p)));
        }
    }
}
