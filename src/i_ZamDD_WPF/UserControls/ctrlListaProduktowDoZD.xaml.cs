using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using i_ZamDD_WPF.ViewModels;
using i_ZamDD_WPF.Wspolne;
using Newtonsoft.Json;
using Pomocne;
using Telerik.Windows.Controls;

namespace i_ZamDD_WPF.UserControls
{
    /// <summary>
    /// Lista produktów profilu (zawartość zakładki): filtry, siatka z zapytania profilu i zamówienie
    /// zaznaczonych pozycji.
    /// </summary>
    public partial class ctrlListaProduktowDoZD : UserControl
    {
        public ctrlListaProduktowDoZD_ViewModel vm => DataContext as ctrlListaProduktowDoZD_ViewModel;

        public int ID { get; set; }
        public string PolaczenieSQL { get => vm.sConStr; set => vm.sConStr = value; }
        public bool CzyDemo { get => vm.CzyDemo; set => vm.CzyDemo = value; }
        public int IdUsera { get; set; }
        public string Nazwa { get; set; }
        public bool CzyZasilono { get; set; }
        public bool CzyPubliczne { get; set; }
        /// <summary>
        /// Kolumny profilu jako JSON (lista __i_ZamDD_Zapytanie); odświeżenie czyta je stąd.
        /// </summary>
        public string Zapytania { get; set; }

        /// <summary>
        /// Wersja demo pokazuje i zamawia najwyżej tyle produktów.
        /// </summary>
        int limitDemo = 10;

        /// <summary>
        /// Filtry są zasilane z bazy tu, przed ZaladujUstawienia, które wybiera w nich zapisane ID.
        /// </summary>
        public ctrlListaProduktowDoZD(string sConStr, bool czyWersjaRK)
        {
            InitializeComponent();
            DataContext = new ctrlListaProduktowDoZD_ViewModel(sConStr, czyWersjaRK) { CzyWersjaRK = czyWersjaRK, LimitDemo = limitDemo, AutoRefresh = true };
            try
            {
                using (SqlConnection myConn = new SqlConnection(sConStr))
                {
                    myConn.Open();
                    PomocneAutoCompleteBox.ZasilFiltry(myConn, ref radCDDLGrupa, ref radCDDLCecha, ref radCDDLDostawca, ref radCDDLProducent, ref radCDDLFlaga, ref radCDDLMagazyny);
                    vm.ListaGrup = radCDDLGrupa.ItemsSource as List<MyComboBoxList>;
                    vm.ListaCech = radCDDLCecha.ItemsSource as List<MyComboBoxList>;
                    vm.ListaDostawcow = radCDDLDostawca.ItemsSource as List<MyComboBoxList>;
                    vm.ListaProducentow = radCDDLProducent.ItemsSource as List<MyComboBoxList>;
                    vm.ListaFlag = radCDDLFlaga.ItemsSource as List<MyComboBoxList>;
                    vm.ListaMagazynow = radCDDLMagazyny.ItemsSource as List<MyComboBoxList>;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Błąd:{ex.Message}\nŚlad:{ex.StackTrace}", "ctrlListaProduktowDoZD()", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public void ZaladujUstawienia(ref RadAutoCompleteBox radFiltrGrupy, ref RadAutoCompleteBox radFiltrCechy, ref RadAutoCompleteBox radFiltrFlagi, ref RadAutoCompleteBox radFiltrProducenta, ref RadAutoCompleteBox radFiltrDostawcy, ref RadAutoCompleteBox radFiltrMagazynu, string filtrGrupy, string filtrCechy, string filtrFlagi, string filtrDostawcy, string filtrProducenci,
            string filtrMagazyny)
        {
            vm.ZaladujUstawienia(ref radFiltrGrupy, ref radFiltrCechy, ref radFiltrFlagi, ref radFiltrProducenta, ref radFiltrDostawcy, ref radFiltrMagazynu, filtrGrupy, filtrCechy, filtrFlagi, filtrDostawcy, filtrProducenci, filtrMagazyny);
        }

        /// <summary>
        /// Ładuje siatkę (gdy włączone jest automatyczne odświeżanie), a przy automatycznym
        /// zaznaczaniu zaznacza wiersze spełniające warunek kolumny Check, np. "IleDoZam>0".
        /// </summary>
        public void ZasilGrida(List<__i_ZamDD_Zapytanie> zapytania, int idProfilu)
        {
            vm.ZasilGrida(CzyDemo, ref limitDemo, ref radCDDLGrupa, ref radCDDLCecha, ref radCDDLDostawca, ref radCDDLProducent, ref radCDDLFlaga, ref radCDDLMagazyny, ref gvDane, zapytania, idProfilu);
            try
            {
                var check = zapytania.FirstOrDefault(z => z._Nazwa == "Check");
                if (vm.AutoZaznacz && check != null && vm.RadGVKolumny != null && vm.RadGVKolumny.Columns.Contains("Check"))
                {
                    // The rule is evaluated by DataTable on the loaded rows, because in SQL it would
                    // name columns of the same outer SELECT.
                    foreach (DataRow row in vm.RadGVKolumny.Select(check._Kryteria))
                    {
                        row["Check"] = true;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Nie można zaznaczyć wierszy warunkiem kolumny Check. {ex.Message}", "ZasilGrida()", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Przeładowuje siatkę także przy wyłączonym automatycznym odświeżaniu.
        /// </summary>
        void Odswiez()
        {
            bool autoRefresh = vm.AutoRefresh;
            vm.AutoRefresh = true;
            ZasilGrida(JsonConvert.DeserializeObject<List<__i_ZamDD_Zapytanie>>(Zapytania), ID);
            vm.AutoRefresh = autoRefresh;
        }

        private void radBtnOdswiez_Click(object sender, RoutedEventArgs e)
        {
            Odswiez();
        }

        /// <summary>
        /// Automatyczne zaznaczanie i blokada ilości ustawiają kolumny przy ładowaniu, więc siatka
        /// jest ładowana od nowa.
        /// </summary>
        private void Opcje_Click(object sender, RoutedEventArgs e)
        {
            Odswiez();
        }

        private void radBtnZamow_Click(object sender, RoutedEventArgs e)
        {
            List<DaneZamowienia> pozycje;
            try
            {
                pozycje = vm.Zamow(ref gvDane);
            }
            catch
            {
                // Zamow has already shown the reason.
                return;
            }
            try
            {
                Views.TworzenieZamowienia win = new Views.TworzenieZamowienia(vm.sConStr, ID, pozycje);
                win.Owner = Window.GetWindow(this);
                win.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Zamów", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
