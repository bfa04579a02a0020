namespace i_ZamDD_WPF.Wspolne
{
    /// <summary>
    /// One line of a purchase order: the product, how much of it in which unit, its supplier
    /// and, for orders made from customer orders (RK), the line's description and reference.
    /// </summary>
    public class DaneZamowienia
    {
        public int IdTow { get; set; }
        public decimal Ilosc { get; set; }
        public string JMZ { get; set; }
        public int Dostawca { get; set; }
        public string OpisPozycji { get; set; }
        public string NumerReferencyjny { get; set; }
    }
}
