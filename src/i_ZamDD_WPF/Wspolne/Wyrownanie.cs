using System.Collections.Generic;

namespace i_ZamDD_WPF.Wspolne
{
    /// <summary>
    /// Column alignments offered for a column. The product list maps them by Display; any other
    /// text centres the cells.
    /// </summary>
    public class Wyrownanie
    {
        public int Val { get; private set; }
        public string Display { get; private set; }

        public static IReadOnlyList<Wyrownanie> Wyrównania { get; } = new[]
        {
            new Wyrownanie { Val = 0, Display = "Do lewej" },
            new Wyrownanie { Val = 1, Display = "Do prawej" },
            new Wyrownanie { Val = 2, Display = "Do środka" }
        };
    }
}
