/*
 * Contract for items that produce SQL and round-trip through XML text.
 */
namespace i_ZamDD_WPF.Interfaces
{
    interface IColumnEd
    {
        string ToSQL();
        string ToXml();
        void FromXml(string x);
    }
}
