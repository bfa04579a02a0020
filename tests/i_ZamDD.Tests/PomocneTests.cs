using Pomocne;
using Xunit;

namespace i_ZamDD.Tests
{
    public class PomocneTests
    {
        [Fact]
        public void Uzytkownik_PrzechodziPrzezSzyfrowanie_IDajeSiePodzielic()
        {
            string szyfr = Szyfrowanie.Szyfrujv2("12|Jan Kowalski|tajne;=|");

            Assert.DoesNotContain("Jan", szyfr);
            string[] pola = Szyfrowanie.Deszyfrujv2(szyfr).Split('|');
            Assert.Equal(new[] { "12", "Jan Kowalski", "tajne;=", "" }, pola);
        }

        [Theory]
        [InlineData("12|Jan|haslo")]   // already decrypted: not Base64
        [InlineData("QUJDRA==")]       // Base64, but not a cipher text
        public void Deszyfrujv2_TekstBezSzyfru_WracaBezZmian(string tekst)
        {
            Assert.Equal(tekst, Szyfrowanie.Deszyfrujv2(tekst));
        }

        [Fact]
        public void Deszyfrujv2_ZmienionySzyfr_NieOddajeTekstuJawnego()
        {
            string szyfr = Szyfrowanie.Szyfrujv2("12|Jan|haslo");
            string zmieniony = szyfr.Substring(0, szyfr.Length - 6) + (szyfr[szyfr.Length - 6] == 'A' ? 'B' : 'A') + szyfr.Substring(szyfr.Length - 5);

            Assert.NotEqual("12|Jan|haslo", Szyfrowanie.Deszyfrujv2(zmieniony));
        }

        [Fact]
        public void PodzielNaPaczki_DzieliNaLiniachGO()
        {
            string skrypt = "CREATE TABLE T (GOal int)\r\nGO\r\n  go  \nCREATE PROCEDURE P AS\n  SELECT 'GO'\ngo -- koniec\n";

            var paczki = Instalator.PodzielNaPaczki(skrypt);

            Assert.Equal(2, paczki.Count);
            Assert.Equal("CREATE TABLE T (GOal int)", paczki[0]);
            Assert.Equal("CREATE PROCEDURE P AS\n  SELECT 'GO'", paczki[1].Replace("\r", ""));
        }
    }
}
