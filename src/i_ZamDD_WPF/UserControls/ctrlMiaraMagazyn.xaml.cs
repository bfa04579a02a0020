/*
 * Lets the user pick warehouses in radMagazyny and turns the selection into an SQL subquery that
 * sums available stock, or into JSON that can restore the selection later. Ustaw opens a
 * connection and hands the control to PomocneAutoCompleteBox.ZasilKontrolkeMagazynu. ToJson and
 * FromJson round-trip the selection through ListaWybranychMagazynow, and WybierzMagazyny restores
 * it from a saved row's _Kryteria text.
 */
using Newtonsoft.Json;
using Pomocne;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using i_ZamDD_WPF.Wspolne;

namespace i_ZamDD_WPF.UserControls
{
    /// <summary>
    /// Interaction logic for ctrlMiaraMagazyn.xaml
    /// </summary>
    public partial class ctrlMiaraMagazyn : UserControl
    {
        public List<MyComboBoxList> ListaWybranychMagazynow { get; set; }

        public ctrlMiaraMagazyn()
        {
            InitializeComponent();
        }

        public void Ustaw(string CS)
        {
            using (SqlConnection CN = new SqlConnection(CS))
            {
                CN.Open();
                PomocneAutoCompleteBox.ZasilKontrolkeMagazynu(ref radMagazyny, CN);
            }
        }

        public string ToSQL()
        {
            List<MyComboBoxList> zrzut = new List<MyComboBoxList>();
            foreach (var item in radMagazyny.SelectedItems)
            {
                zrzut.Add((MyComboBoxList)item);
            }

            StringBuilder sb = new StringBuilder();
            // The IDs are joined with commas, e.g. IDs 3 and 7 give "3,7". With nothing selected,
            // Aggregate has no elements and throws InvalidOperationException.
            sb.Append((from z in zrzut
                       select Convert.ToInt32(z.ID).ToString()).Aggregate((a, b) => a + "," + b));

            // The subquery refers to alias Tw, so the enclosing query must define it.
            string wynik = string.Format("(select sum(IloscDostepna) from ModelDanychContainer.StanyMagazynowe WITH (NOLOCK) where Magazyn_Id in ({0}) and Asortyment_Id = Tw.Id)", sb.ToString());

            return wynik;
        }

        public string ToJson()
        {
            ListaWybranychMagazynow = new List<MyComboBoxList>();

            foreach (var item in radMagazyny.SelectedItems)
            {
                var i = item as MyComboBoxList;

                ListaWybranychMagazynow.Add(i);
            }


            string jsonData = JsonConvert.SerializeObject(ListaWybranychMagazynow); // convert list  to JSON string data

            return jsonData;

        }

        public void FromJson(string Json)
        {
            // The ItemsSource list must hold exactly one item with each saved ID, or Single
            // throws. Each loop pass assigns SelectedItem again.
            ListaWybranychMagazynow = JsonConvert.DeserializeObject<List<MyComboBoxList>>(Json);

            foreach (var item in ListaWybranychMagazynow)
            {
                // If ItemsSource is not a List<MyComboBoxList>, the as-cast gives null and this
                // line throws.
                radMagazyny.SelectedItem = (radMagazyny.ItemsSource as List<MyComboBoxList>).Where(x => x.ID == Convert.ToInt32(item.ID)).Single();
            }
        }

        internal void WybierzMagazyny(__i_ZamDD_Zapytanie wybranyWiersz)
        {
            try
            {
                if (wybranyWiersz != null)
                {
                    if (!string.IsNullOrEmpty(wybranyWiersz._Kryteria))
                    {
                        FromJson(wybranyWiersz._Kryteria);
                    }
                }
            }
            catch
            {
                
            }
        }
    }
}
