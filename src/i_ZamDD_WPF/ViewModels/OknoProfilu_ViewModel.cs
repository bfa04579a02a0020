/*
 * Backs a profile window that edits a grid of column definitions held as __i_ZamDD_Zapytanie rows
 * in RadGVKolumny. Setting WybranyWiersz copies the row's fields into bindable editor properties
 * and locks the editor, EditCommand then unlocks it for rows whose Typ is not "Stała", and
 * radBtnZapisz_Click either writes the editor values back into that row or appends a new row. The
 * criteria text stored with a column comes from three externally assigned delegates. FormatList
 * and WyrownanieList must be filled before a row is selected, because selection looks up indexes
 * in them. ZaladujUstawienia maps comma-separated ID strings to selections in six autocomplete
 * boxes, and RadGVKolumnyToJson serializes the whole grid.
 */
using DlaNexo_WPF.ViewModels.Commands;
using Pomocne;
using i_ZamDD_WPF.Wspolne;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using Telerik.Windows.Controls;

namespace i_ZamDD_WPF.ViewModels
{
    /// <summary>
    /// Exposes editor state as bindable properties; most setters raise PropertyChanged so controls
    /// bound to them refresh immediately.
    /// </summary>
    public class OknoProfilu_ViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Column rows shown in the grid; edits, additions, deletions and the JSON export all
        /// operate on this one collection.
        /// </summary>
        private ObservableCollection<__i_ZamDD_Zapytanie> _RadGVKolumny;
        /// <summary>
        /// Starts true; EditCommand_Click sets it false, and nothing in this class sets it back to
        /// true.
        /// </summary>
        private bool isColumnsGridEnabled = true;

        public bool IsColumnsGridEnabled
        {
            get { return isColumnsGridEnabled; }
            set { isColumnsGridEnabled = value; OnPropertyChanged(nameof(IsColumnsGridEnabled)); }
        }
        /// <summary>
        /// Not set by the constructor; the new-column branch of radBtnZapisz_Click stamps it into
        /// _id_profilu on every row it adds.
        /// </summary>
        public int IdProfilu { get; set; }

        /// <summary>
        /// Each of the three delegate types returns the criteria JSON for one column kind, produced
        /// by whatever object assigns the matching property.
        /// </summary>
        public delegate string ToJsonMiaraWylAction();

        public delegate string ToJsonMiaraMagazynAction();

        public delegate string ToJsonMiaraDokumentyAction();

        public ToJsonMiaraWylAction ToJsonMiaraWylDelegate { get; set; }

        /// <summary>
        /// Returns the empty string when no delegate has been assigned, so a column saved without a
        /// provider gets empty criteria instead of failing.
        /// </summary>
        public string CallToJsonMiaraWyl()
        {
            if (ToJsonMiaraWylDelegate != null)
                return ToJsonMiaraWylDelegate();
            return string.Empty;
        }

        public ToJsonMiaraMagazynAction ToJsonMiaraMagDelegate { get; set; }

        /// <summary>
        /// Same fallback as CallToJsonMiaraWyl: the empty string when no delegate is set.
        /// </summary>
        public string CallToJsonMiaraMag()
        {
            if (ToJsonMiaraMagDelegate != null)
                return ToJsonMiaraMagDelegate();
            return string.Empty;
        }

        public ToJsonMiaraDokumentyAction ToJsonMiaraDokDelegate { get; set; }

        /// <summary>
        /// Same fallback: the empty string when no delegate is set.
        /// </summary>
        public string CallToJsonMiaraDok()
        {
            if (ToJsonMiaraDokDelegate != null)
                return ToJsonMiaraDokDelegate();
            return string.Empty;
        }


        #region ComboBox_Params Filtry
        /// <summary>
        /// Source lists for the six filters; ZaladujUstawienia finds items in them by ID, so each
        /// ID it is given must appear in the matching list exactly once.
        /// </summary>
        List<MyComboBoxList> listaGrup;
        List<MyComboBoxList> listaCech;
        List<MyComboBoxList> listaDostawcow;
        List<MyComboBoxList> listaProducentow;
        List<MyComboBoxList> listaFlag;
        List<MyComboBoxList> listaMagazynow;

        
        /// <summary>
        /// Current selections for the six filters; their properties are plain get/set and raise no
        /// change notification.
        /// </summary>
        MyComboBoxList wybranaGrupa;
        MyComboBoxList wybranaCecha;
        MyComboBoxList wybranaFlaga;
        MyComboBoxList wybranyMagazyn;
        MyComboBoxList wybranyProducent;
        MyComboBoxList wybranyDostawca;
        #endregion
        private int _EdytujDisplayIndex;
        private int _UsunDisplayIndex;
        private bool _typEnabled;
        private bool _anulujIsEnabled;
        private bool _zapiszIsEnabled;
        private bool _zapiszProfilisEnabled;
        private bool _tbNazwaWyswietlanaEnabled;
        private bool _tbNazwaEnabled;
        private bool _radGVKolumnyIsEnabled;
        private bool _dodajKolumneIsEnabled;
        private bool _kontener2IsEnabled;
        private bool _kontenerIsEnabled;
        private bool _wyswietlanaIsChecked;
        private bool _przywrocIsEnabled;
        private int _formatowanieSelectedIndex;
        private int _kolejnoscValue;
        private __i_ZamDD_Zapytanie _wybranyWiersz;
        private List<MyComboBoxList> _formatList;
        private List<MyComboBoxList> _wyrownanieList;
        private List<MyComboBoxList> _typList;
        private int _wyrownanieSelectedIndex;
        private int _typSelectedIndex;
        private string _tbNazwaWyswietlanaText;
        private string _tbNazwaText;

