/*
 * Lets the user choose whom the ZD orders go to (each line's supplier, the product's producer or
 * one chosen counterparty) and the warehouse they are issued on, then creates the orders from the
 * given lines. The constructor fills the counterparty and warehouse combo boxes from the database.
 * UstawKontrolki must run after that, because it finds the saved IDs in those loaded lists.
 * JsonDataClassToSend reads the current choice back, and ZrobZamowienia uses it to group the lines
 * through ZamowieniaZD and to report the documents made and the errors.
 */
using DlaNexo_WPF.ViewModels;
using i_ZamDD_WPF.Wspolne;
using NexoHelperClass.Core;
using Pomocne;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace i_ZamDD_WPF.UserControls
{
    /// <summary>
    /// Interaction logic for ctrlParametryZD.xaml
    /// </summary>
    public partial class ctrlParametryZD : UserControl
    {
        private readonly string sConStr;
        private readonly MyJsonDataClass jsonDataClass;

        /// <summary>
        /// Zasila listy kontrahentów i magazynów (magazyny bez tych wyłączonych dla zalogowanego
        /// użytkownika); <paramref name="myJsonDataClass"/> może być null, gdy nic nie zapisano.
        /// </summary>
        public ctrlParametryZD(string sConStr, MyJsonDataClass myJsonDataClass)
        {
            InitializeComponent();
            this.sConStr = sConStr;
            jsonDataClass = myJsonDataClass;

            // The connection is used only to fill the two lists. Nothing here catches exceptions,
            // so a failing connection or query makes the constructor throw.
            using (SqlConnection conn = new SqlConnection(sConStr))
            {
                conn.Open();
                PomocneRad.PomocneComboBox.ZasilKontrolkeZamDD(ref radCBKontrahent, conn,
                    "SELECT p.Id AS Id, p.NazwaSkrocona AS Nazwa FROM [ModelDanychContainer].Podmioty P " +
                    "WHERE P.__MdmDiscriminator__='Podmiot' ORDER BY p.NazwaSkrocona", "Id", "Nazwa");
                PomocneRad.PomocneComboBox.ZasilKontrolkeMagazynyZamDD(LogowanieNexoLauncherViewModel.SharedIdUsera?.ToString(), ref radCBMagazyn, conn, "Id", "Nazwa");
            }
        }

        /// <summary>
        /// Bieżące wybory odczytane z kontrolek
        /// </summary>
        public MyJsonDataClass JsonDataClassToSend
        {
            get
            {
                // IsChecked is bool?, so "== true" treats an unset button as unchecked. Producent
                // is tested first, then Wskazany, and when neither is checked the result is
                // Dostawca. A missing or non-MyComboBoxList selection gives ID 0, which later
                // means "none".
                return new MyJsonDataClass
                {
                    WybranyKontrahent = rbProducent.IsChecked == true ? EnumsSelectedCustomer.Producent
                        : rbWskazany.IsChecked == true ? EnumsSelectedCustomer.Wskazany : EnumsSelectedCustomer.Dostawca,
                    IdWskazanegoKontrahenta = (radCBKontrahent.SelectedItem as MyComboBoxList)?.ID ?? 0,
                    IdMagazynu = (radCBMagazyn.SelectedItem as MyComboBoxList)?.ID ?? 0
                };
            }
        }

        /// <summary>
        /// Ustawia kontrolki według parametrów z konstruktora (przy null zostają domyślne)
        /// </summary>
        public void UstawKontrolki()
        {
            if (jsonDataClass == null)
                return;
            // Exactly one of the three comparisons is true, so one radio button ends up checked
            // and the other two are explicitly cleared.
            rbDostawca.IsChecked = jsonDataClass.WybranyKontrahent == EnumsSelectedCustomer.Dostawca;
            rbProducent.IsChecked = jsonDataClass.WybranyKontrahent == EnumsSelectedCustomer.Producent;
            rbWskazany.IsChecked = jsonDataClass.WybranyKontrahent == EnumsSelectedCustomer.Wskazany;
            // The saved ID is looked up in the loaded list. An ID that is not there, or a list
            // that is not a List<MyComboBoxList>, sets the selection to null.
            radCBKontrahent.SelectedItem = (radCBKontrahent.ItemsSource as List<MyComboBoxList>)?.FirstOrDefault(x => x.ID == jsonDataClass.IdWskazanegoKontrahenta);
            radCBMagazyn.SelectedItem = (radCBMagazyn.ItemsSource as List<MyComboBoxList>)?.FirstOrDefault(x => x.ID == jsonDataClass.IdMagazynu);
        }

        /// <summary>
        /// Tworzy po jednym ZD na kontrahenta według wybranych parametrów. Błędy pokazuje zawsze,
        /// listę utworzonych dokumentów gdy <paramref name="czyPokazacPodsumowanie"/>.
        /// </summary>
        public void ZrobZamowienia(List<DaneZamowienia> dane, bool czyPokazacPodsumowanie)
        {
            try
            {
                MyJsonDataClass parametry = JsonDataClassToSend;
                // 0 comes from the getter's "?? 0" when no warehouse item is selected.
                if (parametry.IdMagazynu == 0)
                {
                    MessageBox.Show("Wybierz magazyn, na który mają być wystawione ZD.", "Tworzenie ZD", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                // The producer query runs only for the Producent choice, because DajProducentow
                // sends one query per distinct product. For the other choices Pogrupuj never reads
                // the dictionary, so null is passed.
                Dictionary<int, int> producenci = parametry.WybranyKontrahent == EnumsSelectedCustomer.Producent
                    ? ZamowieniaZD.DajProducentow(sConStr, dane.Select(d => d.IdTow)) : null;
                List<string> bledy = new List<string>();
                // Refusals and lines without a counterparty are collected in bledy instead of
                // being thrown, so documents made before a failure are still listed. Example:
                // lines with suppliers 5, 5 and 0 give one ZD for 5 with 2 lines and an error
                // naming the third line's product.
                List<DokumentZD> dokumenty = ZamowieniaZD.UtworzDokumenty(
                    ZamowieniaZD.Pogrupuj(dane, parametry.WybranyKontrahent, parametry.IdWskazanegoKontrahenta, producenci), parametry.IdMagazynu, bledy);

                // Errors force the message even when no summary was requested.
                if (czyPokazacPodsumowanie || bledy.Count > 0)
                {
                    string komunikat = dokumenty.Count > 0
                        ? "Utworzono ZD:\n" + string.Join("\n", dokumenty.Select(z => $"{z.Sygnatura} ({z.Pozycje.Count} poz.)"))
                        : "Nie utworzono żadnego ZD.";
                    if (bledy.Count > 0)
                        komunikat += "\n\n" + string.Join("\n", bledy);
                    MessageBox.Show(komunikat, "Tworzenie ZD", MessageBoxButton.OK, bledy.Count > 0 ? MessageBoxImage.Warning : MessageBoxImage.Information);
                }
            }
            catch (Exception ex)
            {
                // Exceptions reach this point from steps outside the per-group handling in
                // UtworzDokumenty, such as the producer query.
                MessageBox.Show($"Nie można utworzyć zamówień. {ex.Message}", "Tworzenie ZD", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
