/*
 * Edits one profile in a Telerik window: a named, public or private set of grid column definitions
 * held in vm.RadGVKolumny, plus six multi-select filters for groups, features, suppliers,
 * producers, flags and warehouses. The first constructor starts a new profile from the default
 * columns. The other two load a stored profile, and the third can also hide the editing controls.
 * Column changes are made in memory through the Dodaj, Zapisz and Anuluj buttons and the type
 * combo, which puts one editor control into Kontener. Saving the profile serializes the columns to
 * JSON, joins each filter selection into comma-separated ids, writes it all with
 * ZamDDPomocne.ZapiszUstawienie and closes the window. CzyMoznaZamknac and
 * vm.ZapiszProfilisEnabled decide whether a close first asks about saving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using Telerik.Windows.Controls.GridView;
using i_ZamDD_WPF.ViewModels;
using i_ZamDD_WPF.Wspolne;
using i_ZamDD_WPF.Interfaces;
using Microsoft.Win32;
using System.Windows;
using Pomocne;
using System.Data;

namespace i_ZamDD_WPF.Views
{
    public partial class OknoProfilu : Telerik.Windows.Controls.RadWindow
    {
        /// <summary>
        /// Cast of DataContext, so it is null until a constructor assigns the view model. Each
        /// constructor assigns DataContext before its first use of vm.
        /// </summary>
        public OknoProfilu_ViewModel vm => DataContext as OknoProfilu_ViewModel;
        /// <summary>
        /// Holds the name passed to the loading constructors and, after a save, the text of
        /// radTBNazwaProfilu.
        /// </summary>
        public string Nazwa { get; set; }

        /// <summary>
        /// Akcja wykonywana przez okno po zamknięciu np powiel, usuń
        /// </summary>
        public string Akcja { get; set; }
        /// <summary>
        /// 0 marks a profile with no stored row yet. ZapiszProfil replaces it with the value
        /// returned by ZapiszUstawienie, and OnZapiszProfilClick and OknoProfilu_Loaded compare it
        /// with 0.
        /// </summary>
        public int IdProfilu;
        public int IdZapytania;
        /// <summary>
        /// Connection string for every SqlConnection opened in this window and for the editor
        /// controls created in radDDLTyp_SelectionChanged.
        /// </summary>
        public string sConStr { get; set; }
        /// <summary>
        /// After a save it holds the negation of cbGlobalny.IsChecked, the same flag passed to
        /// ZapiszUstawienie. An unchecked box therefore gives true.
        /// </summary>
        public bool CzyPubliczne { get; set; }
        /// <summary>
        /// Column definitions as JSON from vm.RadGVKolumnyToJson, filled only by ZapiszProfil.
        /// </summary>
        public string Zapytania { get; set; }

        /// <summary>
        /// Each Filtr string is filled by ZapiszProfil as selected ids, each followed by a comma.
        /// For example, selected ids 3 and 7 give "3,7,", and no selection gives an empty string.
        /// </summary>
        public string FiltrGrupy { get; set; }
        public string FiltrCechy { get; set; }
        public string FiltrDostawcy { get; set; }
        public string FiltrProducenta { get; set; }
        public string FiltrFlagi { get; set; }
        public string FiltrMagazynu { get; set; }

        /// <summary>
        /// Set to the same value as sConStr by the loading constructor. The first constructor
        /// leaves it null.
        /// </summary>
        public string SConn { get; set; }
        private bool CzyEdycja { get; set; }
        /// <summary>
        /// Passed to ZapiszUstawienie as a string when the profile is saved.
        /// </summary>
        public int IdUsera { get; set; }

        /// <summary>
        /// Czy można zamknąć okno bez opytania czy zapisać profil
        /// </summary>
        public bool CzyMoznaZamknac = false;

        /// <summary>
        /// Lista globalnych ustawień
        /// </summary>
        public List<__i_ZamDD_Zapytanie> Ustawienia { get; set; }

        IColumnEd KryteriaKol = null;
        Telerik.Windows.Controls.RadGridView rgv = null;
        /// <summary>
        /// radBtnDodajKolumne_Click copies this into the enablement of both containers and the
        /// column Anuluj and Zapisz buttons.
        /// </summary>
        bool bMozeEdytowac = true;
        bool bMozeEdytowacGlobalne = true;

        private __i_ZamDD_Zapytanie edycja = null;
        /// <summary>
        /// Plain wrapper over edycja. radBtnAnuluj_Click sets it back to null.
        /// </summary>
        public __i_ZamDD_Zapytanie EdytowanyWiersz
        {
            get
            {
                return edycja;
            }
            set
            {
                edycja = value;
            }
        }

        /// <summary>
        /// True only for the duration of the vm.radBtnZapisz_Click call in radBtnZapisz_Click. Any
        /// type selection change raised during that call is therefore ignored by
        /// radDDLTyp_SelectionChanged and does not rebuild Kontener.
        /// </summary>
        public bool CzyZapisywanie { get;private set; }


        /// <summary>
        /// Set to true when a grid cell edit begins. The close question is driven by
        /// vm.ZapiszProfilisEnabled, not by this flag.
        /// </summary>
        public bool bCzySaZmiany = false;

        /// <summary>
        /// Set to true only by the first constructor. While it is true, RadWindow_PreviewClosed
        /// never asks about saving.
        /// </summary>
        public bool czyDodawanie=false;
        /// <summary>
        /// ctor dla profilu przy tworzeniu nowego profilu nie nadpisanego
        /// </summary>
        /// <param name="sConStr"></param>
        /// <param name="id_profilu"></param>
        /// <param name="id_usera"></param>
        public OknoProfilu(string sConStr,int id_profilu, int id_usera)
        {
            try
            {
                // Restores and persists the window size through the user settings, saving them
                // each time the saver writes a new value.
                FormSizeSaverOknoProfilu.RegisterForm(this, () => Properties.Settings.Default.OknoProfiluSettings, s => { Properties.Settings.Default.OknoProfiluSettings = s; Properties.Settings.Default.Save(); });
                // LocalizationManager.Manager is a static, process-wide setting. It is assigned
                // before InitializeComponent so that the Telerik controls created there use the
                // custom strings.
                Telerik.Windows.Controls.LocalizationManager.Manager = new PomocneRad.GridViewCustomLocalizationManager();
                // Must run before any access to the named controls below.
                InitializeComponent();
                czyDodawanie = true;
                this.sConStr = sConStr;
                // A non-empty placeholder, so ZapiszProfil's empty-name check passes even if the
                // user never types a name.
                radTBNazwaProfilu.Text = "!nowy!";
                IdUsera = id_usera;
                IdProfilu = id_profilu;
                
                // Must come before UstawPrzyciski and the loaders, all of which go through vm.
                DataContext = new OknoProfilu_ViewModel(id_profilu);
                // With no stored row there is nothing to configure, copy or delete yet, so these
                // three buttons start disabled. The checked box makes the new profile public by
                // default.
                btnUstawieniaProfilu.IsEnabled = false;
                cbGlobalny.IsChecked = true;
                btnPowiel.IsEnabled = false;
                btnUsun.IsEnabled = false;
                CzyZapisywanie = false;
                // UstawPrzyciski first disables the column buttons. ZasilGridaKolumn then fills
                // the grid with the default columns and rebuilds the combos, and ZasilKontrolki
                // loads the six filter lists from the database.
                UstawPrzyciski();
                ZasilGridaKolumn();
                ZasilKontrolki();
                // Set after UstawPrzyciski so the profile can be saved at once, while column
                // Anuluj stays off until a column is being added.
                vm.AnulujIsEnabled = false;
                vm.ZapiszProfilisEnabled = true;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Returns the column area to browse mode: the grid accepts clicks, Dodaj, Przywróć and the
        /// public checkbox are visible, and column Anuluj and Zapisz are disabled. It is used by
        /// both loading paths and after a successful profile save.
        /// </summary>
        private void UstawPrzyciski()
        {
            radGVKolumny.IsHitTestVisible = true;
            radBtnDodajKolumne.Visibility = Visibility.Visible;
            radBtnPrzywrocDomyslne.Visibility = Visibility.Visible;
            cbGlobalny.Visibility = Visibility.Visible;
            vm.AnulujIsEnabled = false;
            vm.ZapiszIsEnabled = false;
        }

        /// <summary>
        /// ctor dla profilu kiedy wybieramy na zakładce Profile Zamówień
        /// </summary>
        /// <param name="connStr"></param>
        /// <param name="nazwa"></param>
        /// <param name="czyPrywatne"></param>
        /// <param name="idUsera"></param>
        /// <param name="id"></param>
        /// <param name="czyDemo"></param>
        /// <param name="zapytanie"></param>
        /// <param name="filtrGrupy"></param>
        /// <param name="filtrCechy"></param>
        /// <param name="filtrFlagi"></param>
        /// <param name="filtrDostawcy"></param>
        /// <param name="filtrProducenci"></param>
        /// <param name="filtrMagazyny"></param>
        public OknoProfilu(string connStr, string nazwa, bool czyPrywatne, int idUsera, int id, bool czyDemo, List<__i_ZamDD_Zapytanie> zapytanie, string filtrGrupy, string filtrCechy, string filtrFlagi, string filtrDostawcy, string filtrProducenci, string filtrMagazyny, int idProfilu)
        {

            try
            {
                FormSizeSaverOknoProfilu.RegisterForm(this, () => Properties.Settings.Default.OknoProfiluSettings, s => { Properties.Settings.Default.OknoProfiluSettings = s; Properties.Settings.Default.Save(); });
                Telerik.Windows.Controls.LocalizationManager.Manager = new PomocneRad.GridViewCustomLocalizationManager();
                InitializeComponent();
                // The view model is created before any vm access below.
                DataContext = new OknoProfilu_ViewModel(idProfilu);
                CzyZapisywanie = false;
                vm.ZapiszIsEnabled = false;
                radTBNazwaProfilu.Text = nazwa;
                Nazwa = nazwa;
                IdProfilu = idProfilu;
                IdUsera = idUsera;
                SConn = connStr;
                sConStr = connStr;
                // The checkbox means public, so it shows the inverse of czyPrywatne.
                cbGlobalny.IsChecked = !czyPrywatne;
                // Callers hand CzyPubliczne on as the stored CzyPrywatne value (copy, new tab).
                CzyPubliczne = czyPrywatne;
                UstawPrzyciski();
                // Builds the type, format and alignment lists before the grid rows are set.
                OdswierzKolumny();
                Ustawienia = zapytanie;
                // The grid gets a new collection built from the list, so adding or removing grid
                // rows leaves the list kept in Ustawienia unchanged.
                vm.RadGVKolumny = new System.Collections.ObjectModel.ObservableCollection<__i_ZamDD_Zapytanie>(zapytanie);
                ZasilKontrolki();
                // Runs after ZasilKontrolki, so the six combos already hold their items when the
                // stored filter strings are applied to them.
                vm.ZaladujUstawienia(ref radCDDLGrupa, ref radCDDLCecha, ref radCDDLFlaga, ref radCDDLProducent, ref radCDDLDostawca, ref radCDDLMagazyny, filtrGrupy, filtrCechy, filtrFlagi, filtrDostawcy, filtrProducenci, filtrMagazyny);
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// ctor dla profilu kiedy wybieramy na zakładce Profile Zamówień
        /// </summary>
        /// <param name="connStr"></param>
        /// <param name="nazwa"></param>
        /// <param name="czyPrywatne"></param>
        /// <param name="idUsera"></param>
        /// <param name="id"></param>
        /// <param name="czyDemo"></param>
        /// <param name="zapytanie"></param>
        /// <param name="filtrGrupy"></param>
        /// <param name="filtrCechy"></param>
        /// <param name="filtrFlagi"></param>
        /// <param name="filtrDostawcy"></param>
        /// <param name="filtrProducenci"></param>
        /// <param name="filtrMagazyny"></param>
        /// <param name="wylaczWidocznoscKontrolek">Czy ukrywać przyciski i wyłączać kontrolki</param>
        public OknoProfilu(string connStr, string nazwa, bool czyPrywatne, int idUsera, int id, bool czyDemo, List<__i_ZamDD_Zapytanie> zapytanie, string filtrGrupy, string filtrCechy, string filtrFlagi, string filtrDostawcy, string filtrProducenci, string filtrMagazyny,int idProfilu, bool wylaczWidocznoscKontrolek) : this(connStr, nazwa, czyPrywatne, idUsera, id, czyDemo, zapytanie, filtrGrupy, filtrCechy, filtrFlagi, filtrDostawcy, filtrProducenci, filtrMagazyny,idProfilu)
        {

            // Runs after the chained constructor has fully loaded the profile. Only visibility
            // changes here, so the grid, the filters and the vm state stay as loaded. Hidden keeps
            // each control's layout space, unlike Collapsed.
            if(wylaczWidocznoscKontrolek)
            {
                radBtnDodajKolumne.Visibility = Visibility.Hidden;
                btnPowiel.Visibility = Visibility.Hidden;
                btnUsun.Visibility = Visibility.Hidden;
                lbCzyPubliczne.Visibility = Visibility.Hidden;
                cbGlobalny.Visibility = Visibility.Hidden;
                btnUstawieniaProfilu.Visibility = Visibility.Hidden;
                radBtnDodajKolumne.Visibility = Visibility.Hidden;
                radBtnPrzywrocDomyslne.Visibility = Visibility.Hidden;
                radPanelFiltry.Visibility = Visibility.Hidden;

                lblNazwa.Visibility = Visibility.Hidden;
                radTBNazwaProfilu.Visibility = Visibility.Hidden;
            }
        }


        /// <summary>
        /// Obsługa zamykania profilu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RadWindow_PreviewClosed(object sender, Telerik.Windows.Controls.WindowPreviewClosedEventArgs e)
        {
            // A close from Powiel, Usun on Yes or a save in progress has CzyMoznaZamknac set and
            // passes through here without any question. Any other close, such as from the window's
            // own close button, reaches the check below.
            if(!CzyMoznaZamknac)
            {
                // A window from the first constructor never asks. An existing profile asks only
                // after something has set ZapiszProfilisEnabled, such as a filter change, a cell
                // edit, Przywróć domyślne, the public checkbox or Ustawienia profilu.
                if (!czyDodawanie && vm.ZapiszProfilisEnabled)
                {
                    System.Windows.MessageBoxResult result = System.Windows.MessageBox.Show("Czy chcesz zapisać zmiany w profilu?", "Pytanie", System.Windows.MessageBoxButton.YesNo);

                    if (result == System.Windows.MessageBoxResult.Yes)
                    {
                        // Saving sets CzyMoznaZamknac and calls Close itself, so the nested close
                        // does not show this question a second time. A refused or failed save
                        // leaves it false and the window stays open with the changes.
                        OnZapiszProfilClick();
                        e.Cancel = !CzyMoznaZamknac;
                    }
                    else if (result == System.Windows.MessageBoxResult.No)
                    {
                        // No lets the close go ahead and reports false as the dialog result.
                        DialogResult = false;
                    }
                }
            }
        }

        /// <summary>
        /// Usuwanie wszystkcih dzieci z StackPanelu
        /// </summary>
        /// <param name="stackPanel"></param>
        private void WyczyscContainer(System.Windows.Controls.StackPanel stackPanel)
        {
            // Removes the last child on each pass until none are left. An empty panel skips the
            // loop.
            while (stackPanel.Children.Count > 0)
            {
                stackPanel.Children.RemoveAt(stackPanel.Children.Count - 1);
            }
        }

        /// <summary>
        /// Powiel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnPowiel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Set before Close, so RadWindow_PreviewClosed lets the window go without asking about
            // saving, and Akcja is already in place when the window closes.
            CzyMoznaZamknac = true;
            Akcja = "powiel";
            Close();
            DialogResult = true;
        }

        /// <summary>
        /// Usunięcie profilu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnUsun_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // Set on Yes before closing, so the close never asks about saving. On No, the
                // window stays open with Akcja and the close question unchanged.
                System.Windows.MessageBoxResult messageBoxResult = System.Windows.MessageBox.Show("Czy chcesz usunąć analitykę?", "Usuwanie", System.Windows.MessageBoxButton.YesNo);
                if (messageBoxResult == System.Windows.MessageBoxResult.Yes)
                {
                    CzyMoznaZamknac = true;
                    Akcja = "usun";
                    Close();
                    DialogResult = true;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Obsługa ładowania widoku
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OknoProfilu_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // Filter lists are reloaded only for a saved profile whose constructor could not
                // load them; a reload would drop the stored selections it applied. An id of 0
                // keeps what the constructor loaded.
                if (IdProfilu > 0 && vm.ListaGrup == null)
                    ZasilKontrolki();


            }
            catch (Exception e1)
            {
                System.Windows.MessageBox.Show(string.Format("Błąd:{0}\nŚlad:{1}", e1.Message, e1.StackTrace), "EdycjaProfilu_Load()", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Replaces the grid's collection with the default column set from DajUstawieniaOgolne(0),
        /// dropping every column that was added or edited. Errors are shown in a message box rather
        /// than thrown, so callers continue after a failure.
        /// </summary>
        public void ZasilGridaKolumn()
        {
            try
            {
                List<i_ZamDD_WPF.Wspolne.__i_ZamDD_Zapytanie> lista = new List<Wspolne.__i_ZamDD_Zapytanie>();
                lista.AddRange(Wspolne.ZamDDHelpers.DajUstawieniaOgolne(0));
                vm.RadGVKolumny = new System.Collections.ObjectModel.ObservableCollection<__i_ZamDD_Zapytanie>();
                foreach(__i_ZamDD_Zapytanie item in lista)
                { vm.RadGVKolumny.Add(item); }
               

                // Effectively removes the upper bound on the order value, since decimal.MaxValue
                // is about 7.9e28.
                radSEKolejnosc.Maximum = (double)decimal.MaxValue;
                // Rebuilds the combos and resets their selections so the editor matches the new
                // grid.
                OdswierzKolumny();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }



        private void OdswierzKolumny()
        {
            // na początku tworzymy nowe listy

            vm.TypList = new List<MyComboBoxList>();
            // Fresh list instances on every call. Among other things, this puts back the ID 0 type
            // that radBtnDodajKolumne_Click removes from TypList.
            vm.FormatList = new List<MyComboBoxList>();
            vm.WyrownanieList = new List<MyComboBoxList>();

            // ustawiamy typ
            vm.TypList.AddRange(Typ.Typs.Select(z => new MyComboBoxList()
            {
                ID = z.Val,
                Name = z.Display
            }).ToList());
            // TypList is only assigned to radDDLTyp by the type handler and by
            // radBtnDodajKolumne_Click, unlike the format and alignment lists below.
            vm.TypSelectedIndex = 0;

            // ustawiamy formatowanie + dajemy sobie pole puste
            vm.FormatList.AddRange(Format.Formats.Select(z => new MyComboBoxList()
            {
                Val = z.Val,
                Name = z.Display
            }));
            // The empty entry is always last. radBtnDodajKolumne_Click selects Items.Count - 1 to
            // give a new column no format.
            vm.FormatList.Add(new MyComboBoxList { Name = Format.Empty.Display, Val = Format.Empty.Val });
            radDDLFormatowanie.ItemsSource = vm.FormatList;
            vm.FormatowanieSelectedIndex = 0;

            // ustawiamy wyrownanie + dajemy sobie pole puste
            vm.WyrownanieList.AddRange(Wyrownanie.Wyrównania.Select(z => new MyComboBoxList()
            {
                Val = z.Val,
                Name = z.Display
            }));
            vm.WyrownanieList.Add(new MyComboBoxList { Name = Format.Empty.Display, Val = Format.Empty.Val });
            radDDLWyrownanie.ItemsSource = vm.WyrownanieList;
            // Index 0 is the first real alignment, not the empty entry.
            vm.WyrownanieSelectedIndex = 0;
        }

        /// <summary>
        /// Zasilenie kontrolek danymi
        /// </summary>
        /// <param name="myConn">Połaczenie</param>
        /// <param name="sId">Kolumna z id</param>
        /// <param name="sNazwa">Kolumna z nazwą</param>
        /// <param name="CzyTekst">Czy wyświetlać tekst</param>
        private void PobierzFiltry(SqlConnection myConn, string sId = "Id", string sNazwa = "Nazwa", bool CzyTekst = false)
        {
            try
            {
                // Opens the connection only if it is closed, so a caller may pass either a closed
                // or an already open connection.
                if (myConn.State == ConnectionState.Closed)
                {
                    myConn.Open();
                }

                // Fills all six combos from the database, passing them by ref.
                Wspolne.PomocneAutoCompleteBox.ZasilFiltry(myConn, ref radCDDLGrupa, ref radCDDLCecha, ref radCDDLDostawca, ref radCDDLProducent, ref radCDDLFlaga, ref radCDDLMagazyny);

                // The `as` casts give null for any ItemsSource that is not a List<MyComboBoxList>.
                // OknoProfilu_Loaded treats a null ListaGrup as lists not yet loaded.
                vm.ListaGrup =radCDDLGrupa.ItemsSource as List<MyComboBoxList>;
                vm.ListaCech = radCDDLCecha.ItemsSource as List<MyComboBoxList>;
                vm.ListaDostawcow = radCDDLDostawca.ItemsSource as List<MyComboBoxList>;
                vm.ListaProducentow = radCDDLProducent.ItemsSource as List<MyComboBoxList>;
                vm.ListaFlag = radCDDLFlaga.ItemsSource as List<MyComboBoxList>;
                vm.ListaMagazynow = radCDDLMagazyny.ItemsSource as List<MyComboBoxList>;
               
                if (myConn.State == ConnectionState.Open)
                {
                    myConn.Close();
                }
            }
            catch (Exception ex)
            {
                // Errors end here with a message box, so ZasilKontrolki's own catch does not see
                // them.
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Zasilenie kontrolek
        /// </summary>
        public void ZasilKontrolki()
        {
            try
            {
                // The using block disposes the connection even though PobierzFiltry has already
                // closed it on success.
                using (var myConn = new SqlConnection(sConStr))
                {
                    //   Kontrolki
                    PobierzFiltry(myConn, "Id", "Nazwa", false);
                }
            }
            catch (Exception e1)
            {
                System.Windows.MessageBox.Show(string.Format("Błąd:{0}\nŚlad:{1}", e1.Message, e1.StackTrace), "ZasilKontrolki()", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
            }
        }

        private void radGVKolumny_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// Zdarzenie zmieniające typ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radDDLTyp_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                // The whole handler is skipped while radBtnZapisz_Click is storing a column, and
                // also when no type is selected (index -1).
                if (!CzyZapisywanie)
                {
                    if (radDDLTyp.SelectedIndex > -1)
                    {
                        // The combo is rebound to TypList and refreshed, and the index is read
                        // again after the refresh, so the view model holds the index valid in the
                        // current list.
                        vm.TypSelectedIndex = radDDLTyp.SelectedIndex;
                        radDDLTyp.ItemsSource = vm.TypList;
                        radDDLTyp.Items.Refresh();
                        vm.TypSelectedIndex = radDDLTyp.SelectedIndex;
                        // Kontener holds only the editor for the current type. It is emptied first
                        // and then given one control, or left empty.
                        Kontener.Children.Clear();
                        // The switch uses the display names from Typ.Typs, so these case labels
                        // must match those names exactly. Any other type falls through to default.
                        switch ((radDDLTyp.Items[radDDLTyp.SelectedIndex] as MyComboBoxList).Name)
                        {
                            case "Miara z dokumentów":
                                UserControls.ctrlMiaraDokumenty Dokumenty = new UserControls.ctrlMiaraDokumenty();
                                Kontener.Children.Add(Dokumenty);
                                // Each editor gets the connection string so it can load its own
                                // choices from the database.
                                Dokumenty.Ustaw(sConStr);

                                // A column being added starts with no filters, as with the
                                // expression below: WybranyWiersz still holds the last selected one.
                                if (vm.CzyDodawanieKolumny == false)
                                    Dokumenty.WybierzFiltry(vm.WybranyWiersz);

                                // The view model later calls this delegate to serialize the active
                                // editor's settings into the column.
                                vm.ToJsonMiaraDokDelegate = Dokumenty.ToJson;
                                break;
                            case "Wyliczeniowa":
                                i_ZamDD_WPF.UserControls.ctrlMiaraWyliczeniowa Wyliczeniowa = new UserControls.ctrlMiaraWyliczeniowa();
                                Kontener.Children.Add(Wyliczeniowa);
                                if (vm.CzyDodawanieKolumny == false)
                                    Wyliczeniowa.UstawTextBox(vm.WybranyWiersz);
                                // Runs for a new column too, passing the current row, all columns
                                // and the grid to the expression editor.
                                Wyliczeniowa.UstawExpression(vm.WybranyWiersz, vm.RadGVKolumny, radGVKolumny);
                                vm.ToJsonMiaraWylDelegate = Wyliczeniowa.ToJson;
                                break;
                            case "Miara stanu magazynowego":
                                i_ZamDD_WPF.UserControls.ctrlMiaraMagazyn Magazyn = new UserControls.ctrlMiaraMagazyn();
                                Magazyn.Ustaw(sConStr);
                                if (vm.CzyDodawanieKolumny == false)
                                    Magazyn.WybierzMagazyny(vm.WybranyWiersz);
                                
                                vm.ToJsonMiaraMagDelegate = Magazyn.ToJson;
                                Kontener.Children.Add(Magazyn);
                                break;
                            // Types without their own editor leave Kontener empty.
                            default:
                                KryteriaKol = null;
                                break;
                        }
                    }
                }
            }
            catch
            {

            }

        }


        

        public void Ustaw(Telerik.Windows.Controls.RadGridView rgv)
        {
            this.rgv = rgv;
        }
        /// <summary>
        /// Anulowanie edycji kolumny
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radBtnAnuluj_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // Leaves column edit mode and restores browse state: Dodaj, Przywróć, Zapisz
                // profil and grid clicks are back on, and the container and column buttons are
                // off.
                radBtnDodajKolumne.IsEnabled = true;

                vm.CzyMoznaZapisac = false;
                vm.CzyEdycja = false;
                vm.TypList.Clear();
                EdytowanyWiersz = null;
                vm.IsColumnsGridEnabled = true;
                radBtnPrzywrocDomyslne.IsEnabled = true;
                radBtnZapiszProfil.IsEnabled = true;
                radGVKolumny.IsHitTestVisible = true;
                // Replaces the TypList cleared above with a full new list, including the ID 0
                // type.
                OdswierzKolumny();
                
                vm.Kontener2IsEnabled = false; 
                vm.KontenerIsEnabled = false;
                vm.AnulujIsEnabled = false;
                vm.ZapiszIsEnabled = false;
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Walidacja kolumny
        /// </summary>
        /// <returns>Czy prawda</returns>
        bool Walidacja()
        {
            string sb = "";
            // char.IsLetterOrDigit also accepts non-ASCII letters such as ą. All() returns true
            // for an empty string, so an empty name passes this check. For example, "Kolumna6"
            // passes and "Kolumna 6" fails on the space.
            if (!radTBNazwa.Text.All(z => char.IsLetterOrDigit(z)))
            {
                sb += "Nazwa kolumny może zawierać jedynie cyfry i litery.\n";
            }

            try
            {
                using (var myConn = new SqlConnection(sConStr))
                {
                    if (myConn.State == ConnectionState.Closed)
                    {
                        myConn.Open();
                    }
                    using (var sqlComm = new SqlCommand())
                    {
                        var sql = @"DELETE FROM [Nexo_i-Analityk].[dbo].[__i-ZamDD_Zapytania]
                                                     WHERE id_profilu = @id_profilu AND Id_zapytania = @Id_zapytania";
                        int indeksKolumnyId = -1;

                        foreach (var col in radGVKolumny.Columns)
                        {
                            if (col is Telerik.Windows.Controls.GridViewDataColumn)
                            {
                                if ((col as Telerik.Windows.Controls.GridViewDataColumn).Name == "Id_zapytania")
                                {
                                    indeksKolumnyId = col.DisplayIndex; break;
                                }
                            }
                        }
                        sqlComm.CommandType = CommandType.Text;
                        sqlComm.Connection = myConn;
                        sqlComm.Parameters.AddWithValue("@id_profilu", IdProfilu);
                        var row = radGVKolumny.SelectedItem as GridViewRowItem;
                        sqlComm.Parameters.AddWithValue("@Id_zapytania", (int)row.Cells[indeksKolumnyId].Content);
                        sqlComm.CommandText = sql;
                        sqlComm.ExecuteNonQuery();
                    }
                    if (myConn.State == ConnectionState.Open)
                    {
                        myConn.Close();
                    }
                }
            }
            catch (Exception ex)
            {

                System.Windows.MessageBox.Show(ex.Message);
            }
            if (Kontener.Children.OfType<i_ZamDD_WPF.UserControls.ctrlMiaraDokumenty>().SingleOrDefault() != null)
            {

            }
            // Every message collected in sb is shown in one box, and any message gives false.
            if (sb != "")
            {
                System.Windows.MessageBox.Show(sb, "Walidacja");
                return false;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// Dodanie kolumny
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radBtnDodajKolumne_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // Enters add mode: the grid is locked so the selection cannot change, the editor
                // fields are enabled, and WybranyWiersz is cleared because a new column has no
                // source row.
                vm.IsColumnsGridEnabled = false;
                vm.AnulujIsEnabled = true;
                vm.ZapiszIsEnabled = true;
                vm.TypEnabled = true;
                vm.CzyMoznaZapisac = true;
                radGVKolumny.IsHitTestVisible = false;
                vm.WybranyWiersz = null;
                vm.TbNazwaEnabled = true;
                vm.TbNazwaWyswietlanaEnabled = true;
                // Single throws unless exactly one type has ID 0. Dodaj is disabled below and is
                // enabled again only by Anuluj and column Zapisz, and both rebuild TypList before
                // that, so each click finds the entry.
                radDDLTyp.SelectedIndex = 0;
                vm.TypList.Remove(vm.TypList.Where(x => x.ID == 0).Single());
                radDDLTyp.ItemsSource = vm.TypList;
                radDDLTyp.Items.Refresh();
                // The next order number is the highest _Kolejnosc plus one. For example, existing
                // orders 1, 2 and 5 give 6 and the default name "Kolumna6". An empty grid gives 1.
                var NNastepny = System.Convert.ToInt32(vm.RadGVKolumny.OrderByDescending(x => x._Kolejnosc).FirstOrDefault()?._Kolejnosc) + 1;
                radTBNazwa.Text = "Kolumna" + NNastepny.ToString();

                radTBNazwaWyswietlana.Text = "";
                // Selects the empty format entry, which OdswierzKolumny always adds last.
                radDDLFormatowanie.SelectedIndex = radDDLFormatowanie.Items.Count - 1;
                radDDLWyrownanie.SelectedIndex = 0;
                // The order spinner starts at the same number used in the default name.
                radSEKolejnosc.Value = NNastepny;
                radCBWyswietlana.IsChecked = true;
                vm.Kontener2IsEnabled = vm.KontenerIsEnabled = bMozeEdytowac;
                vm.AnulujIsEnabled = vm.ZapiszIsEnabled =  bMozeEdytowac;
                radBtnPrzywrocDomyslne.IsEnabled = false;
                // Tells the type handler not to load filters or text from WybranyWiersz into the
                // editor.
                vm.CzyDodawanieKolumny = true;
                radBtnDodajKolumne.IsEnabled = false;
                vm.KontenerIsEnabled = true;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Zmiana wierszu kolumny
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radGVKolumny_BeginningEdit(object sender, Telerik.Windows.Controls.GridViewBeginningEditRoutedEventArgs e)
        { 
            bCzySaZmiany = true;
        }
        /// <summary>
        /// Kiedy zmieniamy w kontrolkach zasilamy przycisk
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radCDDLMagazyny_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            vm.ZapiszProfilisEnabled = true;
        }

        private void radBtnPrzywrocDomyslne_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Only Yes continues. It replaces every column with the defaults and marks the profile
            // as changed.
            if (System.Windows.MessageBox.Show("Czy na pewno chcesz przywrócić ustawienia domyślne?\nSpowoduje to usunięcie wszytkich dodanych kolumn.", "Przywracanie", System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) == System.Windows.MessageBoxResult.Yes)
            {
                try
                {
                    ZasilGridaKolumn();
                    vm.ZapiszProfilisEnabled = true;
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// Zapis profilu
        /// </summary>
        /// <returns>Czy prawda</returns>
        private bool ZapiszProfil()
        {
            var b = false;
            try
            {
                // Only an empty name is refused. A name of spaces passes. The false return makes
                // OnZapiszProfilClick clear CzyMoznaZamknac again.
                if (radTBNazwaProfilu.Text.Length == 0)
                {
                    System.Windows.MessageBox.Show("Nazwa profilu nie może być pusta.", "Zapis wstrzymany", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                    return b;
                }
                Zapytania = vm.RadGVKolumnyToJson();
                // Each filter is built from an empty seed, so the value holds only ids, each
                // followed by a comma.
                FiltrGrupy = PobierzGrupy("");
                FiltrCechy = PobierzCechy("");
                FiltrProducenta = PobierzProducentow("");
                FiltrDostawcy = PobierzDostawcow("");
                FiltrFlagi = PobierzFlagi("");
                FiltrMagazynu =PobierzMagazyny("");
                Nazwa = radTBNazwaProfilu.Text;
                // Convert.ToBoolean of a boxed null gives false. So an unchecked box gives true,
                // and a checked or indeterminate box gives false.
                CzyPubliczne = Convert.ToBoolean(!cbGlobalny.IsChecked);
                // Passes zeros and an empty string for the remaining settings. The return value
                // replaces IdProfilu, which OnZapiszProfilClick then compares with 0.
                IdProfilu =ZamDDPomocne.ZapiszUstawienie(sConStr, IdProfilu, radTBNazwaProfilu.Text, IdUsera.ToString(), 0, 0, 0, 0, Convert.ToBoolean(!cbGlobalny.IsChecked), FiltrGrupy, FiltrCechy, FiltrFlagi, FiltrDostawcy, FiltrProducenta, FiltrMagazynu, string.Empty, vm.RadGVKolumnyToJson());


                // CzyMoznaZamknac is already true here, so this close does not ask about saving.
                // An exception from any step above reaches the catch and the method returns false.
                Close();
                DialogResult = true;
                b = true;
            }
            catch (Exception e1)
            {
                System.Windows.MessageBox.Show(string.Format("Błąd:{0}\nŚlad:{1}", e1.Message, e1.StackTrace), "ZapiszProfil()", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
            }
            return b;
        }

        /// <summary>
        /// Zapisywanie ustawien filtrów
        /// </summary>
        /// <returns>Czy prawda</returns>
        private bool ZapiszUstawieniaFiltrow()
        {
            var b = false;
            // Writes only the six filter columns of the row for IdProfilu, built the same way as
            // in ZapiszProfil. The connection is opened outside the try, so an open failure
            // propagates to the caller instead of showing a message.
            using (var myConn = new SqlConnection(sConStr))
            {
                if (myConn.State == ConnectionState.Closed)
                {
                    myConn.Open();
                }
                try
                {
                    using (var sqlComm = new SqlCommand())
                    {
                        var sql = @"UPDATE  [__i-ZamDD_Profile] SET 
                                          [Filtr_Grupy] = @Filtr_Grupy
                                         ,[Filtr_Cechy] =  @Filtr_Cechy
                                         ,[Filtr_Flagi] = @Filtr_Flagi
                                         ,[Filtr_Dostawcy] = @Filtr_Dostawcy
                                         ,[Filtr_Producenci] = @Filtr_Producenci
                                         ,[Filtr_Magazyny] = @Filtr_Magazyny                                        
                                       WHERE id_profilu = @id_profilu";
                        sqlComm.CommandType = CommandType.Text;
                        sqlComm.Parameters.AddWithValue("@id_profilu", IdProfilu);
                        string sb = string.Empty;
                        sb = PobierzGrupy(sb);
                        sqlComm.Parameters.AddWithValue("@Filtr_Grupy",sb);
                        sb = string.Empty;
                        sb = PobierzCechy(sb);
                        sqlComm.Parameters.AddWithValue("@Filtr_Cechy", sb);
                        sb = string.Empty;
                        sb = PobierzFlagi(sb);
                        sqlComm.Parameters.AddWithValue("@Filtr_Flagi", sb);
                        sb = string.Empty;
                        sb = PobierzDostawcow(sb);
                        sqlComm.Parameters.AddWithValue("@Filtr_Dostawcy", sb);
                        sb = string.Empty;
                        sb = PobierzProducentow(sb);
                        sqlComm.Parameters.AddWithValue("@Filtr_Producenci", sb);
                        sb = string.Empty;
                        sb = PobierzMagazyny(sb);
                        sqlComm.Parameters.AddWithValue("@Filtr_Magazyny", sb);
                        sb = string.Empty;
                        sqlComm.Connection = myConn;
                        sqlComm.CommandText = sql;
                        sqlComm.ExecuteNonQuery();
                    }
                    if (myConn.State == ConnectionState.Open)
                    {
                        myConn.Close();
                    }
                    // True only after the UPDATE ran without an exception. It does not depend on
                    // how many rows changed.
                    b = true;
                   
                    if (myConn.State == ConnectionState.Open)
                    {
                        myConn.Close();
                    }
                }
                catch (Exception e1)
                {
                    System.Windows.MessageBox.Show(string.Format("Błąd:{0}\nŚlad:{1}", e1.Message, e1.StackTrace), "ZapiszUstawieniaFiltrow()", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                }
                return b;
            }
        }

        private string PobierzMagazyny(string sb)
        {
            
            // Appends each selected ID with a trailing comma to the seed, in SelectedItems order.
            // For example, seed "" with warehouses 2 and 5 gives "2,5,". The `as` cast gives null
            // for any item that is not a MyComboBoxList.
            foreach (var item in radCDDLMagazyny.SelectedItems)
            {
                MyComboBoxList myComboBoxList = item as MyComboBoxList;
                sb = sb + myComboBoxList.ID.ToString() + ",";
                
            }
            return sb;
        }

        private string PobierzProducentow(string sb)
        {
            // Same format as PobierzMagazyny, built from the producer combo.
            foreach (var item in radCDDLProducent.SelectedItems)
            {
                MyComboBoxList myComboBoxList = item as MyComboBoxList;
                sb = sb + myComboBoxList.ID.ToString() + ",";
                
            }
            return sb;
        }

        private string PobierzDostawcow(string sb)
        {
            // Same format, built from the supplier combo.
            foreach (var item in radCDDLDostawca.SelectedItems)
            {
                MyComboBoxList myComboBoxList = item as MyComboBoxList;
                sb = sb + myComboBoxList.ID.ToString() + ",";
                
            }

            return sb;
        }

        private string PobierzFlagi(string sb)
        {
            // Same format, built from the flag combo.
            foreach (var item in radCDDLFlaga.SelectedItems)
            {
                MyComboBoxList myComboBoxList = item as MyComboBoxList;
                sb = sb + myComboBoxList.ID.ToString() + ",";
                
            }
            return sb;
        }

        private string PobierzCechy(string sb)
        {
            // Same format, built from the feature combo.
            foreach (var item in radCDDLCecha.SelectedItems)
            {
                MyComboBoxList myComboBoxList = item as MyComboBoxList;
                sb = sb + myComboBoxList.ID.ToString() + ",";
                
            }
            return sb;
        }

        private string PobierzGrupy(string sb)
        {
            
            // Same format, built from the group combo.
            foreach (var item in radCDDLGrupa.SelectedItems)
            {
                MyComboBoxList myComboBoxList = item as MyComboBoxList;
                sb = sb + myComboBoxList.ID.ToString() + ",";
            }
            
            return sb;
        }

        private void radBtnZapiszProfil_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            OnZapiszProfilClick();
        }
        private void OnZapiszProfilClick()
        {
            // Taken before saving, because ZapiszProfil overwrites IdProfilu with the stored id.
            var czyNowy = this.IdProfilu == 0;
            try
            {
                // Set before saving so that Close() inside ZapiszProfil passes through
                // RadWindow_PreviewClosed without asking again. A refused or failed save clears
                // it, so a later close still asks.
                CzyMoznaZamknac = true;
                if (ZapiszProfil())
                {
                    // Runs only after a successful save, which has already closed the window. The
                    // buttons are reset, and a profile that was new gets its filter lists loaded
                    // again.
                    if (this.IdProfilu > 0)
                    {

                        UstawPrzyciski();
                        if (czyNowy)
                        {
                            ZasilKontrolki();

                        }
                    }
                }
                else
                {
                    CzyMoznaZamknac = false;
                }
            }
            catch (Exception)
            {
                throw;
            }

        }

        private void btnUstawieniaProfilu_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Updates only the Ustawienia_Profilu column of this profile's row.
            string sSql = @"UPDATE [dbo].[__i-ZamDD_Profile] SET Ustawienia_Profilu = @Ustawienia_Profilu WHERE id_profilu = @id_profilu";
            // Marks the profile as changed before the dialog opens, so cancelling the dialog still
            // leaves the close question armed.
            vm.ZapiszProfilisEnabled = true;
            // The dialog starts from the settings already stored for IdProfilu and has this window
            // as its owner.
            var oknoParametrow = new ParametryZD(sConStr, Wspolne.Ustawienia.ZaladujUstawienia(sConStr, IdProfilu));
            oknoParametrow.Owner = this;
            oknoParametrow.ShowDialog();
            // Only an OK result writes anything. The settings object from the dialog is serialized
            // with Newtonsoft.Json and stored as text.
            if (oknoParametrow.DialogResult == true)
            {
                try
                {
                    var sNewVal = Newtonsoft.Json.JsonConvert.SerializeObject(oknoParametrow.JsonDataClassToSend);

                    using (var connection = new System.Data.SqlClient.SqlConnection(sConStr))
                    {
                        System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand(sSql, connection);
                        command.Parameters.AddWithValue("@Ustawienia_Profilu", sNewVal);
                        command.Parameters.AddWithValue("@id_profilu", IdProfilu);

                        if (connection.State == ConnectionState.Closed)
                        {
                            connection.Open();
                        }
                        int linesAffected = command.ExecuteNonQuery();
                        if (connection.State == ConnectionState.Open)
                        {
                            connection.Close();
                        }
                    }
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        private void radBtnZapisz_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            bool czyIstnieje = false;
            // A name clashes if any row has the same internal name or the same display name. For
            // example, an existing row "Kolumna3" shown as "Ilość" blocks a new "Kolumna6" also
            // shown as "Ilość". When editing, the row matches itself, so vm.CzyEdycja skips this
            // check.
            foreach (var z in vm.RadGVKolumny)
            {
                if ((radTBNazwa.Text == z._Nazwa) || (radTBNazwaWyswietlana.Text == z._NazwaWyswietlana))
                {
                    czyIstnieje = true;
                }
            }
            // The request is rejected only when all five fields are unset at once. A form with any
            // one of them set goes on to the name check.
            if (!(vm.TypSelectedIndex == -1
                && radTBNazwa.Text == string.Empty
                && radTBNazwaWyswietlana.Text == string.Empty
                && radDDLFormatowanie.SelectedIndex == -1
                && radDDLWyrownanie.SelectedIndex == -1))
            {
                if (!czyIstnieje || vm.CzyEdycja)
                {
                    vm.IsColumnsGridEnabled = true;
                    // The guard is on only during the view model's store call, then turned off
                    // again. The text box values and format index are copied into the view model
                    // first, because that call reads them from there.
                    CzyZapisywanie = true;
                    vm.CzyMoznaZapisac = true;
                    radGVKolumny.IsHitTestVisible = true;
                    vm.TbNazwaText = radTBNazwa.Text;
                    vm.TbNazwaWyswietlanaText = radTBNazwaWyswietlana.Text;
                    vm.FormatowanieSelectedIndex =radDDLFormatowanie.SelectedIndex;
                    vm.radBtnZapisz_Click(null);
                    CzyZapisywanie = false;
                    vm.Kontener2IsEnabled = false;
                    vm.CzyMoznaZapisac = false;
                    this.radBtnPrzywrocDomyslne.IsEnabled = true;
                    this.radBtnDodajKolumne.IsEnabled = true;
                    // Ends edit mode and refreshes the grid, then rebuilds the combos, which also
                    // puts back the ID 0 type removed by Dodaj.
                    radGVKolumny.Items.Refresh();
                    vm.KontenerIsEnabled = false;
                    OdswierzKolumny();
                }
                else
                {
                    System.Windows.MessageBox.Show("Podana nazwa już istnieje");
                    // On a name clash the form stays in edit mode with Anuluj available, and the
                    // return skips turning off the column buttons.
                    vm.AnulujIsEnabled = true;
                    return;
                }
            }
            else
            {
                System.Windows.MessageBox.Show("Nie ustawiono wszystkich parametrów kolumny!!!");
            }
            // Reached after a column is stored and after the incomplete-form message.
            vm.AnulujIsEnabled = false;
            vm.ZapiszIsEnabled = false;
        }

        /// <summary>
        /// Edycja wiersza
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radGVKolumny_CellEditEnded(object sender, Telerik.Windows.Controls.GridViewCellEditEndedEventArgs e)
        {
            try
            {
                // The profile is marked as changed even when the display name is put back below.
                vm.ZapiszProfilisEnabled = true;
                foreach (__i_ZamDD_Zapytanie item in vm.RadGVKolumny)
                {
                    if (item != vm.WybranyWiersz && vm.WybranyWiersz._NazwaWyswietlana == item._NazwaWyswietlana)
                    {
                        // This runs after a cell edit ends. If any other row in the collection has
                        // the same display name as the selected row, the display name is set back
                        // to e.OldData. The empty catch swallows errors from a null selection or a
                        // null OldData.
                        vm.WybranyWiersz._NazwaWyswietlana = e.OldData.ToString();
                    }
                }

            }
            catch { }
        }

        /// <summary>
        /// Zmiana grupy
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radCDDLGrupa_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            vm.ZapiszProfilisEnabled = true;
        }
        /// <summary>
        /// Zmiana cechy
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radCDDLCecha_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            vm.ZapiszProfilisEnabled = true;
        }
        /// <summary>
        /// Zmiana dostawcy
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radCDDLDostawca_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            vm.ZapiszProfilisEnabled = true;
        }
        /// <summary>
        /// zmiana producenta
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radCDDLProducent_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            vm.ZapiszProfilisEnabled = true;
        }
        /// <summary>
        /// Zmiana flagi
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radCDDLFlaga_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            vm.ZapiszProfilisEnabled = true;
        }
        /// <summary>
        /// zmiana formatu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radDDLFormatowanie_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Rebinds to vm.FormatList on every selection change, so the combo follows the list
            // instance that OdswierzKolumny created last.
            radDDLFormatowanie.ItemsSource = vm.FormatList;
            radDDLFormatowanie.Items.Refresh();
        }
        /// <summary>
        /// Zmiana wyrównania
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radDDLWyrownanie_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Same rebinding for alignment, using vm.WyrownanieList.
            radDDLWyrownanie.ItemsSource = vm.WyrownanieList;
            radDDLWyrownanie.Items.Refresh();
        }

     


        private void cbGlobalny_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Only marks the profile as changed. The public flag itself is read from the checkbox
            // when the profile is saved.
            vm.ZapiszProfilisEnabled = true;
        }
    }
}