        /// <summary>
        /// Wires the three commands. Only Delete gets a can-execute check, so Edit and Save are
        /// always available. Both name boxes start disabled until EditCommand_Click opens a row.
        /// </summary>
        public OknoProfilu_ViewModel(int id_profilu)
        {
            radBtnZapiszCommand = new RelayCommand(radBtnZapisz_Click);

            DeleteCommand = new RelayCommand(DeleteCommand_Click, CanDeleteButtonBeClicked);

            EditCommand = new RelayCommand(EditCommand_Click);

            #region Buttons Disabled
            TbNazwaEnabled = false;
            TbNazwaWyswietlanaEnabled = false;
            #endregion

        }

        public ObservableCollection<i_ZamDD_WPF.Wspolne.__i_ZamDD_Zapytanie> RadGVKolumny
        {
            get { return _RadGVKolumny; }
            set { _RadGVKolumny = value; OnPropertyChanged(nameof(RadGVKolumny)); }
        }

        #region ComboBox_Properties
        /// <summary>
        /// These setters raise no PropertyChanged, so a list replaced after the view has bound to
        /// it is not pushed to the controls.
        /// </summary>
        public List<MyComboBoxList> ListaGrup { get => listaGrup; set => listaGrup = value; }
        public List<MyComboBoxList> ListaCech { get => listaCech; set => listaCech = value; }
        public List<MyComboBoxList> ListaDostawcow { get => listaDostawcow; set => listaDostawcow = value; }
        public List<MyComboBoxList> ListaProducentow { get => listaProducentow; set => listaProducentow = value; }
        public List<MyComboBoxList> ListaFlag { get => listaFlag; set => listaFlag = value; }
        public List<MyComboBoxList> ListaMagazynow { get => listaMagazynow; set => listaMagazynow = value; }

        
        public MyComboBoxList WybranaGrupa { get => wybranaGrupa; set => wybranaGrupa = value; }
        public MyComboBoxList WybranaCecha { get => wybranaCecha; set => wybranaCecha = value; }
        public MyComboBoxList WybranaFlaga { get => wybranaFlaga; set => wybranaFlaga = value; }
        public MyComboBoxList WybranyMagazyn { get => wybranyMagazyn; set => wybranyMagazyn = value; }
        public MyComboBoxList WybranyProducent { get => wybranyProducent; set => wybranyProducent = value; }
        public MyComboBoxList WybranyDostawca { get => wybranyDostawca; set => wybranyDostawca = value; }
        #endregion



        public int EdytujDisplayIndex
        {
            get { return _EdytujDisplayIndex; }

            set
            {
                _EdytujDisplayIndex = value;
                OnPropertyChanged(nameof(EdytujDisplayIndex));
            }
        }

        public int UsunDisplayIndex
        {
            get { return _UsunDisplayIndex; }
            set { _UsunDisplayIndex = value; OnPropertyChanged(nameof(UsunDisplayIndex)); }
        }

        /// <summary>
        /// Gate for the row update in radBtnZapisz_Click; while false, a save click only resets the
        /// button flags. EditCommand_Click sets it to true.
        /// </summary>
        public bool CzyMoznaZapisac = false;
        public bool TypEnabled
        {
            get => _typEnabled;
            set
            {
                _typEnabled = value;
                OnPropertyChanged(nameof(TypEnabled));
            }
        }
        public bool AnulujIsEnabled
        {
            get { return _anulujIsEnabled; }
            set
            {
                _anulujIsEnabled = value;
                OnPropertyChanged(nameof(AnulujIsEnabled));
            }
        }

        public bool ZapiszIsEnabled
        {
            get { return _zapiszIsEnabled; }
            set
            {
                _zapiszIsEnabled = value;
                OnPropertyChanged(nameof(ZapiszIsEnabled));
            }
        }

