/*
 * Tests for the Nexo connection string and the licence checks. A connection string built for
 * Windows or SQL login must match one exact text and parse back to the same server, database and
 * credentials. A licence read from an unreachable server is rejected, and so is each malformed
 * licence string.
 */
using DlaNexo_WPF;
using DlaNexo_WPF.ViewModels;
using Pomocne;
using Xunit;

namespace i_ZamDD.Tests
{
    public class DlaNexoTests
    {
        /// <summary>
        /// One row for each kind of authentication; with Windows authentication the login and
        /// password passed in do not appear in the expected text.
        /// </summary>
        [Theory]
        [InlineData(false, "Persist Security Info=True;User ID=sa;Password=tajne;Initial Catalog=Nexo_Firma;Data Source=SRV\\INSERTNEXO")]
        [InlineData(true, "Integrated Security=SSPI;Persist Security Info=False;Initial Catalog=Nexo_Firma;Data Source=SRV\\INSERTNEXO")]
        public void Polaczenie_MaJedenZDwochKsztaltow_IWracaPrzezRozbior(bool windows, string oczekiwane)
        {
            string polaczenie = LogowanieNexoLauncherViewModel.ZbudujPolaczenie("SRV\\INSERTNEXO", "Nexo_Firma", windows, "sa", "tajne");
            Assert.Equal(oczekiwane, polaczenie);

            string serwer, baza, login, haslo;
            bool autentykacjaWindows;
            Assert.True(LogowanieNexoLauncherViewModel.RozbierzPolaczenie(polaczenie, out serwer, out baza, out autentykacjaWindows, out login, out haslo));
            Assert.Equal(new[] { "SRV\\INSERTNEXO", "Nexo_Firma" }, new[] { serwer, baza });
            Assert.Equal(windows, autentykacjaWindows);
            // Joining login and password with a bar checks both in one assertion; for Windows, "|"
            // means both came back empty or null.
            Assert.Equal(windows ? "|" : "sa|tajne", login + "|" + haslo);
        }

        [Fact]
        public void Licencja_BazaNiedostepna_NieMaLicencji()
        {
            // Nothing listens on port 1 of this machine: the read fails as with no database.
            var licencja = new Licencja("1234567890", "i-ZamDD", "4.0");

            // A failed connection must end in false, not in an exception; the two-second Connect
            // Timeout keeps the test short.
            Assert.False(licencja.WczytajDaneLicencjiDB("Data Source=localhost,1;Initial Catalog=Nexo;User ID=sa;Password=x;Connect Timeout=2", UseAccessChecker: true));
        }

        /// <summary>
        /// One row is encrypted but has too few bar-separated fields; the other has all fields but
        /// is plain text, so each must be rejected on its own.
        /// </summary>
        [Theory]
        [InlineData(true, "L-1|1234567890|i-ZamDD")]                                              // too few fields
        [InlineData(false, "L-1|1234567890|i-ZamDD|4.0|2030-12-31|3|Firma Sp. z o.o.|ZD;RK")]    // not encrypted
        public void Licencja_Bledna_JestOdrzucana(bool szyfruj, string licencja)
        {
            Assert.False(Licencja.CzyLicencjaDla(szyfruj ? Szyfrowanie.Szyfrujv2(licencja) : licencja, "1234567890", "i-ZamDD"));
        }
    }
}
