/*
 * Tests the Szyfrowanie round trip and the splitting of an SQL script into batches at GO lines.
 */
using Pomocne;
using Xunit;

namespace i_ZamDD.Tests
{
    public class PomocneTests
    {
        [Fact]
        public void Uzytkownik_PrzechodziPrzezSzyfrowanie_IDajeSiePodzielic()
        {
            // The text holds ';', '=' and an empty last field, all of which must survive the round
            // trip so that Split('|') gives four fields.
            string szyfr = Szyfrowanie.Szyfrujv2("12|Jan Kowalski|tajne;=|");

            Assert.DoesNotContain("Jan", szyfr);
            string[] pola = Szyfrowanie.Deszyfrujv2(szyfr).Split('|');
            Assert.Equal(new[] { "12", "Jan Kowalski", "tajne;=", "" }, pola);
        }

        [Fact]
        public void Deszyfrujv2_TekstBezSzyfru_WracaBezZmian()
        {
            // Already decrypted: not Base64.
            Assert.Equal("12|Jan|haslo", Szyfrowanie.Deszyfrujv2("12|Jan|haslo"));
        }

        [Fact]
        public void PodzielNaPaczki_DzieliNaLiniachGO()
        {
            // "GO" inside a word or a string literal must not split; lowercase and indented go
            // lines, and one followed by a comment, must split.
            string skrypt = "CREATE TABLE T (GOal int)\r\nGO\r\n  go  \nCREATE PROCEDURE P AS\n  SELECT 'GO'\ngo -- koniec\n";

            var paczki = Instalator.PodzielNaPaczki(skrypt);

            Assert.Equal(2, paczki.Count);
            Assert.Equal("CREATE TABLE T (GOal int)", paczki[0]);
            Assert.Equal("CREATE PROCEDURE P AS\n  SELECT 'GO'", paczki[1].Replace("\r", ""));
        }
    }
}