        public bool ZapiszProfilisEnabled
        {
            get { return _zapiszProfilisEnabled; }
            set
            {
                _zapiszProfilisEnabled = value;
                OnPropertyChanged(nameof(ZapiszProfilisEnabled));
            }
        }
        public bool TbNazwaWyswietlanaEnabled
        {
            get { return _tbNazwaWyswietlanaEnabled; }
            set { _tbNazwaWyswietlanaEnabled = value; OnPropertyChanged(nameof(TbNazwaWyswietlanaEnabled)); }
        }
        public bool TbNazwaEnabled
        {
            get { return _tbNazwaEnabled; }
            set { _tbNazwaEnabled = value; OnPropertyChanged(nameof(TbNazwaEnabled)); }
        }
        public bool RadGVKolumnyIsEnabled
        {
            get { return _radGVKolumnyIsEnabled; }
            set { _radGVKolumnyIsEnabled = value; OnPropertyChanged(nameof(RadGVKolumnyIsEnabled)); }
        }

        public bool DodajKolumneIsEnabled
        {
            get { return _dodajKolumneIsEnabled; }
            set { _dodajKolumneIsEnabled = value; OnPropertyChanged(nameof(DodajKolumneIsEnabled)); }
        }

        public bool Kontener2IsEnabled
        {
            get { return _kontener2IsEnabled; }
            set { _kontener2IsEnabled = value; OnPropertyChanged(nameof(Kontener2IsEnabled)); }
        }

        public bool KontenerIsEnabled
        {
            get { return _kontenerIsEnabled; }
            set { _kontenerIsEnabled = value; OnPropertyChanged(nameof(KontenerIsEnabled)); }
        }
        public bool WyswietlanaIsChecked
        {
            get { return _wyswietlanaIsChecked; }
            set { _wyswietlanaIsChecked = value; OnPropertyChanged(nameof(WyswietlanaIsChecked)); }
        }

        public bool PrzywrocIsEnabled
        {
            get { return _przywrocIsEnabled; }
            set { _przywrocIsEnabled = value; OnPropertyChanged(nameof(PrzywrocIsEnabled)); }
        }

        public int FormatowanieSelectedIndex
        {
            get { return (_formatowanieSelectedIndex); }

            set { _formatowanieSelectedIndex = value; OnPropertyChanged(nameof(FormatowanieSelectedIndex)); }
        }

        /// <summary>
        /// Each filter string is a comma-separated list of IDs. Characters are collected until a
        /// comma, and then the item with that ID is assigned to the box's SelectedItem. An ID is
        /// applied only when a comma follows it, so "3,7," applies 3 then 7, while "3,7" applies
        /// only 3. Single() throws when no item or more than one item has the ID; the catch then
        /// shows the message, and the filters after it are skipped.
        /// </summary>
        internal void ZaladujUstawienia(ref RadAutoCompleteBox radFiltrGrupy, ref RadAutoCompleteBox radFiltrCechy, ref RadAutoCompleteBox radFiltrFlagi, ref RadAutoCompleteBox radFiltrProducenta, ref RadAutoCompleteBox radFiltrDostawcy, ref RadAutoCompleteBox radFiltrMagazynu, string filtrGrupy, string filtrCechy, string filtrFlagi, string filtrDostawcy, string filtrProducenci, string filtrMagazyny)
        {
            try
            {
                // Shared accumulator for the digits of the current ID; it is cleared after each
                // comma.
                string indeks = "";
                if (!string.IsNullOrEmpty(filtrGrupy))
                {
                    for (int j = 0; j < filtrGrupy.Length; j++)
                    {
                        if (filtrGrupy[j] != ',')
                            indeks += filtrGrupy[j];
                        else
                        {
                            // Each match overwrites SelectedItem, so with several IDs the box ends
                            // on the last one applied.
                            radFiltrGrupy.SelectedItem = listaGrup.Where(x => x.ID == Convert.ToInt32(indeks)).Single();
                            indeks = string.Empty;
                        }
                    }
                }

                if (!string.IsNullOrEmpty(filtrCechy))
                {
                    for (int j = 0; j < filtrCechy.Length; j++)
                    {
                        if (filtrCechy[j] != ',')
                            indeks += filtrCechy[j];
                        else
                        {
                            radFiltrCechy.SelectedItem = listaCech.Where(x => x.ID == Convert.ToInt32(indeks)).Single();
                            indeks = string.Empty;
                        }
                    }
                }

                if (!string.IsNullOrEmpty(filtrFlagi))
                {
                    for (int j = 0; j < filtrFlagi.Length; j++)
                    {
                        if (filtrFlagi[j] != ',')
                            indeks += filtrFlagi[j];
                        else
                        {
                            radFiltrFlagi.SelectedItem = listaFlag.Where(x => x.ID == Convert.ToInt32(indeks)).Single();
                            indeks = string.Empty;
                        }
                    }
                }
                if (!string.IsNullOrEmpty(filtrProducenci))
                {
                    for (int j = 0; j < filtrProducenci.Length; j++)
                    {
                        if (filtrProducenci[j] != ',')
                            indeks += filtrProducenci[j];
                        else
                        {
                            radFiltrProducenta.SelectedItem = listaProducentow.Where(x => x.ID == Convert.ToInt32(indeks)).Single();
                            indeks = string.Empty;
                        }
                    }
                }
                if (!string.IsNullOrEmpty(filtrDostawcy))
                {
                    for (int j = 0; j < filtrDostawcy.Length; j++)
                    {
                        if (filtrDostawcy[j] != ',')
                            indeks += filtrDostawcy[j];
                        else
                        {
                            radFiltrDostawcy.SelectedItem = listaDostawcow.Where(x => x.ID == Convert.ToInt32(indeks)).Single();
                            indeks = string.Empty;
                        }
                    }
                }
                if (!string.IsNullOrEmpty(filtrMagazyny))
                {
                    for (int j = 0; j < filtrMagazyny.Length; j++)
                    {
                        if (filtrMagazyny[j] != ',')
                            indeks += filtrMagazyny[j];
                        else
                        {
                            radFiltrMagazynu.SelectedItem = listaMagazynow.Where(x => x.ID == Convert.ToInt32(indeks)).Single();
                            indeks = string.Empty;
                        }
                    }
                }
            }
            catch (Exception err)
            {
                // Any parse or lookup failure in any of the six filters ends up here, and the
                // selections already made are kept.
                MessageBox.Show(err.Message, "zaladuj ustawienia");
            }
        }

