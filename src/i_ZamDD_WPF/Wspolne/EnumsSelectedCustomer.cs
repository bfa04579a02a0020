/*
 * Three customer-choice options with fixed values one, two and three.
 */
namespace i_ZamDD_WPF.Wspolne
{
    public enum EnumsSelectedCustomer
    {
        Dostawca = 1,
        Producent = 2,
        Wskazany = 3
    }
}
