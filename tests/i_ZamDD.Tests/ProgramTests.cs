/*
 * Checks the T-SQL installation scripts kept in three resource sets. Each script is split into
 * batches with Instalator.PodzielNaPaczki, and line comments are stripped from each batch. Every
 * procedure or function must sit alone at the start of its batch. The scripts run at each start
 * must open each batch with a guard. Every price function called by a default column must be
 * defined with the same number of parameters.
 */
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Text.RegularExpressions;
using i_ZamDD_WPF.Wspolne;
using Pomocne;
using Xunit;

namespace i_ZamDD.Tests
{
    /// <summary>
    /// The T-SQL scripts that MainWindow_ViewModel.ZakladanieTabeliPomocniczych installs from the
    /// resources of the program and of its licence and profile libraries.
    /// </summary>
    public class ProgramTests
    {
        /// <summary>
        /// The main program's resource set, found through the assembly that holds MyDelegate;
        /// Paczki falls back to it when no set is given.
        /// </summary>
        private static readonly ResourceManager Zasoby = new ResourceManager("i_ZamDDNexo_v4.Properties.Resources", typeof(i_ZamDDNexo_v4.ViewModels.MyDelegate).Assembly);

        // Every script it installs, by resource set.
        private static readonly (ResourceManager Zasoby, string[] Nazwy)[] Skrypty =
        {
            (Zasoby, new[] { "UsunPoprzedniaWersje", "___i_sys_Ustawienia_", "___DajUstawienieDla_", "___DajUstawienie_", "___UsunUstawienie_", "___ZapiszUstawienie_", "___i_sys_UstawieniaGlobalne_", "__i_sys_Logi", "__i_sys_Zapisz_Log", "i_ZamDDNexo_Funkcje" }),
            (DlaNexo_WPF.Properties.Resources.ResourceManager, new[] { "___i_sys_Licencje_", "___i_sys_Licencja_Zmien_", "___i_sys_Licencja_Daj_" }),
            (i_ZamDD_WPF.Properties.Resources.ResourceManager, new[] { "__i_ZamDD_Profile", "__i_ZamDD_Profile_Zapisz", "__i_ZamDD_Profile_Usun" })
        };

        // Run at every start, so each batch must be safe to repeat.
        private static readonly string[] SkryptyZaKazdymStartem = { "___i_sys_UstawieniaGlobalne_", "__i_sys_Logi", "__i_sys_Zapisz_Log", "i_ZamDDNexo_Funkcje" };

        private static string BezKomentarzy(string paczka)
        {
            // Removes everything from "--" to the end of the line, so that a leading comment does
            // not hide the CREATE or IF that the other tests look for at the start of a batch.
            return Regex.Replace(paczka, @"--[^\n]*", "").Trim();
        }

        private static List<string> Paczki(string nazwa, ResourceManager zasoby = null)
        {
            return Instalator.PodzielNaPaczki((zasoby ?? Zasoby).GetString(nazwa)).Select(BezKomentarzy).ToList();
        }

        [Fact]
        public void Skrypty_KazdaProceduraIFunkcjaWeWlasnejPaczce()
        {
            foreach (var (zasoby, nazwy) in Skrypty)
                foreach (string nazwa in nazwy)
                {
                    List<string> paczki = Paczki(nazwa, zasoby);
                    Assert.NotEmpty(paczki);
                    foreach (string paczka in paczki)
                    {
                        // SQL Server requires CREATE PROCEDURE and CREATE FUNCTION to be the first
                        // statement of a batch. So a batch may hold none, or exactly one that
                        // starts the batch. The match ignores case and allows OR ALTER.
                        int ile = Regex.Matches(paczka, @"\bCREATE\s+(OR\s+ALTER\s+)?(PROCEDURE|FUNCTION)\b", RegexOptions.IgnoreCase).Count;
                        Assert.True(ile == 0 || (ile == 1 && paczka.StartsWith("CREATE", System.StringComparison.OrdinalIgnoreCase)), nazwa + ": " + paczka);
                    }
                }
        }

        [Fact]
        public void SkryptyZaKazdymStartem_KazdaPaczkaStrzezona()
        {
            // Each batch must begin with CREATE OR ALTER or with an IF NOT EXISTS or IF OBJECT_ID
            // guard, so that running it again on an installed database does not fail on an object
            // that already exists.
            foreach (string nazwa in SkryptyZaKazdymStartem)
                foreach (string paczka in Paczki(nazwa))
                    Assert.True(Regex.IsMatch(paczka, @"^(CREATE\s+OR\s+ALTER\b|IF\s+(NOT\s+EXISTS|OBJECT_ID)\b)", RegexOptions.IgnoreCase), nazwa + ": " + paczka);
        }

        [Fact]
        public void Funkcje_ZakladajaKazdaFunkcjeCenyZKolumnDomyslnych()
        {
            string funkcje = Zasoby.GetString("i_ZamDDNexo_Funkcje");
            // Keeps only the default columns whose criteria call dbo.[__Daj...](...). Group 1
            // captures the function name and group 2 the argument text between the brackets.
            var wywolania = ZamDDHelpers.DajUstawieniaOgolne(0)
                .Select(z => Regex.Match(z._Kryteria, @"dbo\.\[(__Daj\w+)\]\(([^)]*)\)"))
                .Where(m => m.Success).ToList();

            Assert.NotEmpty(wywolania);
            foreach (Match wywolanie in wywolania)
            {
                Match definicja = Regex.Match(funkcje, @"CREATE OR ALTER FUNCTION \[dbo\]\.\[" + wywolanie.Groups[1].Value + @"\]\(([^)]*)\)");
                Assert.True(definicja.Success, wywolanie.Groups[1].Value);
                // Argument and parameter counts are compared by the number of comma-separated
                // pieces; for example, two arguments "a,b" need a definition with two parameters.
                Assert.Equal(wywolanie.Groups[2].Value.Split(',').Length, definicja.Groups[1].Value.Split(',').Length);
            }
        }
    }
}