        public int KolejnoscValue
        {
            get { return _kolejnoscValue; }
            set
            {
                _kolejnoscValue = value;
                OnPropertyChanged(nameof(KolejnoscValue));
            }
        }

        /// <summary>
        /// Setting a non-null row loads it into the editor through RadGridViewSelecitonChanged.
        /// Null leaves the current row in place but still raises PropertyChanged.
        /// </summary>
        public __i_ZamDD_Zapytanie WybranyWiersz
        {
            get => _wybranyWiersz;
            set
            {
                if (value != null)
                {
                    _wybranyWiersz = value;
                    RadGridViewSelecitonChanged(WybranyWiersz._Id_zapytania);
                }

                OnPropertyChanged(nameof(WybranyWiersz));
            }
        }
        public List<MyComboBoxList> FormatList
        {
            get => _formatList; set
            {
                _formatList = value;
                OnPropertyChanged(nameof(FormatList));
            }
        }

        public List<MyComboBoxList> WyrownanieList
        {
            get => _wyrownanieList; set
            {
                _wyrownanieList = value;
                OnPropertyChanged(nameof(WyrownanieList));
            }
        }

        public List<MyComboBoxList> TypList
        {
            get => _typList; set
            {
                _typList = value;
                OnPropertyChanged(nameof(TypList));
            }
        }
        public int WyrownanieSelectedIndex
        {
            get { return (_wyrownanieSelectedIndex); }

            set { _wyrownanieSelectedIndex = value; OnPropertyChanged(nameof(WyrownanieSelectedIndex)); }
        }

        public int TypSelectedIndex
        {
            get { return (_typSelectedIndex); }
            set { _typSelectedIndex = value; OnPropertyChanged(nameof(TypSelectedIndex)); }
        }


        /// <summary>
        /// Chooses the branch of radBtnZapisz_Click: true appends a new row, false updates
        /// WybranyWiersz.
        /// </summary>
        public bool CzyDodawanieKolumny = false;
        public bool CzyEdycja = false;
        public string TbNazwaWyswietlanaText
        {
            get { return _tbNazwaWyswietlanaText; }
            set
            {
                _tbNazwaWyswietlanaText = value;
                OnPropertyChanged(nameof(TbNazwaWyswietlanaText));
            }
        }
        public string TbNazwaText
        {
            get { return _tbNazwaText; }
            set
            {
                _tbNazwaText = value;
                OnPropertyChanged(nameof(TbNazwaText));

            }
        }
        public ICommand radBtnZapiszCommand { get; set; }

        public ICommand EditCommand { get; set; }

