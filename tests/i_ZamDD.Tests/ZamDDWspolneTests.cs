using i_ZamDD_WPF.Wspolne;
using System;
using System.Linq;
using System.Reflection;
using Xunit;

namespace i_ZamDD.Tests
{
    /// <summary>
    /// The profile's default columns, the column kinds and both window size savers' settings text.
    /// The settings classes are internal, so they are reached by name.
    /// </summary>
    public class ZamDDWspolneTests
    {
        [Fact]
        public void DomyslneKolumny_NumerowaneOdJednego_ZLiteramiTypow()
        {
            var kolumny = ZamDDHelpers.DajUstawieniaOgolne(7);

            Assert.Equal(Enumerable.Range(1, 39), kolumny.Select(k => k._Id_zapytania));
            Assert.All(kolumny, k => Assert.Equal(7, k._id_profilu));
            // Check and IleDoZam are the calculated ("W") columns the product list expands; the
            // rest are constants ("S"), which the profile window never deletes.
            Assert.Equal(new[] { "Check", "IleDoZam" }, kolumny.Where(k => k.Typ == "W").Select(k => k._Nazwa));
            Assert.All(kolumny.Where(k => k._Nazwa != "Check" && k._Nazwa != "IleDoZam"), k => Assert.Equal("S", k.Typ));
            // A fresh list on each call.
            kolumny.RemoveAt(0);
            Assert.Equal(39, ZamDDHelpers.DajUstawieniaOgolne(7).Count);
        }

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
        public void TypConverter_KazdyTypMaWlasnaLitere_InnyPusty()
        {
            var litery = Typ.Typs.Select(t => TypConverter.Convert(t.Val)).ToList();

            Assert.Equal("S", litery[0]);
            Assert.Equal("W", litery[3]);
            Assert.Equal(4, litery.Distinct().Count(l => l.Length == 1));
            Assert.Equal("", TypConverter.Convert(4));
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

            object r = ZTekstu(typ, s.ToString());

            Assert.Equal(new object[] { 612.5, 950.25, -8.0, 1920.0, true },
                new[] { "Height", "Width", "YLoc", "XLoc", "Maximized" }.Select(p => Pole(r, p)));
        }

        [Theory]
        // "" is the saved value before the first close; the others are damaged texts.
        [InlineData("i_ZamDD_WPF.Views.FormSizeSaverSettings, i_ZamDD_WPF", "")]
        [InlineData("i_ZamDD_WPF.Views.FormSizeSaverSettings, i_ZamDD_WPF", "PGE+PC9hPg==")]
        [InlineData("i_ZamDDNexo_v4.Views.FormSizeSavers.FormSizeSaverSettings, i_ZamDDNexo_v4", "")]
        [InlineData("i_ZamDDNexo_v4.Views.FormSizeSavers.FormSizeSaverSettings, i_ZamDDNexo_v4", "500;x;10;20;False")]
        public void FormSizeSaverSettings_ZlyTekst_DajeZera(string nazwaTypu, string tekst)
        {
            object r = ZTekstu(Klasa(nazwaTypu), tekst);

            Assert.Equal(new object[] { 0.0, 0.0, 0.0, 0.0, false },
                new[] { "Height", "Width", "YLoc", "XLoc", "Maximized" }.Select(p => Pole(r, p)));
        }
    }
}
