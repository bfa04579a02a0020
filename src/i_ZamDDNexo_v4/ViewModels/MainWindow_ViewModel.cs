/*
 * Runs the main window of a WPF client. It installs helper SQL objects, reads the licence, starts
 * and logs into the engine, and fills the given RadTabControl with profile tabs. The constructor
 * records the connection-and-user pair through ZakladanieTabeliPomocniczych, and UstawZakladki
 * repeats the whole set-up only when that pair has changed, as after RadMenuPolaczenie.
 * SprawdzLicencje and RadMenuPobierzLicencje check the licence and then call WyswietlZakladki,
 * which rebuilds every tab from the profile table. Connecting runs ZalogujDoSfery on a worker task
 * while UstawStatusPlywajacy animates lblStatus, and the two share only the status field.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using DlaNexo_WPF.ViewModels.Commands;
using i_ZamDD_WPF.Views;
using i_ZamDDNexo_v4.Views;
using i_ZamDDNexo_v4;
using i_ZamDD_WPF.UserControls;
using Newtonsoft.Json;
using PomocneRad;
using Telerik.Windows.Controls;
using DlaNexo_WPF;
using i_ZamDD_WPF.Wspolne;
using NexoHelperClass.Core;
using Pomocne;
using StackPanel = System.Windows.Controls.StackPanel;
using TextBlock = System.Windows.Controls.TextBlock;
using Orientation = System.Windows.Controls.Orientation;

namespace i_ZamDDNexo_v4.ViewModels
{
	/// <summary>
	/// View model of the main window. It holds the connection string, the decrypted user and the
	/// licence state, and builds one tab per saved profile with its product list and filters.
	/// </summary>
	class MainWindow_ViewModel : INotifyPropertyChanged
    {
        private bool isBusy;
        public int SelectedItem { get; set; }
        public List<Profil> ProfileZD { get; set; }
        public bool Ladowanie = true;
        public bool CzyWczytano = false;
        /// <summary>
        /// Connection string used by every query, dialog and engine start in this class.
        /// RadMenuPolacz and ZalogujDoSfery also split it on ';' and read values by position, so
        /// the order of its segments matters.
        /// </summary>
        public string sConStr { get; set; }
        /// <summary>
        /// Licence text from the last successful licence read. RadMenuKupLicencje decrypts it and
        /// takes the customer name from its seventh '|' field.
        /// </summary>
        private string sLicencja;
        private bool AktywnaLicencja = false;
        /// <summary>
        /// User text, kept in the form the constructor and RadMenuPolaczenie produce.
        /// ZalogujDoSfery splits it on '|' and reads field 0 as the numeric user id and field 2 as
        /// the second login argument.
        /// </summary>
        private string sUser = "";
        /// <summary>
        /// Licence message built by SprawdzLicencje or RadMenuPobierzLicencje and copied into
        /// lblMenuStatus. It stays null until one of them runs.
        /// </summary>
        private string StatusLicencji;
        /// <summary>
        /// Flag shared by ZalogujDoSfery and UstawStatusPlywajacy. While it is true, the background
        /// loop keeps animating lblStatus. Setting it false, which Rozlacz also does, ends the loop
        /// within one step.
        /// </summary>
        private bool status = false;
        public bool PierwszeLadowanie = true;
        /// <summary>
        /// The window's tab control, handed in by the constructor. Tabs are added to and cleared
        /// from its Items directly rather than through a bound collection.
        /// </summary>
        private RadTabControl radTabControl;
        /// <summary>
        /// Holds the connection string and the user text joined into one string, which
        /// UstawZakladki compares with the current pair.
        /// </summary>
        private string ustawionePolaczenie;                     // polaczenie i uzytkownik, dla ktorych ustawiono zakladki
        private List<RadTabItem> _radTabControlItemsSource;


        #region Bindings
        private bool _radTabControlEnabled;
        /// <summary>
        /// Whether the tabs can be used. Several paths set it from whether the engine runs, so a
        /// valid licence alone does not unlock the tabs before RadMenuPolacz connects.
        /// </summary>
        public bool RadTabControlEnabled 
        {
            get => _radTabControlEnabled;
            set
            {
                _radTabControlEnabled = value;
                OnPropertyChanged();
            }
        }

		private List<RadMenuItem> radMenuItems;                   // lista theme-ow
		/// <summary>
		/// Menu items built by ZaladujTheme, one per entry of ThemeClass.ListaTheme.
		/// </summary>
		public List<RadMenuItem> ListaTheme
		{
			get => radMenuItems;
			set
            {
				radMenuItems = value;
				OnPropertyChanged();
            }
		}

        private Telerik.Windows.Controls.Theme _theme;          // Theme
        /// <summary>
        /// Setting the theme also writes it to the application settings and saves them at once.
        /// That includes the constructor's first assignment, which only stores back the value it
        /// just read.
        /// </summary>
        public Telerik.Windows.Controls.Theme styleManagerTheme
        {
            get => _theme;
            set
            {
                _theme = value;
                Properties.Settings.Default.Thema = _theme;
                Properties.Settings.Default.Save();
                OnPropertyChanged();
            }
        }

        private string _lblStatus;                              // lbl status na dole
        /// <summary>
        /// Status line text. UstawStatusPlywajacy and ZalogujDoSfery write it from thread-pool
        /// threads, so its change notifications can come from outside the UI thread.
        /// </summary>
        public string lblStatus
        {
            get => _lblStatus;
            set
            {
                _lblStatus = value;
                OnPropertyChanged();
            }
        }
        private string _przyciskPolacz;                         // Przycisk polacz (Polacz/Rozlacz)
        /// <summary>
        /// The label doubles as the connection state. RadMenuPolacz connects only when the label
        /// equals exactly "Połącz"; any other text makes the button disconnect.
        /// </summary>
        public string PrzyciskPolacz
        {
            get => _przyciskPolacz;
            set
            {
                _przyciskPolacz = value;
                OnPropertyChanged();
            }
        }
        private bool _pobranaLicencja;                          // Pobrana licencja
        public bool PobranaLicencja
        {
            get => _pobranaLicencja;
            set
            {
                _pobranaLicencja = value;
                OnPropertyChanged();
            }
        }
        private DateTime _licencjaDoKiedy;                      // Wazna do kiedy
        public DateTime LicencjaDoKiedy
        {
            get => _licencjaDoKiedy;
            set
            {
                _licencjaDoKiedy = value;
                OnPropertyChanged();
            }
        }
        private bool _czyJestLicencja;                          // czy jest licencja
        /// <summary>
        /// Setting true re-enters UstawZakladki before the change is announced. That call returns
        /// at once when the current connection and user match the pair recorded by
        /// ZakladanieTabeliPomocniczych. Setting false never calls it.
        /// </summary>
        public bool CzyJestLicencja
        {
            get => _czyJestLicencja;
            set
            {
                _czyJestLicencja = value;
                if (value)
                    UstawZakladki();
                OnPropertyChanged();
            }
        }
        private bool _czyDemo;
        /// <summary>
        /// Read when each tab is built and copied into its header and product list, so a later
        /// change does not reach tabs already shown. In demo mode RadMenuDodajNowy stops at five
        /// tabs.
        /// </summary>
        public bool CzyDemo
        {
            get => _czyDemo;
            set
            {
                _czyDemo = value;
                OnPropertyChanged();
            }
        }
        private string _lblMenuStatus;
        /// <summary>
        /// Licence line shown in the menu, copied from StatusLicencji after each licence check.
        /// </summary>
        public string lblMenuStatus
        {
            get => _lblMenuStatus;
            set
            {
                _lblMenuStatus = value;
                OnPropertyChanged();
            }

        }
        private bool _radMenuDodajNowyEnabled;
        /// <summary>
        /// Enables the menu entry for a new profile. UstawZakladki clears it, and a valid licence
        /// check sets it.
        /// </summary>
        public bool radMenuDodajNowyEnabled      
        {
            get => _radMenuDodajNowyEnabled;
            set
            {
                _radMenuDodajNowyEnabled = value;
                OnPropertyChanged();
            }
        }
        #endregion
        #region commends
        public ICommand radMenuPolaczenie { get; set; }              // komenda otworz  konfiguracje polaczenia
        public ICommand radMenuPobierzLicencje { get; set; }         // komenda pobierz licencje
        public ICommand radMenuKupLicencje { get; set; }              // komenda kup licencje
        public ICommand radMenuAbout { get; set; }                   // komenda otwórz about
        public ICommand radMenuPolacz { get; set; }                  // komenda otworz  połącz
        public ICommand radMenuTheme { get; set; }                   // komenda wybranie theme

        /// <summary>
        /// Adds one profile tab; the demo limit is applied in RadMenuDodajNowy.
        /// </summary>
        public ICommand radMenuDodajNowy { get; set; }

        /// <summary>
        /// Opens the global settings dialog.
        /// </summary>
        public ICommand radMenuParametry { get; set; }
        #endregion
        // The selected tab is the stored setting, so the header's shift after a copy or delete and
        // the last tab of the previous run both reach WyswietlZakladki.
        public int WybranaZakladka
        {
            get => Properties.Settings.Default.WybranaZakladka;
            set
            {
                // This changes the setting in memory only. It reaches disk with a later Save, such
                // as the ones in the theme setter, RadMenuPolaczenie or SprawdzLicencje.
                Properties.Settings.Default.WybranaZakladka = value;
                OnPropertyChanged();
            }
        }


        private bool _polacz;
        /// <summary>
        /// Disabled while RadMenuPolacz runs so that the button cannot start a second login. It is
        /// enabled again whether or not the login succeeds.
        /// </summary>
        public bool PolaczIsEnabled
        {
            get => _polacz;
            set
            {
                _polacz = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The order matters. The commands are created before ZaladujTheme, which copies
        /// radMenuTheme into each menu item. ZakladanieTabeliPomocniczych records the
        /// connection-and-user pair before UstawZakladki, so that call returns without redoing the
        /// set-up. Errors are shown in a message box, and the object keeps whatever properties were
        /// set before the error.
        /// </summary>
        public MainWindow_ViewModel(string status, string sConStr, ref RadTabControl RadTabControl, ref RadBusyIndicator busy, string sUser)
        {
            try
            {
                busy.IsBusy = true;
                this.sConStr = sConStr;
                this.sUser = sUser;

                radTabControl = RadTabControl;

                this.sConStr = !string.IsNullOrEmpty(this.sConStr) ? this.sConStr : sConStr;
                // An empty user is kept as it is. Otherwise only the decrypted form is held, the
                // same form that RadMenuPolaczenie stores.
                if (!string.IsNullOrEmpty(sUser))
                    this.sUser = Szyfrowanie.Deszyfrujv2(sUser);

                #region setup komend
                // przypisanie komend menu
                radMenuPolaczenie = new RelayCommand(RadMenuPolaczenie);
                radMenuPobierzLicencje = new RelayCommand(RadMenuPobierzLicencje);
                radMenuPolacz = new RelayCommand(RadMenuPolacz);
                radMenuTheme = new RelayCommand(RadMenuTheme);
                radMenuKupLicencje = new RelayCommand(RadMenuKupLicencje);
                radMenuAbout = new RelayCommand(RadMenuAbout);
                radMenuDodajNowy = new RelayCommand(RadMenuDodajNowy);
                radMenuParametry = new RelayCommand(RadMenuParametry);
                #endregion

                // Ustawienie statusow itp
                PrzyciskPolacz = "Połącz"; // Przycisk
                PolaczIsEnabled = true;

                styleManagerTheme = Properties.Settings.Default.Thema;     // pobranie themat
                ZaladujTheme();                                 // zaladowanie themat menu

                ZakladanieTabeliPomocniczych();

                lblStatus = status;
                // The probe runs only when a connection string was given. It reads one row of the
                // given table and reports a failure as false instead of throwing.
                if (!string.IsNullOrEmpty(this.sConStr))
                    SprawdzPolaczenie("ModelDanychContainer.Dokumenty");

                this.UstawZakladki();
                lblMenuStatus = StatusLicencji;
                busy.IsBusy = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Napotkano problem: \n" + ex, "Błąd !");
            }
        }

        /// <summary>
        /// Reads the global settings JSON, lets the user edit it in ParametryZD, and writes it back
        /// under the same -1, program name and key. Reading and saving must therefore keep those
        /// three values in step. A cancelled dialog saves nothing. Any error, including JSON that
        /// cannot be parsed, is shown as a message.
        /// </summary>
        private void RadMenuParametry(object obj)
        {
            try
            {
                // od strony dot pobieramy json ktory bedzie wyswietlony w formatce, a później zapisany do bazy itd. 
                string sUstawieniaJson = "";
                using (var insideCn = new SqlConnection(this.sConStr))
                {
                    if (insideCn.State == ConnectionState.Closed)
                    {
                        insideCn.Open();
                    }
                    sUstawieniaJson = i_ZamDD_WPF.Wspolne.Ustawienia.DajUstawienie(insideCn, -1, "i-ZamDD", "UstawieniaGlobalne");
                }

                // The read and the save use separate connections. The reading one is disposed
                // before the dialog opens, and the save is given the connection string.
                var win = new i_ZamDD_WPF.Views.ParametryZD(sConStr, JsonConvert.DeserializeObject<MyJsonDataClass>(sUstawieniaJson));

                win.Owner = Application.Current.MainWindow;

                if (win.ShowDialog() == true)
                {
                    // i potem strzal do bazy
                    i_ZamDD_WPF.Wspolne.Ustawienia.ZapiszUstawienie(sConStr, -1, "i-ZamDD", "UstawieniaGlobalne",
                        JsonConvert.SerializeObject(win.JsonDataClassToSend));
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message);
            }
        }

        /// <summary>
        /// Rebuilds every tab from the profile table. It empties the tab control and ProfileZD,
        /// then for each row builds a header template with a ctrl_RadTabItemHeaderTemplate carrying
        /// the profile values, and a ctrlListaProduktowDoZD content loaded with the row's filters.
        /// ProfileZD gets one Profil per row. Its indexZakladki equals the tab's position because
        /// tabs are added in row order. An exception stops the loop: the tabs added so far stay,
        /// the later rows get no tab, and the message names this method.
        /// </summary>
        public void WyswietlZakladki()
        {
            try
            {
                ProfileZD = new List<Profil>();
                // Read before Items.Clear and written back after the loop. This restores the
                // selection stored before the rebuild, even if clearing the items moves the
                // selection.
                int current = WybranaZakladka;
                radTabControl.Items.Clear();
                // Handed to every header control, so each one holds a way to call this method
                // again and rebuild all tabs.
                MyDelegate myDelegate = new MyDelegate(WyswietlZakladki);
                radTabControl.UpdateLayout();

                // Worked example: if the decrypted text is "17|a|b", IndexOf gives 2 and the owner
                // id is 17. With no '|', IndexOf gives -1, Substring throws, and the catch shows
                // the error after the tabs were already cleared.
                string sszyfr = Szyfrowanie.Deszyfrujv2(sUser);
                int index = sszyfr.IndexOf("|");
                int idWlasciciela = Convert.ToInt32(sszyfr.Substring(0, index));

                // Loads the public profiles (CzyPrywatne=0) plus those owned by the current user.
                // Every column read by name below must stay in this list, or the row indexer throws at
                // runtime. idWlasciciela is an int, so only a number is interpolated.
                string zapytanie = $"SELECT \r\n                                   [id_profilu]\r\n                                  ,[Nazwa]\r\n                                  ,[id_wlasciciela]\r\n                                  ,[ZD_DomyslnyKontrahent]" +
                                                $"\r\n                                  ,[ZD_DomyslnyMagazynID]\r\n                                  ,[ZD_DomyslnaCena]\r\n                                  ,[ZD_PokazywacZD]" +
                                                $"\r\n                                  ,[CzyPrywatne]\r\n                                  ,[Filtr_Grupy]\r\n                                  ,[Filtr_Cechy]" +
                                                $"\r\n                                  ,[Filtr_Flagi]\r\n                                  ,[Filtr_Dostawcy]\r\n                                  ,[Filtr_Producenci]" +
                                                $"\r\n                                  ,[Filtr_Magazyny]\r\n                                  ,[Grid_Ustawienia]" +
                                                $"\r\n                                  ,[Zapytania]\r\n                             FROM [dbo].[__i-ZamDD_Profile]" +
                                                $"\r\n                             WHERE CzyPrywatne=0 or id_wlasciciela ={idWlasciciela}";
                // The query has no ORDER BY, so the tab order follows the row order the server
                // returns.
                DataTable dataTable = ZamDDPomocne.DajProfil(sConStr, zapytanie);

                // Zero rows leave the control empty and skip the enabled-flag update below, so
                // RadTabControlEnabled keeps its previous value.
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    // Wyswietlenie zakladek; usable only while the engine is running
                    RadTabControlEnabled = NexoHelperClass.Core.NexoHelperClass.CzySferaUruchomiona();
                    RadTabItem radTabItem = new RadTabItem();

                    // The header template is a horizontal StackPanel. Its first child is a
                    // TextBlock with an empty Binding, which shows the header object itself (the
                    // Nazwa string set on Header below). The header control follows it.
                    DataTemplate dataTemplate = new DataTemplate();
                    var stackPanel = new FrameworkElementFactory(typeof(StackPanel));
                    stackPanel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);

                    //Tutaj robi ctrl_RadTabItemHeaderTemplate
                    var txtBl = new FrameworkElementFactory(typeof(TextBlock));
                    txtBl.SetBinding(TextBlock.TextProperty, new Binding());
                    txtBl.SetValue(FrameworkElement.MarginProperty, new Thickness(5, 5, 0, 0));
                    stackPanel.AppendChild(txtBl);

                    var headerControl = new FrameworkElementFactory(typeof(ctrl_RadTabItemHeaderTemplate));
                    headerControl.SetValue(ctrl_RadTabItemHeaderTemplate.idProfilu, dataTable.Rows[i]["id_profilu"]);
                    headerControl.SetValue(ctrl_RadTabItemHeaderTemplate.czyPubliczne, dataTable.Rows[i]["CzyPrywatne"]);
                    headerControl.SetValue(ctrl_RadTabItemHeaderTemplate.nazwa, dataTable.Rows[i]["Nazwa"]);
                    // idUsera receives the profile's owner from the row, while idWlasciciela
                    // receives the current user's id parsed above. RadMenuDodajNowy sets both to
                    // the current user.
                    headerControl.SetValue(ctrl_RadTabItemHeaderTemplate.idUsera, dataTable.Rows[i]["id_wlasciciela"]);
                    headerControl.SetValue(ctrl_RadTabItemHeaderTemplate.idWlasciciela, idWlasciciela);
                    headerControl.SetValue(ctrl_RadTabItemHeaderTemplate.sConnStr, sConStr);
                    headerControl.SetValue(ctrl_RadTabItemHeaderTemplate.czyDemo, CzyDemo);
                    headerControl.SetValue(ctrl_RadTabItemHeaderTemplate.filtrGrupy, dataTable.Rows[i]["Filtr_Grupy"]);
                    headerControl.SetValue(ctrl_RadTabItemHeaderTemplate.filtrCechy, dataTable.Rows[i]["Filtr_Cechy"]);
                    headerControl.SetValue(ctrl_RadTabItemHeaderTemplate.filtrFlagi, dataTable.Rows[i]["Filtr_Flagi"]);
                    headerControl.SetValue(ctrl_RadTabItemHeaderTemplate.filtrDostawcy, dataTable.Rows[i]["Filtr_Dostawcy"]);
                    headerControl.SetValue(ctrl_RadTabItemHeaderTemplate.filtrProducenci, dataTable.Rows[i]["Filtr_Producenci"]);
                    headerControl.SetValue(ctrl_RadTabItemHeaderTemplate.filtrMagazyny, dataTable.Rows[i]["Filtr_Magazyny"]);
                    headerControl.SetValue(ctrl_RadTabItemHeaderTemplate.myDelegate, myDelegate);

                    //serializacja zapytan
                    // The same deserialized list is passed to the header control and stored in
                    // ProfileZD, so both hold one object; the header hands the profile window a
                    // copy, so a column edit that is not saved stays out of the tab.
                    List<__i_ZamDD_Zapytanie> zap = JsonConvert.DeserializeObject<List<__i_ZamDD_Zapytanie>>(dataTable.Rows[i]["Zapytania"].ToString());

                    headerControl.SetValue(ctrl_RadTabItemHeaderTemplate.zapytania, zap);

                    stackPanel.AppendChild(headerControl);


                    dataTemplate.VisualTree = stackPanel;


                    radTabItem.HeaderTemplate = dataTemplate;

                    // Tutaj robi nowa instancje control'uctrlListaProduktowDoZD
                    ctrlListaProduktowDoZD listaProduktowDoZD = new ctrlListaProduktowDoZD(sConStr, false);

                    //Tabele pomocnicze
                    Telerik.Windows.Controls.RadAutoCompleteBox radCDDLGrupa = listaProduktowDoZD.FindName("radCDDLGrupa") as RadAutoCompleteBox;
                    // When no element has the given name, FindName returns null and the as cast
                    // keeps that null instead of throwing.
                    Telerik.Windows.Controls.RadAutoCompleteBox radCDDLCecha = listaProduktowDoZD.FindName("radCDDLCecha") as RadAutoCompleteBox;
                    Telerik.Windows.Controls.RadAutoCompleteBox radCDDLFlaga = listaProduktowDoZD.FindName("radCDDLFlaga") as RadAutoCompleteBox;
                    Telerik.Windows.Controls.RadAutoCompleteBox radCDDLProducent = listaProduktowDoZD.FindName("radCDDLProducent") as RadAutoCompleteBox;
                    Telerik.Windows.Controls.RadAutoCompleteBox radCDDLDostawca = listaProduktowDoZD.FindName("radCDDLDostawca") as RadAutoCompleteBox;
                    Telerik.Windows.Controls.RadAutoCompleteBox radCDDLMagazyny = listaProduktowDoZD.FindName("radCDDLMagazyny") as RadAutoCompleteBox;

                    listaProduktowDoZD.ID = Convert.ToInt32(dataTable.Rows[i]["id_profilu"]);
                    listaProduktowDoZD.PolaczenieSQL = sConStr;
                    listaProduktowDoZD.CzyDemo = CzyDemo;
                    // ZaladujUstawienia receives the six boxes by ref and the row's six filter
                    // strings. A DBNull column becomes an empty string through ToString.
                    listaProduktowDoZD.ZaladujUstawienia(
                        ref radCDDLGrupa,
                        ref radCDDLCecha,
                        ref radCDDLFlaga,
                        ref radCDDLProducent,
                        ref radCDDLDostawca,
                        ref radCDDLMagazyny,
                        dataTable.Rows[i]["Filtr_Grupy"].ToString(),
                        dataTable.Rows[i]["Filtr_Cechy"].ToString(),
                        dataTable.Rows[i]["Filtr_Flagi"].ToString(),
                        dataTable.Rows[i]["Filtr_Dostawcy"].ToString(),
                        dataTable.Rows[i]["Filtr_Producenci"].ToString(),
                        dataTable.Rows[i]["Filtr_Magazyny"].ToString());

                    listaProduktowDoZD.IdUsera = idWlasciciela;
                    listaProduktowDoZD.Nazwa = dataTable.Rows[i]["Nazwa"].ToString();
                    // indexZakladki is the loop index, which is also the position of the tab added
                    // below. Wyswietl can later refill that tab's grid from this entry.
                    ProfileZD.Add(new Profil { IdProfilu = Convert.ToInt32(dataTable.Rows[i]["id_profilu"]), Zapytania = zap, indexZakladki = i });
                    listaProduktowDoZD.CzyZasilono = true;
                    // The CzyPrywatne column goes to CzyPubliczne as it is. The cast needs a
                    // non-null bit value; a DBNull throws here and ends the loop.
                    listaProduktowDoZD.CzyPubliczne = (bool)dataTable.Rows[i]["CzyPrywatne"];
                    listaProduktowDoZD.Zapytania = dataTable.Rows[i]["Zapytania"].ToString();

                    radTabItem.Header = dataTable.Rows[i]["Nazwa"].ToString();
                    radTabItem.Content = listaProduktowDoZD;


                    radTabControl.Items.Add(radTabItem);
                }

                WybranaZakladka = current;

                // PierwszeLadowanie turns false only after a complete rebuild, because an
                // exception skips this line.
                PierwszeLadowanie = false;
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "WyswietlZakladki()");
            }
        }

        /// <summary>
        /// Returns true when a connection opens and a one-row select of Id from the given table
        /// succeeds. Any exception gives false, with nothing shown. The table name is placed into
        /// the SQL text as given, and this class passes only its default.
        /// </summary>
        private bool SprawdzPolaczenie(string tabela = "ModelDanychContainer.Dokumenty")
        {
            bool ret = false;
            try
            {
                var sql = $"SELECT TOP(1) Id FROM {tabela}";
                using (var cn = new SqlConnection(sConStr))
                {
                    cn.Open();
                    var dane = Pomocne.Pomocne.RunSQL(cn, sql, false);
                    cn.Close();
                    ret = true;
                }
            }
            catch
            {
            }
            return ret;
        }
        /// <summary>
        /// Creates or updates the helper database objects on every start. Each check query returns
        /// 'NIE' when action is needed and '' otherwise, so a non-empty result means "run the
        /// scripts". The guarded blocks run only when their table is missing. The unguarded scripts
        /// run every time and must be safe to repeat. Any exception skips all the remaining
        /// scripts, and the constructor carries on. It notes the connection and user it ran for, so
        /// UstawZakladki does not set them up again.
        /// </summary>
        private void ZakladanieTabeliPomocniczych()
        {
            // Recorded before the try block, so UstawZakladki treats this pair as set up even if a
            // script below fails.
            ustawionePolaczenie = this.sConStr + this.sUser;
            try
            {
                var instaler = new Instalator();
                using (var cnSQL = new SqlConnection(this.sConStr))
                {
                    cnSQL.Open();
                    string strSQL = "";


                    // sprawdzenie czy stara wersja z wersji 1.0.0!
                    strSQL = @"IF EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[dbo].[__i-ZamDD_Zapytania]') AND type in (N'U')) SELECT 'NIE' AS [Wynik]  ELSE SELECT '' AS [Wynik]";
                    // This check is reversed: it yields 'NIE' when the old table exists. Choosing
                    // Cancel keeps the old tables, and the remaining scripts still run.
                    if (Pomocne.Pomocne.RunSQLRetString(cnSQL, strSQL, "Wynik", true).Length > 0)
                    {
                        //wykryto poprzednia wersje!
                        var rez = MessageBox.Show("Wykryto poprzednią wersję programu, czy chcesz usunąć tabele?", "Pytanie", MessageBoxButton.OKCancel);
                        if (rez == MessageBoxResult.OK)
                        { 
                            // usuwanie starej wersji instaler
                            instaler.InstallSQLScript(Properties.Resources.UsunPoprzedniaWersje, cnSQL);
                        }
                    }

                    //ustawienia
                    strSQL = @"IF NOT EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[dbo].[__welrobex_Ustawienia]') AND type in (N'U')) SELECT 'NIE' AS [Wynik]  ELSE SELECT '' AS [Wynik]";
                    if (Pomocne.Pomocne.RunSQLRetString(cnSQL, strSQL, "Wynik", true).Length > 0)
                    {
                        instaler.InstallSQLScript(Properties.Resources.___i_sys_Ustawienia_, cnSQL);
                        instaler.InstallSQLScript(Properties.Resources.___DajUstawienieDla_, cnSQL);
                        instaler.InstallSQLScript(Properties.Resources.___DajUstawienie_, cnSQL);
                        instaler.InstallSQLScript(Properties.Resources.___UsunUstawienie_, cnSQL);
                        instaler.InstallSQLScript(Properties.Resources.___ZapiszUstawienie_, cnSQL);
                    }

                    instaler.InstallSQLScript(Properties.Resources.___i_sys_UstawieniaGlobalne_, cnSQL);

                    //Licencja
                    strSQL = @"IF NOT EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[dbo].[__welrobex_Licencje]') AND type in (N'U')) SELECT 'NIE' AS [Wynik]  ELSE SELECT '' AS [Wynik]";
                    if (Pomocne.Pomocne.RunSQLRetString(cnSQL, strSQL, "Wynik", true).Length > 0)
                    {
                        // The licence scripts come from the DlaNexo_WPF resources and the profile
                        // scripts from the i_ZamDD_WPF resources, not from this project's own
                        // resources.
                        instaler.InstallSQLScript(DlaNexo_WPF.Properties.Resources.___i_sys_Licencje_, cnSQL);
                        instaler.InstallSQLScript(DlaNexo_WPF.Properties.Resources.___i_sys_Licencja_Zmien_, cnSQL);
                        instaler.InstallSQLScript(DlaNexo_WPF.Properties.Resources.___i_sys_Licencja_Daj_, cnSQL);
                    }

                    // logi
                    instaler.InstallSQLScript(Properties.Resources.__i_sys_Logi, cnSQL);
                    instaler.InstallSQLScript(Properties.Resources.__i_sys_Zapisz_Log, cnSQL);

                    //RZ Tabela pomocnicza z profilami
                    strSQL = @"IF NOT EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[dbo].[__i-ZamDD_Profile]') AND type in (N'U')) SELECT 'NIE' AS [Wynik]  ELSE SELECT '' AS [Wynik]";
                    if (Pomocne.Pomocne.RunSQLRetString(cnSQL, strSQL, "Wynik", true).Length > 0)
                    {
                        instaler.InstallSQLScript(i_ZamDD_WPF.Properties.Resources.__i_ZamDD_Profile,cnSQL);
                        instaler.InstallSQLScript(i_ZamDD_WPF.Properties.Resources.__i_ZamDD_Profile_Zapisz, cnSQL);
                        instaler.InstallSQLScript(i_ZamDD_WPF.Properties.Resources.__i_ZamDD_Profile_Usun, cnSQL);
                    }

                    instaler.InstallSQLScript(Properties.Resources.i_ZamDDNexo_Funkcje, cnSQL);

                    cnSQL.Close();
                }
            }
            catch (Exception ex)
            {

                MessageBox.Show(ex.Message, "Zakladanie Tabel pomocniczych");
            }
        }

        /// <summary>
        /// Sets the window up for a new connection: ends the engine session, drops the old
        /// licence and tabs, installs the helper objects and reads the licence, which rebuilds the
        /// tabs or locks them. For the connection and user already set up it does nothing, so the
        /// constructor's call and the CzyJestLicencja setter's (from SprawdzLicencje) end here.
        /// </summary>
        public void UstawZakladki()
        {
            // Example: after the constructor recorded connection A with its user, choosing the
            // same pair again ends here. Choosing connection B runs the full set-up.
            if (sConStr + sUser == ustawionePolaczenie)
                return;
            // Ending the engine session first closes the session started for the previous pair
            // before its tabs are dropped.
            Rozlacz();
            // Setting false does not call back into this method; only setting true does.
            CzyJestLicencja = false;
            radMenuDodajNowyEnabled = false;
            ProfileZD = new List<Profil>();
            radTabControl.Items.Clear();
            // This must run before SprawdzLicencje because it records the pair. Without that
            // record, the CzyJestLicencja setter's call back into this method would start the
            // whole set-up again, over and over.
            ZakladanieTabeliPomocniczych();
            // With a valid licence this builds the tabs; otherwise they stay empty and locked.
            SprawdzLicencje();
        }

        /// <summary>
        /// Opens the connection dialog, filled in when a connection already exists. Only an OK
        /// result changes anything: the new connection and user are taken, the settings are saved,
        /// the user is decrypted to the form the constructor keeps, and UstawZakladki runs for the
        /// new pair. Any exception is swallowed, so a failure shows no message.
        /// </summary>
        private void RadMenuPolaczenie(object obj)
        {
            try
            {
                var win = string.IsNullOrEmpty(sConStr)
                    ? new DlaNexo_WPF.Views.ParametryPolaczeniaNexo()
                    : new DlaNexo_WPF.Views.ParametryPolaczeniaNexo(sConStr, sUser);
                win.Owner = Application.Current.MainWindow;
                win.ShowDialog();

                if (win.DialogResult.HasValue && win.DialogResult.Value)
                {
                    sConStr = win.Get_Connection;
                    sUser = win.Get_User;
                    Properties.Settings.Default.Save();
                    sUser = Szyfrowanie.Deszyfrujv2(sUser);
                    UstawZakladki();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Shows the licence dialog filled with the stored licence number and stores any licence
        /// the dialog returns. It then re-reads the licence from the database and applies the
        /// result the way SprawdzLicencje does, including rebuilding the tabs. Any exception,
        /// including a null connection string at the length check, is shown in an alert with its
        /// stack trace.
        /// </summary>
        private void RadMenuPobierzLicencje(object obj)
        {
            try
            {
                // A length of 0 or 1 counts as no database chosen and leads to the alert below.
                if (sConStr.Length > 1)
                {
                    string sNIP = Nexo.DajNIP(sConStr);
                    string sNazwaProgramu = Properties.Settings.Default.Nazwa;
                    string sWersja = Properties.Settings.Default.Wersja;
                    string sNazwaPodmiotu = Nexo.DajNazwe(sConStr);

                    Licencja licencja = new Licencja(sNIP, sNazwaProgramu, sWersja);
                    // This first read serves to fill DajNrLicencji for the dialog.
                    licencja.WczytajDaneLicencjiDB(sConStr, UseAccessChecker: true);

                    var win = new DlaNexo_WPF.Views.LicencjaDla();
                    win.NrLicencji = licencja.DajNrLicencji;
                    win.Program = sNazwaProgramu;
                    win.Wersja = sWersja;
                    win.Klient = sNazwaPodmiotu;
                    win.NIP = sNIP;
                    win.GuidProgramu = Properties.Settings.Default.Guid;
                    win.CzySaObszary = true;
                    win.Owner = Application.Current.MainWindow;
                    win.ShowDialog();

                    // When the dialog returns no licence text, the save is skipped, but the
                    // database is still re-read below.
                    if (!string.IsNullOrEmpty(win.Licencja))
                    {
                        licencja.ZapiszLicencjeDB(sConStr, sNazwaProgramu, sWersja, win.CzyDemo, win.Licencja, win.DataWaznosci,
                            win.IleStanowisk, win.NrLicencji, win.DaneDystrybutora, 4);
                    }

                    // Valid means the read succeeds and the expiry date is today or later. For
                    // example, a licence ending today still counts as valid.
                    if (licencja.WczytajDaneLicencjiDB(sConStr, UseAccessChecker: true) && licencja.DataWaznosci >= DateTime.Today)
                    {
                        StatusLicencji = licencja.CzyDemo ? "Licencja Demo ważna do: " + licencja.DataWaznosci.ToShortDateString() : "Licencja ważna do: " + licencja.DataWaznosci.ToShortDateString();
                        CzyDemo = licencja.CzyDemo;
                        AktywnaLicencja = true;
                        LicencjaDoKiedy = licencja.DataWaznosci;
                        sLicencja = licencja._Licencja;
                        CzyJestLicencja = true;
                        PobranaLicencja = true;
                        lblStatus = string.Empty;
                        RadTabControlEnabled = NexoHelperClass.Core.NexoHelperClass.CzySferaUruchomiona();
                        UstawZakladki(licencja._Licencja);
                        radMenuDodajNowyEnabled = true;
                        WyswietlZakladki();
                    }
                    else
                    {
                        // DataWaznosci.ToString() includes the time part, unlike the short date
                        // form used in the valid message.
                        StatusLicencji = "Licencja wygasła! Ważna do dnia: " + licencja.DataWaznosci.ToString();
                        AktywnaLicencja = false;
                        LicencjaDoKiedy = licencja.DataWaznosci;
                        RadTabControlEnabled = false;
                    }

                    lblMenuStatus = StatusLicencji;

                    if (NexoHelperClass.Core.NexoHelperClass.CzySferaUruchomiona())
                    {
                        // Only when the engine runs, the status line is rebuilt from the
                        // connection's database and the second field of the decrypted user.
                        string[] stringTabUser = Szyfrowanie.Deszyfrujv2(sUser).Split('|');
                        // The user text is decrypted here before splitting, and its field 1 must
                        // exist. With fewer fields the index throws, and the outer catch shows the
                        // alert.
                        lblStatus = "Połączono do bazy: " + new SqlConnectionStringBuilder(sConStr).InitialCatalog + " | Zalogowano użytkownika: " + stringTabUser[1];
                    }
                }
                else
                {
                    RadWindow.Alert(new DialogParameters
                    {
                        Header = "Pobranie licencji()",
                        Content = "Proszę wybrać bazę danych: \nKonfiguracja => Połączenie"
                    });
                }
            }
            catch (Exception ex)
            {
                RadWindow.Alert(new DialogParameters
                {
                    Header = "Pobranie licencji()",
                    Content = $"Błąd:{ex.Message}\nŚlad:{ex.StackTrace}"
                });
            }
        }

        private void UstawZakladki(string licencja)
        {
            try
            {
                List<string> obszary;

                // wyciagnij z licencji liste obszarow
                obszary = DajObszary(licencja);
                if (obszary != null && obszary.Count > 0)
                {
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Returns the areas listed in the licence: it decrypts the licence, splits it on '|',
        /// takes the last field and splits that on ';'. Example: the decrypted text "a|b|X;Y" gives
        /// ["X", "Y"]. An empty licence or an empty last field gives an empty list, and any
        /// exception returns the empty list created at the start.
        /// </summary>
        private List<string> DajObszary(string licencja)
        {
            List<string> obszary = new List<string>();
            try
            {
                if (!string.IsNullOrEmpty(licencja))
                {
                    //wyciagnij z licencji obszary
                    string sZakres = Szyfrowanie.Deszyfrujv2(licencja);
                    string[] arr;
                    arr = sZakres.Split('|');
                    if (arr != null && arr.Length > 0)
                    {
                        //weź ostatni element
                        int n = arr.Length - 1;
                        string sObszary = arr[n];
                        if (!string.IsNullOrEmpty(sObszary))
                            obszary = sObszary.Split(';').ToList();
                    }
                }
            }
            catch
            {
            }
            return obszary;
        }

        /// <summary>
        /// Toggles the engine connection. With the label "Połącz" and a licence, it runs
        /// ZalogujDoSfery on a worker task and awaits it, so the UI stays responsive. On success it
        /// switches the label to "Rozłącz", unlocks the tabs and shows the database name. Any other
        /// label disconnects through Rozlacz. The handler catches its own exceptions, and the
        /// button is enabled again at the end either way.
        /// </summary>
        private async void RadMenuPolacz(object obj)
        {
            try
            {
                // zablokuj przycisk, zeby nie wywoływała się metoda kilkakrotnie
                PolaczIsEnabled = false;

                if (PrzyciskPolacz == "Połącz")
                {
                    if (CzyJestLicencja)
                    {
                        if (await Task.Run(()=>ZalogujDoSfery()))
                        {
                            status = false;
                            PrzyciskPolacz = "Rozłącz";
                            RadTabControlEnabled = true;

                            // The connection string is read by position, not by key. If the value
                            // after the first '=' is "true" in any case, segment 3 holds the
                            // database name and segments 1 and 2 the login and password; otherwise
                            // segment 2 holds it. Example: "k0=true;k1=u;k2=p;k3=Baza;k4=Srv"
                            // shows Baza, and "k0=false;k1=x;k2=Baza;k3=Srv" also shows Baza.
                            string[] words = sConStr.Split(';');

                            if (words[0].Split('=')[1].ToLower() == "true")
                            {
                                string[] loginSQL = words[1].Split('=');
                                string[] hasloSQL = words[2].Split('=');
                                string[] nazwaBazy = words[3].Split('=');
                                string[] nazwaSQL = words[4].Split('=');
                                lblStatus = "Połączono z podmiotem: " + nazwaBazy[1];
                            }
                            else
                            {
                                string[] nazwaBazy = words[2].Split('=');
                                string[] nazwaSQL = words[3].Split('=');
                                lblStatus = "Połączono z podmiotem: " + nazwaBazy[1];
                            }
                        }
                        else
                        {
                            MessageBox.Show("Nieprawidłowe lub brak połączenia z bazą SQL.\nKonfiguracja => Połączenie", "Ustaw połączenie SQL", MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                    }
                    else
                    {
                        lblStatus = "Brak licencji";
                    }

                }
                else
                {
                    Rozlacz();
                }

            }
            catch (Exception ex)
            {
                lblStatus = "Błąd krytyczny !";
                RadWindow.Alert(new DialogParameters {Content = "Błąd :" + ex.Message, Header = "Bląd logowania do serwera SQL" });
            }

            PolaczIsEnabled = true;
        }

        /// <summary>
        /// Ends the engine session and resets the UI to disconnected: the label goes back to
        /// "Połącz", the tabs are locked, and the status flag is cleared so that any running status
        /// animation stops.
        /// </summary>
        private void Rozlacz()
        {
            PrzyciskPolacz = "Połącz";
            NexoHelperClass.Core.NexoHelperClass.ZakonczSfere();
            RadTabControlEnabled = false;
            status = false;
            lblStatus = "Brak połączenia z bazą SQL !";
        }

        /// <summary>
        /// obj is the menu header, which ZaladujTheme sets to the theme name. The matching theme is
        /// stored through the styleManagerTheme setter and then applied from the settings.
        /// FirstOrDefault yields null for an unknown name, and that null goes into the setter. Any
        /// exception is swallowed.
        /// </summary>
        private void RadMenuTheme(object obj)
        {
            try
            {
                this.styleManagerTheme = PomocneRad.ThemeClass.ListaTheme.Where(x => x.Name == obj.ToString()).Select(x => x.Theme).FirstOrDefault();

                Telerik.Windows.Controls.StyleManager.ApplicationTheme = Properties.Settings.Default.Thema;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Starts a purchase transaction with the licensing web service and opens its page in the
        /// default browser, keyed by the returned transaction id. Nothing happens when the NIP is
        /// empty. Any error, including a failing service call, shows a generic registration alert
        /// without the exception text.
        /// </summary>
        private void RadMenuKupLicencje(object obj)
        {
            try
            {
                string url = "";
                // pobierz numer NIP
                string sNIP = Nexo.DajNIP(sConStr);

                if (!String.IsNullOrEmpty(sNIP))
                {
                    var gener = new DlaNexo_WPF.GenLicWS_v4.LicGen_v4();

                    string guid = Properties.Settings.Default.Guid;

                    string[] sArrNrLic = Szyfrowanie.Deszyfrujv2(sLicencja).Split('|');
                    // The customer name is the seventh '|' field of the decrypted licence, at
                    // index 6. With fewer fields an empty name is sent.
                    string nazwaKlienta = sArrNrLic != null && sArrNrLic.Length >= 7 ? sArrNrLic[6] : "";

                    var nr = "";

                    Guid idTran = gener.StartTransakcji(guid, sNIP, nr, nazwaKlienta);

                    bool rezultat = true;

                    if (rezultat == true)
                    {
                        url = "https://license.example/Template/Main/" + idTran.ToString();
                        System.Diagnostics.Process.Start(url);
                    }

                }
            }
            catch (Exception exc)
            {
                RadWindow.Alert(new DialogParameters
                {
                    Header = "Brak rejestracji",
                    Content = "\nWystąpił błąd rejestracji transakcji w systemie. \nSkontaktuj się z dostawcą oprogramowania"
                });
            }
        }


        /// <summary>
        /// Creates a profile through OknoProfilu, opened with profile id 0 and the current user as
        /// owner. On OK it appends a tab built like those in WyswietlZakladki but from the dialog's
        /// values, fills its grid at once and selects it. An exception while building the tab shows
        /// a message. Other exceptions leave through the outer catch and reach whatever invoked the
        /// command.
        /// </summary>
        private void RadMenuDodajNowy(object obj)
        {
            try
            {
                // Demo mode allows at most five tabs: with 4 tabs the dialog opens, with 5 nothing
                // happens and no message is shown. A full licence has no limit.
                if (!CzyDemo || radTabControl.Items.Count < 5)
                {
                    MyDelegate myDelegate = new MyDelegate(WyswietlZakladki);

                    string sszyfr = Szyfrowanie.Deszyfrujv2(sUser);
                    int index = sszyfr.IndexOf("|");
                    int idWlasciciela = Convert.ToInt32(sszyfr.Substring(0, index));

                    RadTabControlEnabled = NexoHelperClass.Core.NexoHelperClass.CzySferaUruchomiona();
                    OknoProfilu win = new OknoProfilu(sConStr, 0, idWlasciciela);
                    win.Owner = Application.Current.MainWindow;
                    win.ShowDialog();

                    if (win.DialogResult == true)
                    {
                        ctrlListaProduktowDoZD listaProduktowDoZD = new ctrlListaProduktowDoZD(sConStr, false);

                        //Tabele pomocnicze
                        Telerik.Windows.Controls.RadAutoCompleteBox radCDDLGrupa = listaProduktowDoZD.FindName("radCDDLGrupa") as RadAutoCompleteBox;
                        Telerik.Windows.Controls.RadAutoCompleteBox radCDDLCecha = listaProduktowDoZD.FindName("radCDDLCecha") as RadAutoCompleteBox;
                        Telerik.Windows.Controls.RadAutoCompleteBox radCDDLFlaga = listaProduktowDoZD.FindName("radCDDLFlaga") as RadAutoCompleteBox;
                        Telerik.Windows.Controls.RadAutoCompleteBox radCDDLProducent = listaProduktowDoZD.FindName("radCDDLProducent") as RadAutoCompleteBox;
                        Telerik.Windows.Controls.RadAutoCompleteBox radCDDLDostawca = listaProduktowDoZD.FindName("radCDDLDostawca") as RadAutoCompleteBox;
                        Telerik.Windows.Controls.RadAutoCompleteBox radCDDLMagazyny = listaProduktowDoZD.FindName("radCDDLMagazyny") as RadAutoCompleteBox;

                        listaProduktowDoZD.ZaladujUstawienia(ref radCDDLGrupa, ref radCDDLCecha, ref radCDDLFlaga, ref radCDDLProducent, ref radCDDLDostawca, ref radCDDLMagazyny,
                            win.FiltrGrupy,
                            win.FiltrCechy,
                            win.FiltrFlagi,
                            win.FiltrDostawcy,
                            win.FiltrProducenta,
                            win.FiltrMagazynu);


                        listaProduktowDoZD.ID = win.IdProfilu;
                        listaProduktowDoZD.IdUsera = idWlasciciela;
                        listaProduktowDoZD.Nazwa = win.Nazwa;
                        listaProduktowDoZD.CzyPubliczne = win.CzyPubliczne;
                        listaProduktowDoZD.Zapytania = win.Zapytania;
                        listaProduktowDoZD.CzyDemo = CzyDemo;
                        // The dialog's Zapytania JSON is deserialized here and again for the
                        // header, so the grid and the header hold separate lists, unlike in
                        // WyswietlZakladki.
                        listaProduktowDoZD.ZasilGrida(JsonConvert.DeserializeObject<List<__i_ZamDD_Zapytanie>>(win.Zapytania), win.IdProfilu);

                        try
                        {
                            RadTabItem radTabItem = new RadTabItem();

                            DataTemplate dataTemplate = new DataTemplate();
                            var stackPanel = new FrameworkElementFactory(typeof(StackPanel));
                            stackPanel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);

                            //Tutaj robi ctrl_RadTabItemHeaderTemplate
                            var txtBl = new FrameworkElementFactory(typeof(TextBlock));
                            txtBl.SetBinding(TextBlock.TextProperty, new Binding());
                            txtBl.SetValue(FrameworkElement.MarginProperty, new Thickness(5, 5, 0, 0));
                            stackPanel.AppendChild(txtBl);

                            var headerControl = new FrameworkElementFactory(typeof(ctrl_RadTabItemHeaderTemplate));
                            headerControl.SetValue(ctrl_RadTabItemHeaderTemplate.idProfilu, win.IdProfilu);
                            headerControl.SetValue(ctrl_RadTabItemHeaderTemplate.czyPubliczne, win.CzyPubliczne);
                            headerControl.SetValue(ctrl_RadTabItemHeaderTemplate.nazwa, win.Nazwa);
                            // Both ids are the current user here, because that user owns the new
                            // profile.
                            headerControl.SetValue(ctrl_RadTabItemHeaderTemplate.idWlasciciela, idWlasciciela);
                            headerControl.SetValue(ctrl_RadTabItemHeaderTemplate.idUsera, idWlasciciela);
                            headerControl.SetValue(ctrl_RadTabItemHeaderTemplate.myDelegate, myDelegate);
                            headerControl.SetValue(ctrl_RadTabItemHeaderTemplate.sConnStr, sConStr);
                            headerControl.SetValue(ctrl_RadTabItemHeaderTemplate.czyDemo, CzyDemo);
                            headerControl.SetValue(ctrl_RadTabItemHeaderTemplate.zapytania, JsonConvert.DeserializeObject<List<__i_ZamDD_Zapytanie>>(win.Zapytania));

                            stackPanel.AppendChild(headerControl);


                            dataTemplate.VisualTree = stackPanel;


                            radTabItem.HeaderTemplate = dataTemplate;



                            radTabItem.Header = win.Nazwa;
                            radTabItem.Content = listaProduktowDoZD;

                            // The new tab is not added to ProfileZD. That list changes only when
                            // WyswietlZakladki rebuilds it.
                            radTabControl.Items.Add(radTabItem);

                            radTabControl.SelectedIndex = radTabControl.Items.Count - 1;
                        }
                        catch (Exception exception)
                        {
                            MessageBox.Show(exception.Message);
                        }
                    }

                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Shows the About window only when a licence can be read from the database. With no
        /// licence, or on any error, nothing is shown. The licence type is shown as Demo or Pełna,
        /// depending on CzyDemo.
        /// </summary>
        private void RadMenuAbout(object obj)
        {
            try
            {
                string sNIP = Nexo.DajNIP(sConStr);
                string sNazwaProgramu = Properties.Settings.Default.Nazwa;
                string sWersja = Properties.Settings.Default.Wersja;
                string sNazwaPodmiotu = Nexo.DajNazwe(sConStr);
                Licencja licencja = new Licencja(sNIP, sNazwaProgramu, sWersja);
                if (licencja.WczytajDaneLicencjiDB(sConStr, UseAccessChecker: true))
                {

                    string sDemo = "Demo";
                    if (!licencja.CzyDemo)
                        sDemo = "Pełna";

                    var win = new DlaNexo_WPF.Views.About(sNazwaPodmiotu, sNazwaProgramu + " " + sWersja, licencja.Dystrybutor,
                        licencja.NrLicencji, licencja.IleStanowisk.ToString(),
                        licencja.DajDateLicencji, sDemo);
                    win.Owner = Application.Current.MainWindow;
                    win.ShowDialog();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds one menu item per theme, named btnTheme_0, btnTheme_1 and so on, with its header
        /// as the command parameter so that RadMenuTheme receives the theme name. It reads
        /// radMenuTheme as each item is built, which is why the constructor creates the commands
        /// first. Errors are swallowed and leave ListaTheme unchanged.
        /// </summary>
        private void ZaladujTheme()
		{
			try
			{
				List<RadMenuItem> RadMenuItems = new List<RadMenuItem>();

				for (int i = 0; i < PomocneRad.ThemeClass.ListaTheme.Count; i++)
				{
					ThemeClass tmm = ThemeClass.ListaTheme[i];

					RadMenuItem liItm = new RadMenuItem();
					liItm.Name = "btnTheme_" + i.ToString();
					liItm.Header = tmm.Name;
					liItm.Command = radMenuTheme;
					liItm.CommandParameter = liItm.Header;

                    RadMenuItems.Add(liItm);
				}

				ListaTheme = RadMenuItems;

			}
			catch
			{
			}


		}

        /// <summary>
        /// Reads the licence for the company's NIP, program name and version from the database and
        /// applies it. A valid licence sets the status text, demo flag and expiry date, enables the
        /// tabs only while the engine runs, rebuilds them with WyswietlZakladki and enables the
        /// add-profile menu. An expired or unreadable licence locks both. Exceptions are swallowed
        /// and leave lblMenuStatus unchanged.
        /// </summary>
        public void SprawdzLicencje()
		{

			try
			{
				string sNIP = Pomocne.Nexo.DajNIP(sConStr);
				string sNazwaProgramu = Properties.Settings.Default.Nazwa;
				string sWersja = Properties.Settings.Default.Wersja;

				DlaNexo_WPF.Licencja licencja = new DlaNexo_WPF.Licencja(sNIP, sNazwaProgramu, sWersja);
				// Same validity rule as in RadMenuPobierzLicencje: the read must succeed and the
				// expiry date must not be before today.
				if (licencja.WczytajDaneLicencjiDB(sConStr, UseAccessChecker: true) && licencja.DataWaznosci >= System.DateTime.Today)
				{
					StatusLicencji = licencja.CzyDemo ? "Licencja Demo ważna do: " + licencja.DataWaznosci.ToShortDateString() : "Licencja ważna do: " + licencja.DataWaznosci.ToShortDateString();
					CzyDemo = licencja.CzyDemo;

					CzyJestLicencja = true;
					LicencjaDoKiedy = licencja.DataWaznosci;
					sLicencja = licencja._Licencja;
					
					// Save writes all in-memory settings, including a pending WybranaZakladka.
					Properties.Settings.Default.Save();
                    RadTabControlEnabled = NexoHelperClass.Core.NexoHelperClass.CzySferaUruchomiona();
                    radMenuDodajNowyEnabled = NexoHelperClass.Core.NexoHelperClass.CzySferaUruchomiona();
					CzyJestLicencja = true;
					PobranaLicencja = true;

                    UstawZakladki(licencja._Licencja);

					WyswietlZakladki();

					radMenuDodajNowyEnabled = true;
                }
                else
				{
					StatusLicencji = "Licencja wygasła! Ważna do dnia: " + licencja.DataWaznosci.ToString();
					AktywnaLicencja = false;

					LicencjaDoKiedy = licencja.DataWaznosci;
					// bloczkowanie zakladek
					RadTabControlEnabled = false;

                    radMenuDodajNowyEnabled = false;
                }
                // The constructor showed the status before the licence was read.
                lblMenuStatus = StatusLicencji;
			}
			catch
			{
			}
		}

        /// <summary>
        /// Starts the engine against the database in the connection string and logs the operator
        /// in, while UstawStatusPlywajacy animates progress on another task. Returns true when the
        /// engine was already running, without a new login, or when both the start and the login
        /// succeed. Returns false, with a status message, when the connection or user is empty,
        /// when the engine did not start, or when anything throws. It runs on a worker task, so
        /// lblStatus is written from there.
        /// </summary>
        private bool ZalogujDoSfery()
        {
            try
            {
                status = true;
                // logowanie do sfery  : ) 
                if (sConStr.Length > 0 && sUser.Length > 0)
                {
                    if (!NexoHelperClass.Core.NexoHelperClass.CzySferaUruchomiona())
                    {
                        // Fire and forget: the loop runs only while status stays true, so setting
                        // status false below stops it.
                        Task.Run(() => this.UstawStatusPlywajacy(komunikat: "Łączenie z bazą danych "));
                        string[] words = sConStr.Split(';');


                        // Same positional reading as in RadMenuPolacz. "true" passes the login and
                        // password from segments 1 and 2 with the third argument false; otherwise
                        // it passes empty credentials with true.
                        if (words[0].Split('=')[1].ToLower() == "true")
                        {
                            string[] loginSQL = words[1].Split('=');
                            string[] hasloSQL = words[2].Split('=');
                            string[] nazwaBazy = words[3].Split('=');
                            string[] nazwaSQL = words[4].Split('=');

                            NexoHelperClass.Core.NexoHelperClass.UruchomSfere(nazwaSQL[1], nazwaBazy[1], false, loginSQL[1], hasloSQL[1]);
                        }
                        else
                        {
                            string[] nazwaBazy = words[2].Split('=');
                            string[] nazwaSQL = words[3].Split('=');

                            NexoHelperClass.Core.NexoHelperClass.UruchomSfere(nazwaSQL[1], nazwaBazy[1], true, "", "");
                        }

                        status = false;

                        // Fields 0 and 2 of the user text are used below. Field 0 must parse as an
                        // int, and fewer than three fields throw and end in the catch.
                        string[] stringTabUser = sUser.Split('|');
                        
                        if (NexoHelperClass.Core.NexoHelperClass.CzySferaUruchomiona())
                        {
                            Thread.Sleep(1000);
                            status = true;
                            Task.Run(() => this.UstawStatusPlywajacy(komunikat: "Połączono z bazą danych/ Łączenie ze Sferą "));
                            var login = Nexo.DajLoginDla(Convert.ToInt32(stringTabUser[0]), sConStr);
                            NexoHelperClass.Core.NexoHelperClass.ZalogujOperatoraSfery(login, stringTabUser[2]);
                            status = false;
                            // Each one-second pause outlasts one 300 ms animation step. After
                            // status turns false, the loop has written its last text before
                            // lblStatus gets the final message.
                            Thread.Sleep(1000);
                            lblStatus = "Połączono ze Sferą !";
                            return true;
                        }
                    }
                    else
                    {
                        return true;
                    }
                }

                // Reached when the connection or user is empty, or when the engine is still not
                // running after UruchomSfere.
                lblStatus = "Brak połączenia ze Sferą";
            }
            catch (Exception e)
            {
                status = false;
                lblStatus = "Sprawdź parametry połączenia z Subiekt nexo";
            }

            return false;
        }

        /// <summary>
        /// Cycles the status line through one to four dots, each shown for czas milliseconds; with
        /// the default 300, a full cycle takes 1.2 s. status is checked after every pause, so the
        /// loop stops at most one step after it turns false. It does not run at all if status is
        /// already false.
        /// </summary>
        private void UstawStatusPlywajacy(string komunikat, int czas = 300)
        {
            while (status)
            {
                lblStatus = $"{komunikat} .";
                System.Threading.Thread.Sleep(czas);
                if (!status)
                    break;
                lblStatus = $"{komunikat} . .";
                System.Threading.Thread.Sleep(czas);
                if (!status)
                    break;
                lblStatus = $"{komunikat} . . .";
                System.Threading.Thread.Sleep(czas);
                if (!status)
                    break;
                lblStatus = $"{komunikat} . . . .";
                System.Threading.Thread.Sleep(czas);
                if (!status)
                    break;
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName supplies the calling property's name, so the setters call this without
        /// arguments.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Refills a product list's grid from a stored profile's queries and id, such as an entry
        /// of ProfileZD.
        /// </summary>
        internal void Wyswietl(ctrlListaProduktowDoZD ctrlListaProduktowDoZD, Profil item)
        {
            ctrlListaProduktowDoZD.ZasilGrida(item.Zapytania,item.IdProfilu);
        }
    }
}
