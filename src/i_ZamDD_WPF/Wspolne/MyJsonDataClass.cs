namespace i_ZamDD_WPF.Wspolne
{
    /// <summary>
    /// Parametry tworzenia ZD edytowane w ctrlParametryZD: zapisywane jako JSON globalnie
    /// (UstawieniaGlobalne, właściciel -1) i w profilu (kolumna Ustawienia_Profilu).
    /// </summary>
    public class MyJsonDataClass
    {
        /// <summary>Komu zamawiać: dostawcy towaru, jego producentowi lub wskazanemu kontrahentowi</summary>
        public EnumsSelectedCustomer WybranyKontrahent { get; set; } = EnumsSelectedCustomer.Dostawca;
        /// <summary>Id wskazanego kontrahenta (Podmioty.Id), używane przy wyborze Wskazany</summary>
        public int IdWskazanegoKontrahenta { get; set; }
        /// <summary>Id magazynu (Magazyny.Id), na który wystawiane są ZD</summary>
        public int IdMagazynu { get; set; }
    }
}
