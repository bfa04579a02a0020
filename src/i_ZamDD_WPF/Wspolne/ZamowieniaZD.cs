using NexoHelperClass.Core;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace i_ZamDD_WPF.Wspolne
{
    /// <summary>
    /// Tworzenie ZD z pozycji zamówienia: jeden dokument na kontrahenta. Bez typów WPF, żeby dało się to
    /// sprawdzić poza WPF; ctrlParametryZD czyta kontrolki, woła te metody i pokazuje wynik.
    /// </summary>
    public static class ZamowieniaZD
    {
        /// <summary>
        /// Grupuje pozycje po kontrahencie: dostawca pozycji, producent towaru (z <paramref name="producenci"/>:
        /// towar → producent) albo wskazany kontrahent. Klucz 0 to pozycje bez kontrahenta.
        /// </summary>
        public static List<IGrouping<int, DaneZamowienia>> Pogrupuj(List<DaneZamowienia> dane, EnumsSelectedCustomer wybor, int idWskazanego, IDictionary<int, int> producenci)
        {
            return dane.GroupBy(d =>
            {
                switch (wybor)
                {
                    case EnumsSelectedCustomer.Producent:
                        int idProducenta;
                        return producenci != null && producenci.TryGetValue(d.IdTow, out idProducenta) ? idProducenta : 0;
                    case EnumsSelectedCustomer.Wskazany:
                        return idWskazanego;
                    default:
                        return d.Dostawca;
                }
            }).ToList();
        }

        /// <summary>
        /// Producent każdego z towarów (DaneAsortymentuDlaPodmiotow z bitem roli 1); towary bez producenta pomija.
        /// </summary>
        public static Dictionary<int, int> DajProducentow(string sConStr, IEnumerable<int> idTowarow)
        {
            Dictionary<int, int> producenci = new Dictionary<int, int>();
            using (SqlConnection conn = new SqlConnection(sConStr))
            {
                conn.Open();
                using (SqlCommand cmd = new SqlCommand("SELECT TOP 1 Podmiot_Id FROM ModelDanychContainer.DaneAsortymentuDlaPodmiotow " +
                    "WHERE Asortyment_Id = @Asortyment_Id AND (Rola & 1) > 0 AND Podmiot_Id IS NOT NULL", conn))
                {
                    SqlParameter idTow = cmd.Parameters.Add("@Asortyment_Id", System.Data.SqlDbType.Int);
                    foreach (int id in idTowarow.Distinct())
                    {
                        idTow.Value = id;
                        object wynik = cmd.ExecuteScalar();
                        if (wynik != null && wynik != DBNull.Value)
                            producenci[id] = Convert.ToInt32(wynik);
                    }
                }
            }
            return producenci;
        }

        /// <summary>
        /// Tworzy w silniku po jednym ZD na grupę. Pozycje bez kontrahenta (klucz 0) i odmowy silnika
        /// trafiają do <paramref name="bledy"/>; zwraca utworzone dokumenty.
        /// </summary>
        public static List<DokumentZD> UtworzDokumenty(IEnumerable<IGrouping<int, DaneZamowienia>> grupy, int idMagazynu, List<string> bledy)
        {
            List<DokumentZD> dokumenty = new List<DokumentZD>();
            foreach (var grupa in grupy)
            {
                if (grupa.Key == 0)
                {
                    bledy.Add($"Pozycji bez kontrahenta nie zamówiono ({grupa.Count()}): towary o Id {string.Join(", ", grupa.Select(d => d.IdTow))}");
                    continue;
                }
                try
                {
                    dokumenty.Add(NexoHelperClass.Core.NexoHelperClass.UtworzZD(grupa.Key, idMagazynu, grupa.Select(d => new PozycjaZD
                    {
                        IdAsortymentu = d.IdTow,
                        Ilosc = d.Ilosc,
                        JednostkaMiary = d.JMZ,
                        Opis = d.OpisPozycji,
                        NumerReferencyjny = d.NumerReferencyjny
                    }).ToList()));
                }
                catch (Exception ex)
                {
                    bledy.Add($"ZD dla kontrahenta o Id {grupa.Key} nie utworzono: {ex.Message}");
                }
            }
            return dokumenty;
        }
    }
}
