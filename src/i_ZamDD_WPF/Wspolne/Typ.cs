using System.Collections.Generic;

namespace i_ZamDD_WPF.Wspolne
{
    /// <summary>
    /// Kind of a profile column (__i_ZamDD_Zapytanie._Typ). Val equals the position in Typs,
    /// because OknoProfilu_ViewModel uses _Typ as an index into the list built from it, and the
    /// measure kinds are matched by Display.
    /// </summary>
    public class Typ
    {
        public int Val { get; private set; }
        public string Display { get; private set; }

        public static IReadOnlyList<Typ> Typs { get; } = new[]
        {
            new Typ { Val = 0, Display = "Stała" },
            new Typ { Val = 1, Display = "Miara z dokumentów" },
            new Typ { Val = 2, Display = "Miara stanu magazynowego" },
            new Typ { Val = 3, Display = "Wyliczeniowa" }
        };
    }

    /// <summary>
    /// Short letter of a column kind, shown in the Typ column of the profile grid and compared as
    /// text: "S" constant, "D" document measure, "M" stock measure, "W" calculated. Any other
    /// value gives an empty string.
    /// </summary>
    public static class TypConverter
    {
        public static string Convert(int typ)
        {
            switch (typ)
            {
                case 0: return "S";
                case 1: return "D";
                case 2: return "M";
                case 3: return "W";
                default: return string.Empty;
            }
        }
    }
}
