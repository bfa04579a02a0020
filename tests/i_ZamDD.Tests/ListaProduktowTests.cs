using i_ZamDD_WPF.ViewModels;
using i_ZamDD_WPF.Wspolne;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using Xunit;

namespace i_ZamDD.Tests
{
    /// <summary>
    /// The parts of the product list query that name no WPF type: the expansion of [Name] in
    /// calculated columns and the column lists. They are private, so they are reached by name; the
    /// view model's constructor names MessageBox, so instances are made without it.
    /// </summary>
    public class ListaProduktowTests
    {
        private static object Wywolaj(string metoda, params object[] argumenty)
        {
            var typ = typeof(ctrlListaProduktowDoZD_ViewModel);
            var m = typ.GetMethod(metoda, BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance);
            return m.Invoke(m.IsStatic ? null : FormatterServices.GetUninitializedObject(typ), argumenty);
        }

        private static __i_ZamDD_Zapytanie Kol(string nazwa, int typ, string kryteria, bool aktywne = true, bool edytowalna = true)
        {
            return new __i_ZamDD_Zapytanie { _Nazwa = nazwa, _Typ = typ, _Kryteria = kryteria, _Aktywne = aktywne, _Edytowalna = edytowalna };
        }

        [Fact]
        public void ProcessCriteria_RozwijaNazwyRekurencyjnie_WNawiasach_NieznaneZostaja()
        {
            var kolumny = new List<__i_ZamDD_Zapytanie> { Kol("A", 3, "[B]*2"), Kol("B", 3, "x+y") };

            Assert.Equal("((x+y)*2)+[C]", Wywolaj("ProcessCriteria", "[A]+[C]", kolumny));
        }

        [Fact]
        public void ProcessCriteria_SamZnakNaPoczatku_BezNawiasow()
        {
            var kolumny = new List<__i_ZamDD_Zapytanie> { Kol("B", 3, "-x") };

            Assert.Equal("-x*2", Wywolaj("ProcessCriteria", "[B]*2", kolumny));
        }

        [Fact]
        public void KolumnyWyr_CheckStalyBit_IleDoZamRozwiniete_NieaktywnePominiete()
        {
            var kolumny = new List<__i_ZamDD_Zapytanie>
            {
                Kol("Stan", 0, "Tw.Stan"),
                Kol("Check", 3, "IleDoZam>0"),
                Kol("Brak", 3, "StanMIN-Stan"),
                Kol("IleDoZam", 3, "IIF([Brak]<0,0,[Brak])"),
                Kol("Ukryta", 3, "1", aktywne: false)
            };

            Assert.Equal("(SELECT CONVERT(bit,0)) AS [Check]\n,(SELECT (StanMIN-Stan)) AS [Brak]\n,(SELECT (IIF((StanMIN-Stan)<0,0,(StanMIN-Stan)))) AS [IleDoZam]",
                Wywolaj("KolumnyWyr", "", kolumny, 1));
        }

        [Fact]
        public void KolumnyStale_NieaktywnaNieedytowalnaZostaje_NieaktywnaEdytowalnaOdpada()
        {
            var kolumny = new List<__i_ZamDD_Zapytanie>
            {
                Kol("tw_Id", 0, "Tw.Id", aktywne: false, edytowalna: false),
                Kol("Opis", 0, "Tw.Opis", aktywne: false),
                Kol("Symbol", 0, "Tw.Symbol"),
                Kol("IleDoZam", 3, "1")
            };

            Assert.Equal("(Tw.Id) AS [tw_Id]\n,(Tw.Symbol) AS [Symbol]", Wywolaj("KolumnyStale", "", kolumny, 1));
        }
    }
}