        /// <summary>
        /// The command parameter is the row's _Id_zapytania; Convert.ToInt32 turns it into the key
        /// that is matched against the grid.
        /// </summary>
        private void EditCommand_Click(object IdZapytania)
        {
            CzyMoznaZapisac = true;

            // Locks the column grid while a row is being edited.
            IsColumnsGridEnabled = false;

            // Assigning WybranyWiersz runs RadGridViewSelecitonChanged, which disables both
            // containers and the Save and Cancel buttons. The enabling below must therefore come
            // after this assignment, or the editor would open locked. The add flag is cleared first,
            // because the editor built there reads it.
            CzyDodawanieKolumny = false;
            WybranyWiersz = RadGVKolumny.FirstOrDefault(c => c._Id_zapytania == Convert.ToInt32(IdZapytania));
            RadGVKolumnyIsEnabled = false;

            // A "Stała" row is selected and the grid is disabled, but the editor stays locked. The
            // later save path then still runs because CzyMoznaZapisac is true.
            if (WybranyWiersz.Typ != "Stała")
            {
                CzyEdycja = true;
                Kontener2IsEnabled = true;
                KontenerIsEnabled = true;

                RadGVKolumnyIsEnabled = false;

                TypEnabled = false;

                // Rows with Typ "S" and the rows named "Check" and "IleDoZam" keep their internal
                // name read-only. These are the same rows that DeleteCommand protects.
                if (WybranyWiersz.Typ == "S" || WybranyWiersz._Nazwa == "Check" || WybranyWiersz._Nazwa == "IleDoZam")
                {
                    TbNazwaEnabled = false;
                }
                else
                {
                    TbNazwaEnabled = true;
                }

                TbNazwaWyswietlanaEnabled = true;

                AnulujIsEnabled = true;
                ZapiszIsEnabled = true;


                // Raises PropertyChanged with the method's name, which matches no property of this
                // class; only listeners that react to any name see it.
                OnPropertyChanged("EditCommand_Click");
            }
        }


        public ICommand DeleteCommand { get; set; }

