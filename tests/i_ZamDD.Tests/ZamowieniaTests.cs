using i_ZamDD_WPF.Wspolne;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace i_ZamDD.Tests
{
    public class ZamowieniaTests
    {
        private static List<DaneZamowienia> Dane()
        {
            return new List<DaneZamowienia>
            {
                new DaneZamowienia { IdTow = 1, Ilosc = 2m, JMZ = "szt", Dostawca = 10 },
                new DaneZamowienia { IdTow = 2, Ilosc = 1.5m, JMZ = "kg", Dostawca = 20 },
                new DaneZamowienia { IdTow = 3, Ilosc = 4m, JMZ = "szt", Dostawca = 10 },
                new DaneZamowienia { IdTow = 4, Ilosc = 1m, JMZ = "szt", Dostawca = 0 }
            };
        }

        private static Dictionary<int, int[]> Klucze(List<IGrouping<int, DaneZamowienia>> grupy)
        {
            return grupy.ToDictionary(g => g.Key, g => g.Select(d => d.IdTow).ToArray());
        }

        [Fact]
        public void Pogrupuj_Dostawca_GrupujePoDostawcyPozycji()
        {
            var grupy = Klucze(ZamowieniaZD.Pogrupuj(Dane(), EnumsSelectedCustomer.Dostawca, 99, null));

            Assert.Equal(new[] { 1, 3 }, grupy[10]);
            Assert.Equal(new[] { 2 }, grupy[20]);
            Assert.Equal(new[] { 4 }, grupy[0]);
        }

        [Fact]
        public void Pogrupuj_Producent_BierzeProducentaTowaru_BezProducentaDoZera()
        {
            var producenci = new Dictionary<int, int> { { 1, 50 }, { 2, 50 }, { 4, 60 } };

            var grupy = Klucze(ZamowieniaZD.Pogrupuj(Dane(), EnumsSelectedCustomer.Producent, 99, producenci));

            Assert.Equal(new[] { 1, 2 }, grupy[50]);
            Assert.Equal(new[] { 4 }, grupy[60]);
            Assert.Equal(new[] { 3 }, grupy[0]);
        }

        [Fact]
        public void Pogrupuj_Wskazany_WszystkoDoJednegoKontrahenta()
        {
            var grupy = Klucze(ZamowieniaZD.Pogrupuj(Dane(), EnumsSelectedCustomer.Wskazany, 99, null));

            Assert.Equal(new[] { 99 }, grupy.Keys.ToArray());
            Assert.Equal(new[] { 1, 2, 3, 4 }, grupy[99]);
        }

        [Fact]
        public void UtworzDokumenty_BezSfery_NicNieTworzy_IZglaszaKazdaGrupe()
        {
            var bledy = new List<string>();

            var dokumenty = ZamowieniaZD.UtworzDokumenty(ZamowieniaZD.Pogrupuj(Dane(), EnumsSelectedCustomer.Dostawca, 0, null), 1, bledy);

            Assert.Empty(dokumenty);
            Assert.Equal(3, bledy.Count);
            Assert.Contains(bledy, b => b.StartsWith("Pozycji bez kontrahenta") && b.Contains("4"));
        }

        [Fact]
        public void UtworzDokumenty_JedenZdNaKontrahenta_ZPozycjamiIMagazynem()
        {
            NexoHelperClass.Core.NexoHelperClass.UruchomSfere("serwer", "baza", true, "", "");
            try
            {
                NexoHelperClass.Core.NexoHelperClass.ZalogujOperatoraSfery("operator", "");
                var bledy = new List<string>();

                var dokumenty = ZamowieniaZD.UtworzDokumenty(ZamowieniaZD.Pogrupuj(Dane(), EnumsSelectedCustomer.Dostawca, 0, null), 7, bledy);

                Assert.Equal(new[] { 10, 20 }, dokumenty.Select(d => d.IdKontrahenta).ToArray());
                Assert.All(dokumenty, d => Assert.Equal(7, d.IdMagazynu));
                Assert.Equal(new[] { 1, 3 }, dokumenty[0].Pozycje.Select(p => p.IdAsortymentu).ToArray());
                Assert.Equal(1.5m, dokumenty[1].Pozycje.Single().Ilosc);
                Assert.Equal("kg", dokumenty[1].Pozycje.Single().JednostkaMiary);
                Assert.Single(bledy);
            }
            finally
            {
                NexoHelperClass.Core.NexoHelperClass.ZakonczSfere();
            }
        }
    }
}
