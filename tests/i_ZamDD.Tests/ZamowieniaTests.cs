/*
 * Tests how ZamowieniaZD groups order lines and builds ZD documents. Pogrupuj keys each line by
 * its supplier, by its producer taken from a lookup, or by one chosen contractor. UtworzDokumenty
 * then makes one document per contractor. With no Sfera session it makes none and records one
 * error per group.
 */
using i_ZamDD_WPF.Wspolne;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace i_ZamDD.Tests
{
    public class ZamowieniaTests
    {
        /// <summary>
        /// Items 1 and 3 share supplier 10, item 2 has supplier 20, and item 4 has supplier 0,
        /// which stands for no contractor.
        /// </summary>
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

        /// <summary>
        /// Each expected group is written as "key:ids". For Producent, item 3 is missing from the
        /// lookup, so it falls under 0. For Wskazany, every item goes under the id 99 passed in.
        /// </summary>
        [Theory]
        [InlineData(EnumsSelectedCustomer.Dostawca, "10:1,3 20:2 0:4")]
        [InlineData(EnumsSelectedCustomer.Producent, "50:1,2 0:3 60:4")] // no producer: 0
        [InlineData(EnumsSelectedCustomer.Wskazany, "99:1,2,3,4")]
        public void Pogrupuj_JednaGrupaNaKontrahentaWybranegoRodzaju(EnumsSelectedCustomer wybor, string oczekiwane)
        {
            var producenci = new Dictionary<int, int> { { 1, 50 }, { 2, 50 }, { 4, 60 } };

            var grupy = ZamowieniaZD.Pogrupuj(Dane(), wybor, 99, producenci);

            Assert.Equal(oczekiwane, string.Join(" ", grupy.Select(g => g.Key + ":" + string.Join(",", g.Select(d => d.IdTow)))));
        }

        [Fact]
        public void UtworzDokumenty_BezSfery_NicNieTworzy_IZglaszaKazdaGrupe()
        {
            var bledy = new List<string>();

            // No Sfera session is started here, so each of the three groups (10, 20 and 0) adds
            // one error; the group keyed 0 is reported as a line without a contractor and names
            // item 4.
            var dokumenty = ZamowieniaZD.UtworzDokumenty(ZamowieniaZD.Pogrupuj(Dane(), EnumsSelectedCustomer.Dostawca, 0, null), 1, bledy);

            Assert.Empty(dokumenty);
            Assert.Equal(3, bledy.Count);
            Assert.Contains(bledy, b => b.StartsWith("Pozycji bez kontrahenta") && b.Contains("4"));
        }

        [Fact]
        public void UtworzDokumenty_JedenZdNaKontrahenta_ZPozycjamiIMagazynem()
        {
            // The session must be started and an operator logged in before UtworzDokumenty; the
            // finally block ends it even when an assertion fails.
            NexoHelperClass.Core.NexoHelperClass.UruchomSfere("serwer", "baza", true, "", "");
            try
            {
                NexoHelperClass.Core.NexoHelperClass.ZalogujOperatoraSfery("operator", "");
                var bledy = new List<string>();

                var dokumenty = ZamowieniaZD.UtworzDokumenty(ZamowieniaZD.Pogrupuj(Dane(), EnumsSelectedCustomer.Dostawca, 0, null), 7, bledy);

                // Group 0 yields no document, so only contractors 10 and 20 get one. Each gets the
                // warehouse id 7 passed in. The one error left is for item 4.
                Assert.Equal(new[] { 10, 20 }, dokumenty.Select(d => d.IdKontrahenta).ToArray());
                Assert.All(dokumenty, d => Assert.Equal(7, d.IdMagazynu));
                Assert.Equal(new[] { 1, 3 }, dokumenty[0].Pozycje.Select(p => p.IdAsortymentu).ToArray());
                // The line keeps its decimal quantity and unit from the input: 1.5 kg.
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