        /// <summary>
        /// Parameter is the row's _Id_zapytania. Rows with Typ "S" and the rows named "Check" and
        /// "IleDoZam" are never removed. Any exception, including a missing row, is swallowed.
        /// </summary>
        private void DeleteCommand_Click(object IdZapytania)
        {
            try
            {
                // Profile save is enabled before the protection check, so it is enabled even when
                // nothing is removed.
                ZapiszProfilisEnabled = true;
                __i_ZamDD_Zapytanie selecteditem = RadGVKolumny.Where(x => x._Id_zapytania == Convert.ToInt32(IdZapytania)).FirstOrDefault();
                if (selecteditem.Typ != "S" && selecteditem._Nazwa != "Check" && selecteditem._Nazwa != "IleDoZam")
                {
                    RadGVKolumny.Remove(RadGVKolumny.FirstOrDefault(c => c._Id_zapytania == Convert.ToInt32(IdZapytania)));
                    OnPropertyChanged("DeleteCommand_Click");
                }
            }
            catch
            {

            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name, but every call here passes nameof
        /// explicitly.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion // INotifyPropertyChanged Members

        /// <summary>
        /// Mirrors the protection rule in DeleteCommand_Click so that the Delete button is disabled
        /// for rows it would refuse to remove. A null parameter, such as before any binding,
        /// returns false.
        /// </summary>
        private bool CanDeleteButtonBeClicked(object IdZapytania)
        {

            if (IdZapytania != null)
            {
                __i_ZamDD_Zapytanie selecteditem = RadGVKolumny.Where(x => x._Id_zapytania == Convert.ToInt32(IdZapytania)).FirstOrDefault();

                bool val = (selecteditem.Typ != "S" && selecteditem._Nazwa != "Check" && selecteditem._Nazwa != "IleDoZam");

                return val;
            }

            return false;
        }

        /// <summary>
        /// Returns null when no row has the given ID.
        /// </summary>
        internal __i_ZamDD_Zapytanie DajWiersz(int IdZapytania)
        {
            return RadGVKolumny.FirstOrDefault(w => w._Id_zapytania == IdZapytania);
        }


        /// <summary>
        /// Copies the row with the given ID into the editor fields and then locks the editor.
        /// TypList is rebuilt and reset to -1 before the new index is set, so the Typ selection
        /// always changes.
        /// </summary>
        internal void RadGridViewSelecitonChanged(int IdZapytania)
        {
            try
            {
                TypList = new List<MyComboBoxList>();
                TypList.AddRange(i_ZamDD_WPF.Wspolne.Typ.Typs.ToList().Select(z => new MyComboBoxList() { ID = z.Val, Name = z.Display }));
                TypSelectedIndex = -1;

                // _Typ is used directly as a position in TypList, which assumes the Typ values run
                // 0, 1, 2… in list order. For example, _Typ 2 selects the third entry.
                TypSelectedIndex = RadGVKolumny.FirstOrDefault(c => c._Id_zapytania == IdZapytania)._Typ;

                TbNazwaText = RadGVKolumny.FirstOrDefault(c => c._Id_zapytania == IdZapytania)._Nazwa;
                TbNazwaWyswietlanaText = RadGVKolumny.FirstOrDefault(c => c._Id_zapytania == IdZapytania)._NazwaWyswietlana;
                // Finds the entry whose Name equals the row's _Formatowanie. If none matches,
                // FirstOrDefault yields null, IndexOf(null) gives -1 and the selection is cleared.
                // A null FormatList throws, and the catch reports it.
                FormatowanieSelectedIndex =
                FormatList.
                    IndexOf(FormatList.Where(f => f.Name == RadGVKolumny.FirstOrDefault(c => c._Id_zapytania == IdZapytania)._Formatowanie).FirstOrDefault());

                WyrownanieSelectedIndex =
                WyrownanieList.
                            IndexOf(WyrownanieList.Where(f => f.Name == RadGVKolumny.FirstOrDefault(c => c._Id_zapytania == IdZapytania)._Wyrownanie).FirstOrDefault());

                // Convert.ToBoolean below and Convert.ToInt32 here turn a null field into false
                // and 0.
                KolejnoscValue = Convert.ToInt32(RadGVKolumny.FirstOrDefault(c => c._Id_zapytania == IdZapytania)._Kolejnosc);
                WyswietlanaIsChecked = Convert.ToBoolean(RadGVKolumny.FirstOrDefault(c => c._Id_zapytania == IdZapytania)._Aktywne);

                Kontener2IsEnabled = false;
                KontenerIsEnabled = false;
                ZapiszIsEnabled = false;
                AnulujIsEnabled = false;
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "RadGridViewSelecitonChanged");
            }
        }

        /// <summary>
        /// Rebuilds the three option lists with their first entries selected. The Typ entries carry
        /// ID, while the Format and Wyrownanie entries carry Val. Both the format list and the
        /// alignment list end with Format.Empty, so that entry's index equals the list's count
        /// minus one.
        /// </summary>
        private void OdswierzKolumny()
        {
            TypList = new List<MyComboBoxList>();
            FormatList = new List<MyComboBoxList>();
            WyrownanieList = new List<MyComboBoxList>();

            TypList.AddRange(i_ZamDD_WPF.Wspolne.Typ.Typs.ToList().Select(z => new MyComboBoxList() { ID = z.Val, Name = z.Display }));
            TypSelectedIndex = 0;

            FormatList.AddRange(i_ZamDD_WPF.Wspolne.Format.Formats.Select(z => new MyComboBoxList() { Val = z.Val, Name = z.Display }));
            FormatList.Add(new MyComboBoxList() { Name = i_ZamDD_WPF.Wspolne.Format.Empty.Display, Val = i_ZamDD_WPF.Wspolne.Format.Empty.Val });
            FormatowanieSelectedIndex = 0;

            WyrownanieList.AddRange(i_ZamDD_WPF.Wspolne.Wyrownanie.Wyrównania.Select(z => new MyComboBoxList() { Val = z.Val, Name = z.Display }));
            WyrownanieList.Add(new MyComboBoxList() { Name = i_ZamDD_WPF.Wspolne.Format.Empty.Display, Val = i_ZamDD_WPF.Wspolne.Format.Empty.Val });
            WyrownanieSelectedIndex = 0;
        }

        /// <summary>
        /// Uses the list's Equals to find oldValue and does nothing if it is absent. Assigning
        /// through the indexer makes ObservableCollection raise a Replace change, so the grid
        /// redraws that row even when oldValue and newValue are the same object, as in
        /// radBtnZapisz_Click.
        /// </summary>
        public static void ReplaceElement<T>(ObservableCollection<T> list, T oldValue, T newValue)
        {
            var idx = list.IndexOf(oldValue);
            if (idx == -1)
                return;

            list[idx] = newValue;
        }

        /// <summary>
        /// Serializes the whole collection with Newtonsoft.Json; a null collection gives the text
        /// "null".
        /// </summary>
        public string RadGVKolumnyToJson()
        {
            string result = JsonConvert.SerializeObject(RadGVKolumny);
            return result;
        }
        /// <summary>
        /// Only selects the row, which reloads its values into the editor and locks it; the row's
        /// contents are not changed here.
        /// </summary>
        internal void ZapiszWiersz(__i_ZamDD_Zapytanie edytowanyWiersz)
        {
            WybranyWiersz = edytowanyWiersz;
        }


        /// <summary>
        /// Saves the editor. In update mode it overwrites the fields of WybranyWiersz in place; in
        /// add mode it appends a new row. In both cases it then resets the button flags. An
        /// exception from any step is caught and shown, and the flag reset is skipped.
        /// </summary>
        public void radBtnZapisz_Click(object obj)
        {
            try
            {
                if (CzyMoznaZapisac)
                {
                    // Holds the Typ index chosen by the user so it can be restored after TypList
                    // is replaced below.
                    int temp = TypSelectedIndex;

                    TypList = new List<MyComboBoxList>();
                    TypList.AddRange(i_ZamDD_WPF.Wspolne.Typ.Typs.ToList().Select(z => new MyComboBoxList() { ID = z.Val, Name = z.Display }));

                    // New list instances are bound, but the Formatowanie and Wyrownanie indexes
                    // are not reset, so they keep pointing at the same positions in the rebuilt
                    // lists.
                    WyrownanieList = new List<MyComboBoxList>();
                    FormatList = new List<MyComboBoxList>();
                    WyrownanieList = new List<MyComboBoxList>();

                    FormatList.AddRange(i_ZamDD_WPF.Wspolne.Format.Formats.Select(z => new MyComboBoxList() { Val = z.Val, Name = z.Display }));
                    FormatList.Add(new MyComboBoxList() { Name = i_ZamDD_WPF.Wspolne.Format.Empty.Display, Val = i_ZamDD_WPF.Wspolne.Format.Empty.Val });

                    WyrownanieList.AddRange(i_ZamDD_WPF.Wspolne.Wyrownanie.Wyrównania.Select(z => new MyComboBoxList() { Val = z.Val, Name = z.Display }));
                    WyrownanieList.Add(new MyComboBoxList() { Name = i_ZamDD_WPF.Wspolne.Format.Empty.Display, Val = i_ZamDD_WPF.Wspolne.Format.Empty.Val });

                    RadGVKolumnyIsEnabled = true;

                    // The switch is on the displayed Typ name, and the chosen case decides which
                    // delegate supplies _Kryteria.
                    if (!CzyDodawanieKolumny)
                    {
                        TypSelectedIndex = temp;

                        switch (TypList.ElementAt(TypSelectedIndex).Name)
                        {
                            case "Miara z dokumentów":
                                // zmianaDok and WybranyWiersz are the same object, so the fields
                                // are changed in place; ReplaceElement only triggers the grid
                                // refresh.
                                __i_ZamDD_Zapytanie zmianaDok = WybranyWiersz;
                                WybranyWiersz._Aktywne = WyswietlanaIsChecked;
                                // ElementAt throws for an index of -1. _Aktywne is already written
                                // by then, the outer catch reports the error, and the flags stay
                                // as they were.
                                WybranyWiersz._Formatowanie = FormatList.ElementAt(FormatowanieSelectedIndex).Name;
                                WybranyWiersz._Kryteria = this.CallToJsonMiaraDok();
                                WybranyWiersz._Kolejnosc = KolejnoscValue;
                                WybranyWiersz._Typ = TypList.ElementAt(TypSelectedIndex).ID;
                                WybranyWiersz._Nazwa = TbNazwaText;
                                WybranyWiersz._NazwaWyswietlana = TbNazwaWyswietlanaText;
                                WybranyWiersz._Wyrownanie = WyrownanieList.ElementAt(WyrownanieSelectedIndex).Name;

                                ReplaceElement(RadGVKolumny, zmianaDok, WybranyWiersz);

                                break;
                            case "Wyliczeniowa":
                                __i_ZamDD_Zapytanie zmianaWyl = WybranyWiersz;

                                WybranyWiersz._Aktywne = WyswietlanaIsChecked;
                                // Only this case tolerates an invalid format index: the row keeps
                                // its previous _Formatowanie and the save goes on.
                                try
                                {
                                    WybranyWiersz._Formatowanie = FormatList.ElementAt(FormatowanieSelectedIndex).Name;
                                }
                                catch { }
                                WybranyWiersz._Kolejnosc = KolejnoscValue;
                                WybranyWiersz._Nazwa = TbNazwaText;
                                WybranyWiersz._Typ = TypList.ElementAt(TypSelectedIndex).ID;
                                WybranyWiersz._NazwaWyswietlana = TbNazwaWyswietlanaText;
                                WybranyWiersz._Wyrownanie = WyrownanieList.ElementAt(WyrownanieSelectedIndex).Name;
                                WybranyWiersz._Kryteria = this.CallToJsonMiaraWyl();

                                ReplaceElement(RadGVKolumny, zmianaWyl, WybranyWiersz);

                                break;
                            case "Miara stanu magazynowego":
                                __i_ZamDD_Zapytanie zmianaMiaraMag = WybranyWiersz;

                                WybranyWiersz._Aktywne = WyswietlanaIsChecked;
                                WybranyWiersz._Formatowanie = FormatList.ElementAt(FormatowanieSelectedIndex).Name;
                                WybranyWiersz._Kryteria = this.CallToJsonMiaraMag();
                                WybranyWiersz._Kolejnosc = KolejnoscValue;
                                WybranyWiersz._Typ = TypList.ElementAt(TypSelectedIndex).ID;
                                WybranyWiersz._Nazwa = TbNazwaText;
                                WybranyWiersz._NazwaWyswietlana = TbNazwaWyswietlanaText;
                                WybranyWiersz._Wyrownanie = WyrownanieList.ElementAt(WyrownanieSelectedIndex).Name;

                                ReplaceElement(RadGVKolumny, zmianaMiaraMag, WybranyWiersz);
                                break;
                            // Other Typ names update every field except _Kryteria, so any criteria
                            // the row already had are kept.
                            default:
                                {
                                    if (WybranyWiersz != null)
                                    {
                                        __i_ZamDD_Zapytanie zmianaDefault = WybranyWiersz;
                                        WybranyWiersz._Aktywne = WyswietlanaIsChecked;
                                        WybranyWiersz._Formatowanie = FormatList.ElementAt(FormatowanieSelectedIndex).Name;

                                        WybranyWiersz._Kolejnosc = KolejnoscValue;
                                        WybranyWiersz._Typ = TypList.ElementAt(TypSelectedIndex).ID;
                                        WybranyWiersz._Nazwa = TbNazwaText;
                                        WybranyWiersz._NazwaWyswietlana = TbNazwaWyswietlanaText;
                                        WybranyWiersz._Wyrownanie = WyrownanieList.ElementAt(WyrownanieSelectedIndex).Name;

                                        ReplaceElement(RadGVKolumny, zmianaDefault, WybranyWiersz);
                                    }
                                    break;
                                }
                        }
                    }
                    else
                    {
                        // The entry with ID 0 is removed before temp is applied, so in add mode
                        // temp counts positions in the shortened list. If that entry was first,
                        // temp 0 selects what was originally the second entry. Single() throws
                        // unless exactly one entry has ID 0.
                        TypList.Remove(TypList.Where(x => x.ID == 0).Single());

                        TypSelectedIndex = temp;

                        if (TypSelectedIndex == -1)
                        {
                            // Returns before the flag reset, so the editor stays as it is and the
                            // user can choose a type and save again.
                            MessageBox.Show("Podaj typ dla dokumentu", "Brak typu");
                            return;
                        }
                        string wyliczeniowa;
                        if (TypList.ElementAt(TypSelectedIndex).Name == "Miara stanu magazynowego")
                            wyliczeniowa = this.CallToJsonMiaraMag();
                        else if (TypList.ElementAt(TypSelectedIndex).Name == "Miara z dokumentów")
                            wyliczeniowa = this.CallToJsonMiaraDok();
                        else if (TypList.ElementAt(TypSelectedIndex).Name == "Wyliczeniowa")
                            wyliczeniowa = this.CallToJsonMiaraWyl();
                        else
                            wyliczeniowa = string.Empty;
                        // The new ID is the largest existing _Id_zapytania plus one. For example,
                        // rows 1, 4 and 9 give 10. On an empty grid the new column gets 1.
                        RadGVKolumny.Add(new __i_ZamDD_Zapytanie
                        {
                            _Id_zapytania = (RadGVKolumny.OrderByDescending(x => x._Id_zapytania).Take(1).FirstOrDefault()?._Id_zapytania ?? 0) + 1,
                            _id_profilu = IdProfilu,
                            _Aktywne = WyswietlanaIsChecked,
                            _Edytowalna = true,
                            _Formatowanie = FormatList.ElementAt(FormatowanieSelectedIndex).Name,
                            _Kolejnosc = KolejnoscValue,
                            _Kryteria = TypList.ElementAt(TypSelectedIndex).Name == "Miara stanu magazynowego" ? this.CallToJsonMiaraMag() : TypList.ElementAt(TypSelectedIndex).Name == "Miara z dokumentów" ? this.CallToJsonMiaraDok() : TypList.ElementAt(TypSelectedIndex).Name == "Wyliczeniowa" ? this.CallToJsonMiaraWyl() : string.Empty,
                            _Nazwa = TbNazwaText,
                            _NazwaWyswietlana = TbNazwaWyswietlanaText,
                            _Systemowa = false,
                            _Typ = TypList.ElementAt(TypSelectedIndex).ID,
                            _Wyrownanie = WyrownanieList.ElementAt(WyrownanieSelectedIndex).Name
                        });
                    }
                }

                // Re-enables the Typ choice and the profile save button and disables the editor's
                // own save button. CzyMoznaZapisac and IsColumnsGridEnabled are left unchanged.
                TypEnabled = true;
                ZapiszProfilisEnabled = true;
                ZapiszIsEnabled = false;
                CzyEdycja = false;
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Zapisz _vm");
            }
        }
    }
}
