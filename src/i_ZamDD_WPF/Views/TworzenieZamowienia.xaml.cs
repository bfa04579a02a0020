/*
 * Builds an order-creation window around a ctrlParametryZD control filled with order settings.
 * Profile-specific settings come from ZaladujUstawienia. If that returns null, the global settings
 * are used instead; they are stored as JSON under profile -1 with the keys "i-ZamDD" and
 * "UstawieniaGlobalne". When the button is clicked, the order data list passed to the constructor
 * goes to the control's ZrobZamowienia, and the window closes.
 */
using DlaNexo_WPF;
using i_ZamDD_WPF.Wspolne;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Telerik.Windows.Controls;

namespace i_ZamDD_WPF.Views
{
    /// <summary>
    /// Logika interakcji dla klasy TworzenieZamowienia.xaml
    /// </summary>
    public partial class TworzenieZamowienia : RadWindow
    {
        public string sConStr { get; set; }
        private int id_profilu;
        private List<DaneZamowienia> Dane { get; set; }

        public TworzenieZamowienia(string sConStr, int id_profilu, List<DaneZamowienia> dane)
        {
            InitializeComponent();
            this.id_profilu = id_profilu;
            this.sConStr = sConStr;
            Dane = dane;

            string ustawienia = "";

            // The connection is used only to read the global settings string and is disposed right
            // after.
            using (SqlConnection sqlConnection = new SqlConnection(sConStr))
            {
                if (sqlConnection.State == System.Data.ConnectionState.Closed)
                {
                    sqlConnection.Open();
                }
                // The global settings are always read, even when profile settings exist and this
                // string is never used.
                ustawienia = Wspolne.Ustawienia.DajUstawienie(sqlConnection, -1, "i-ZamDD", "UstawieniaGlobalne");
            }

            MyJsonDataClass myJsonDataClass = Ustawienia.ZaladujUstawienia(sConStr, id_profilu);

            // Profile settings take precedence, so the global JSON is deserialized only when the
            // profile lookup returns null.
            myJsonDataClass = myJsonDataClass != null ? myJsonDataClass : JsonConvert.DeserializeObject<MyJsonDataClass>(ustawienia);

            var control =
                new UserControls.ctrlParametryZD(sConStr, myJsonDataClass);
            control.UstawKontrolki();

            StackParametryZD.Children.Add(control);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // This assumes the control added in the constructor is the first child of
            // StackParametryZD.
            var ctrlParametryZD = StackParametryZD.Children[0] as UserControls.ctrlParametryZD;

            ctrlParametryZD.ZrobZamowienia(Dane, true);

            this.Close();
        }
    }
}
