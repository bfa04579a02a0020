using i_ZamDD_WPF.ViewModels;
using i_ZamDD_WPF.Wspolne;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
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
        public void ProcessCriteria_RozwijaNazwyRekurencyjnie_NawiasyPrzyDzialaniu_NieznaneZostaja()
        {
            var kolumny = new List<__i_ZamDD_Zapytanie> { Kol("A", 3, "[B]*2"), Kol("B", 3, "x+y"), Kol("C", 3, "-x") };

            Assert.Equal("((x+y)*2)+[D]", Wywolaj("ProcessCriteria", "[A]+[D]", kolumny));
            // A sign alone at the start is no operation, so no brackets.
            Assert.Equal("-x*2", Wywolaj("ProcessCriteria", "[C]*2", kolumny));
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
        public void NowyProfil_KolumnyDomyslnePrzezJsonOkna_DajaZapytanieZakladki()
        {
            // As a new profile goes: the window's grid of default columns is saved as JSON, and
            // MainWindow_ViewModel reads that JSON back for the new tab's query.
            var okno = new OknoProfilu_ViewModel(0) { RadGVKolumny = new ObservableCollection<__i_ZamDD_Zapytanie>(ZamDDHelpers.DajUstawieniaOgolne(0)) };
            okno.RadGVKolumny[0]._Aktywne = false; // tw_Id unticked: not editable, so still selected
            var zapytania = JsonConvert.DeserializeObject<List<__i_ZamDD_Zapytanie>>(okno.RadGVKolumnyToJson());

            string stale = (string)Wywolaj("KolumnyStale", "", zapytania, 0);
            Assert.StartsWith("(Tw.Id) AS [tw_Id]\n,", stale);
            // The 21 active constants; JM and the other inactive ones, Check and IleDoZam are not among them.
            Assert.Equal(21, Regex.Matches(stale, @"\) AS \[").Count);
            Assert.Equal("(SELECT CONVERT(bit,0)) AS [Check]\n,(SELECT (IIF( StanMIN - IloscDostepna < 0 ,0,StanMIN - IloscDostepna))) AS [IleDoZam]",
                Wywolaj("KolumnyWyr", "", zapytania, 0));
        }

        [Fact]
        public void Dane_BazaNiedostepna_BladDochodziDoListy()
        {
            // Nothing listens on port 1 of this machine. An empty table would show as a list with
            // no products; the list shows the error instead.
            Assert.ThrowsAny<System.Exception>(() => ZamDDPomocne.Result("SELECT 1 AS Id", "Data Source=localhost,1;Initial Catalog=Nexo;User ID=sa;Password=x;Connect Timeout=2"));
        }
    }
}
