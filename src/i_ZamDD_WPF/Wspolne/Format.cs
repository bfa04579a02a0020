using System.Collections.Generic;

namespace i_ZamDD_WPF.Wspolne
{
    /// <summary>
    /// Number display patterns offered for a column. The product list maps them by Display to N3,
    /// N2, N1 and N0. Empty (Display "") means no pattern.
    /// </summary>
    public class Format
    {
        public int Val { get; private set; }
        public string Display { get; private set; }

        public static IReadOnlyList<Format> Formats { get; } = new[]
        {
            new Format { Val = 0, Display = "999 999.999" },
            new Format { Val = 1, Display = "999 999.99" },
            new Format { Val = 2, Display = "999 999.9" },
            new Format { Val = 3, Display = "999 999" }
        };

        public static Format Empty { get; } = new Format { Val = -1, Display = "" };
    }
}
