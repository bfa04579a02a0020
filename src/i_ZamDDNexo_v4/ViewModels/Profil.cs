using System.Collections.Generic;
using i_ZamDD_WPF.Wspolne;

namespace i_ZamDDNexo_v4.ViewModels
{
    /// <summary>
    /// A profile shown in a tab: its id, its columns (queries) and the position of its tab.
    /// </summary>
    public class Profil
    {
        public int IdProfilu { get; set; }
        public List<__i_ZamDD_Zapytanie> Zapytania { get; set; }
        public int indexZakladki { get; set; }
    }
}
