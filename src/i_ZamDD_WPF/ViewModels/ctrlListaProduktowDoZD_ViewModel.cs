/*
 * Backs a WPF product-list control from which order lines are picked. ZasilGrida builds one SQL
 * Server query from a list of __i_ZamDD_Zapytanie column definitions and the filters chosen in
 * Telerik auto-complete boxes, then runs it through ZamDDPomocne.Result. It stores the resulting
 * DataTable in RadGVKolumny and builds a matching RadGridView column for each result column.
 * FormatujGrida then orders, hides and locks those columns. After the user ticks the Check column
 * and edits IleDoZam, Zamow reads the ticked rows back from the same RadGVKolumny table as
 * DaneZamowienia items. The Lista* lists must be assigned before ZaladujUstawienia or ZasilGrida
 * runs, because both read them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Data;
using DlaNexo_WPF.ViewModels;
using Pomocne;
using i_ZamDD_WPF.UserControls;
using i_ZamDD_WPF.Wspolne;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace i_ZamDD_WPF.ViewModels
{
    /// <summary>
    /// Holds the state shared by ZasilGrida, FormatujGrida and Zamow: the connection string, the
    /// filter source lists, the loaded DataTable and the flags that decide how the grid is built
    /// and which cells can be edited.
    /// </summary>
    public class ctrlListaProduktowDoZD_ViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// The negation of AutoZaznacz, for bindings that need the opposite value. AutoZaznacz's
        /// setter raises its change notification, because this property has no setter of its own.
        /// </summary>
        public bool AutoZaznaczOff { get => !AutoZaznacz; }

        /// <summary>
        /// Read by the filter, closing and Zamow steps. The joins in ZasilGrida use the separate
        /// _czyWersjaRK field set by the constructor, so both must be set for the RK query to come
        /// out whole.
        /// </summary>
        public bool CzyWersjaRK { get; set; }

        /// <summary>
        /// Used only by Zamow to cut the result list. ZasilGrida takes its own czyDemo argument
        /// instead.
        /// </summary>
        public bool CzyDemo { get; set; }
        /// <summary>
        /// Number of ticked rows Zamow returns when CzyDemo is true. For example, with LimitDemo =
        /// 10 and 25 ticked rows, only the first 10 in table order are returned.
        /// </summary>
        public int LimitDemo { get; set; }

        bool _radTBIloscZam;
        /// <summary>
        /// When true, FormatujGrida makes the IleDoZam column read-only. The setter raises no
        /// change notification, so it only takes effect on the next FormatujGrida call.
        /// </summary>
        public bool radTBIloscZam
        {
            get { return _radTBIloscZam; }
            set { _radTBIloscZam = value; }
        }

        bool _autoZaznacz;
        /// <summary>
        /// When true, FormatujGrida makes the Check column read-only. The setter notifies both this
        /// property and AutoZaznaczOff.
        /// </summary>
        public bool AutoZaznacz
        {
            get { return _autoZaznacz; }
            set
            {
                _autoZaznacz = value;
                OnPropertyChanged("AutoZaznacz");
                OnPropertyChanged("AutoZaznaczOff");
            }
        }
        /// <summary>
        /// Connection string used by ZasilGrida to open the SqlConnection and passed on to the
        /// column builders and ZamDDPomocne.Result.
        /// </summary>
        public string sConStr { get; set; }

        /// <summary>
        /// Source lists for the filter boxes. ZaladujUstawienia looks IDs up in them, and
        /// ZasilGrida checks their Count to decide whether a filter is applied at all, so they must
        /// not be null when either runs.
        /// </summary>
        List<MyComboBoxList> listaGrup;
        List<MyComboBoxList> listaCech;
        List<MyComboBoxList> listaDostawcow;
        List<MyComboBoxList> listaProducentow;
        List<MyComboBoxList> listaFlag;
        List<MyComboBoxList> listaMagazynow;
        public List<MyComboBoxList> ListaGrup { get { return listaGrup; } set { listaGrup = value; } }
        public List<MyComboBoxList> ListaCech { get { return listaCech; } set { listaCech = value; } }
        public List<MyComboBoxList> ListaDostawcow { get { return listaDostawcow; } set { listaDostawcow = value; } }
        public List<MyComboBoxList> ListaProducentow { get { return listaProducentow; } set { listaProducentow = value; } }
        public List<MyComboBoxList> ListaFlag { get { return listaFlag; } set { listaFlag = value; } }
        public List<MyComboBoxList> ListaMagazynow { get { return listaMagazynow; } set { listaMagazynow = value; } }

        /// <summary>
        /// Plain holders for the current single selections. Their setters raise no change
        /// notification.
        /// </summary>
        MyComboBoxList wybranaGrupa;
        MyComboBoxList wybranaCecha;
        MyComboBoxList wybranaFlaga;
        MyComboBoxList wybranyMagazyn;
        public MyComboBoxList WybranaGrupa { get { return wybranaGrupa; } set { wybranaGrupa = value; } }
        public MyComboBoxList WybranaCecha { get { return wybranaCecha; } set { wybranaCecha = value; } }
        public MyComboBoxList WybranaFlaga { get { return wybranaFlaga; } set { wybranaFlaga = value; } }
        public MyComboBoxList WybranyMagazyn { get { return wybranyMagazyn; } set { wybranyMagazyn = value; } }

        DataTable _radGVKolumny;
        /// <summary>
        /// The DataTable produced by the last ZasilGrida call. Zamow reads the ticks and quantities
        /// from its rows, and FormatujGrida makes its Check and IleDoZam columns writable.
        /// </summary>
        public DataTable RadGVKolumny
        {
            get { return _radGVKolumny; }
            set
            {
                _radGVKolumny = value;
                OnPropertyChanged("RadGVKolumny");
            }
        }

        MyComboBoxList wybranyProducent;
        MyComboBoxList wybranyDostawca;
        public MyComboBoxList WybranyProducent { get { return wybranyProducent; } set { wybranyProducent = value; } }
        public MyComboBoxList WybranyDostawca { get { return wybranyDostawca; } set { wybranyDostawca = value; } }

        bool _autoRefresh;
        /// <summary>
        /// Gate for ZasilGrida: while false, a call leaves the grid and RadGVKolumny untouched.
        /// </summary>
        public bool AutoRefresh { get => _autoRefresh; set { _autoRefresh = value; OnPropertyChanged("AutoRefresh"); } }

        /// <summary>
        /// Set only in the constructor. It switches ZasilGrida to the RK joins and to the extra
        /// status condition.
        /// </summary>
        bool _czyWersjaRK;

        /// <summary>
        /// Only stores the arguments. The filter lists and flags are assigned separately before the
        /// grid is loaded.
        /// </summary>
        public ctrlListaProduktowDoZD_ViewModel(string sConStr, bool czyWersjaRK = false)
        {
            try
            {
                _czyWersjaRK = czyWersjaRK;
                this.sConStr = sConStr;
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Błąd:{ex.Message}\nŚlad:{ex.StackTrace}", $"ZasilKontrolki()", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Restores saved filter selections. Each filtr* string holds IDs separated by commas, and
        /// every ID found is looked up in the matching list and set as the box's SelectedItem. Any
        /// exception, including a lookup failure, ends the whole method and is shown in a message
        /// box.
        /// </summary>
        public void ZaladujUstawienia(ref RadAutoCompleteBox radFiltrGrupy, ref RadAutoCompleteBox radFiltrCechy, ref RadAutoCompleteBox radFiltrFlagi, ref RadAutoCompleteBox radFiltrProducenta, ref RadAutoCompleteBox radFiltrDostawcy, ref RadAutoCompleteBox radFiltrMagazynu, string filtrGrupy, string filtrCechy, string filtrFlagi, string filtrDostawcy, string filtrProducenci,
            string filtrMagazyny)
        {
            try
            {
                // Collects the digits of the current ID, one character at a time, until a comma is
                // reached. For "3,7," the first loop sets SelectedItem to the item with ID 3 and
                // then to the item with ID 7.
                string indeks = "";

                for (int i = 0; i < filtrGrupy.Length; i++)
                {

                    if (filtrGrupy[i] != ',')
                        indeks = indeks + filtrGrupy[i];
                    else
                    {
                        // Single throws if no item, or more than one item, has that ID. The catch
                        // below then reports the error and skips the remaining filters.
                        radFiltrGrupy.SelectedItem = listaGrup.Where(x => x.ID == Convert.ToInt32(indeks)).Single();
                        indeks = string.Empty;
                    }


                }
                for (int i = 0; i < filtrCechy.Length; i++)
                {

                    if (filtrCechy[i] != ',')
                        indeks = indeks + filtrCechy[i];
                    else
                    {
                        radFiltrCechy.SelectedItem = listaCech.Where(x => x.ID == Convert.ToInt32(indeks)).Single();
                        indeks = string.Empty;
                    }


                }
                for (int i = 0; i < filtrFlagi.Length; i++)
                {

                    if (filtrFlagi[i] != ',')
                        indeks = indeks + filtrFlagi[i];
                    else
                    {
                        radFiltrFlagi.SelectedItem = listaFlag.Where(x => x.ID == Convert.ToInt32(indeks)).Single();
                        indeks = string.Empty;
                    }


                }
                for (int i = 0; i < filtrProducenci.Length; i++)
                {

                    if (filtrProducenci[i] != ',')
                        indeks = indeks + filtrProducenci[i];
                    else
                    {
                        radFiltrProducenta.SelectedItem = listaProducentow.Where(x => x.ID == Convert.ToInt32(indeks)).Single();
                        indeks = string.Empty;
                    }


                }
                for (int i = 0; i < filtrDostawcy.Length; i++)
                {

                    if (filtrDostawcy[i] != ',')
                        indeks = indeks + filtrDostawcy[i];
                    else
                    {
                        radFiltrDostawcy.SelectedItem = listaDostawcow.Where(x => x.ID == Convert.ToInt32(indeks)).Single();
                        indeks = string.Empty;
                    }


                }
                for (int i = 0; i < filtrMagazyny.Length; i++)
                {

                    if (filtrMagazyny[i] != ',')
                        indeks = indeks + filtrMagazyny[i];
                    else
                    {
                        radFiltrMagazynu.SelectedItem = listaMagazynow.Where(x => x.ID == Convert.ToInt32(indeks)).Single();
                        indeks = string.Empty;
                    }


                }
            }
            catch (Exception ex)
            {

                MessageBox.Show(ex.Message, "ctrlListaProdoktow");
            }
        }

        /// <summary>
        /// Expands references written as [Name] inside a criteria expression. Each reference is
        /// replaced by the criteria of the definition with that _Nazwa, expanded recursively. For
        /// example, "[A]*2" with A = "x+y" becomes "(x+y)*2". Names that have no matching
        /// definition are left in place as ordinary bracketed column names.
        /// </summary>
        static string ProcessCriteria(string criteria, IEnumerable<__i_ZamDD_Zapytanie> nazwyKolumnWlasnych)
        {
            // The lazy .*? stops at the first closing bracket, so "[A]+[B]" yields two matches, A
            // and B, rather than one.
            var regex = new System.Text.RegularExpressions.Regex(@"\[(.*?)\]");
            var matches = regex.Matches(criteria);

            foreach (System.Text.RegularExpressions.Match match in matches)
            {
                // Get the content between the brackets
                var element = match.Groups[1].Value;

                // Find the corresponding element in the list
                var item = nazwyKolumnWlasnych.FirstOrDefault(t => t._Nazwa == element);
                if (item != null)
                {
                    // Expands nested references first, so a chain A -> B -> C resolves down to
                    // plain SQL before it is inserted.
                    var ret = ProcessCriteria(item._Kryteria, nazwyKolumnWlasnych);
                    

                    // Wrapping keeps operator precedence. Without it, "[A]*2" with A = "x+y" would
                    // become "x+y*2".
                    if (NeedsParentheses(ret))
                    {
                        ret = "(" + ret + ")";
                    }

                    // Replace the match with the actual criteria
                    criteria = criteria.Replace(match.Value, ret);
                }
            }
            return criteria;
        }

        /// <summary>
        /// True when +, -, * or / appears anywhere after the first character. Skipping the first
        /// character means a leading sign alone, as in "-5", returns false, while "a-b" returns
        /// true.
        /// </summary>
        static bool NeedsParentheses(string criteria)
        {
            return criteria.Skip(1).Any(c => "+-*/".Contains(c));
        }
        /// <summary>
        /// Generate sql columns (w)
        /// creates sql
        /// </summary>
        string KolumnyWyr(string sConStr, List<__i_ZamDD_Zapytanie> zapytania, int idProfilu)
        {
            try
            {
                // Only definitions of Typ "W" can be referenced by name inside expanded criteria.
                var fil = zapytania.Where(t => t.Typ == "W").ToList();

                List<string> dostepne = new List<string>();
                foreach (var t in zapytania)
                {
                    // Only active type-3 definitions become computed columns of the outer SELECT.
                    // They are evaluated over the inner query's result, so they can refer to its
                    // column aliases.
                    if (t._Typ == 3 && t._Aktywne == true)
                    {
                        string line;
                        if (t._Nazwa == "Check")
                        {
                            // The Check column always starts unticked. The grid turns it into a
                            // checkbox column, and Zamow reads it back to choose rows.
                            line = $"(SELECT CONVERT(bit,0)) AS [{t._Nazwa}]";
                        }
                        else
                        {
                            // Typ "W" definitions and IleDoZam may refer to other columns through
                            // [Name] and are expanded. The extra parentheses keep the expression
                            // whole inside the SELECT.
                            if (t.Typ == "W" || t._Nazwa== "IleDoZam")
                            {
                                var sql = ProcessCriteria(t._Kryteria, fil);
                                line = $"(SELECT ({sql})) AS [{t._Nazwa}]";
                            }
                            else
                            {
                                // Other type-3 definitions are inserted as written, without
                                // expansion.
                                line = $"(SELECT {t._Kryteria}) AS [{t._Nazwa}]";
                            }
                        }
                        dostepne.Add(line);
                    }

                }
                
                // With no qualifying definitions this gives an empty string, not null.
                string ret = string.Join("\n,", dostepne);

                return ret;

            }
            catch (InvalidOperationException)
            {
                // Null tells ZasilGrida to emit no outer wrapping SELECT.
                return null;
            }
        }
        string KolumnyStale(string cs, List<__i_ZamDD_Zapytanie> zapytania, int idProfilu)
        {
            // Fixed columns: type-0 definitions that are active or not editable. Each becomes
            // "(criteria) AS [name]".
            var items = zapytania.Where(z => z._Typ == 0 && (z._Aktywne == true || z._Edytowalna == false)).ToList().Select(z => "(" + z._Kryteria + ") AS [" + z._Nazwa + "]").ToList();
            // Aggregate without a seed throws InvalidOperationException when the list is empty. It
            // is not caught here, so ZasilGrida's handler reports it.
            string ret = items.Aggregate((q, w) => q + "\n," + w);
            return ret;
        }


        /// <summary>
        /// Document-measure columns: each active type-1 definition holds JSON settings.
        /// ctrlMiaraDokumenty turns these into SQL through Ustaw, FromJson and ToSQL, in that
        /// order.
        /// </summary>
        string KolumnyDokumentow(string CS, List<__i_ZamDD_Zapytanie> zapytania, int idProfilu)
        {
            List<string> ret = new List<string>();

            try
            {

                // Each column gets its own instance, so no selection of an earlier column is left
                // in the one FromJson fills.
                var items_ = zapytania.Where(z => z._Typ == 1 && (z._Aktywne == true)).ToList();
                items_.ForEach(z =>
                {
                    ctrlMiaraDokumenty item = new ctrlMiaraDokumenty();
                    item.Ustaw(CS);
                    item.FromJson(z._Kryteria);
                    // A closing parenthesis is added after ToSQL's text, before the alias.
                    ret.Add(item.ToSQL() + ") AS [" + z._Nazwa + "]");
                });

                // On an empty list, Aggregate throws InvalidOperationException, and the catch
                // returns null so ZasilGrida adds no document columns.
                var kolumny = ret.Aggregate((z, x) => z + "\n," + x);
                return kolumny;
            }
            catch (InvalidOperationException)
            {
                return null;

            }
        }

        /// <summary>
        /// Warehouse-measure columns from active type-2 definitions, built like KolumnyDokumentow
        /// but through ctrlMiaraMagazyn and with no added closing parenthesis.
        /// </summary>
        string KolumnyMiarMagazynu(string CS, List<__i_ZamDD_Zapytanie> zapytania, int idProfilu)
        {
            List<string> ret = new List<string>();
            var items_ = zapytania.Where(z => z._Typ == 2 && (z._Aktywne == true)).ToList();
            items_.ForEach(z =>
            {
                ctrlMiaraMagazyn item = new ctrlMiaraMagazyn();
                item.Ustaw(CS);
                item.FromJson(z._Kryteria);
                // The SQL produced by ToSQL is aliased with the definition's name, which
                // FormatujGrida later uses to find the grid column.
                ret.Add(item.ToSQL() + " AS [" + z._Nazwa + "]");
            });
            try
            {
                // Only the join is guarded: with no type-2 definitions, Aggregate throws and null
                // is returned, so ZasilGrida skips this part.
                var x = ret.Aggregate((a, b) => a + "\n," + b);
                return x;
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }
        /// <summary>
        /// Ładowanie danych do GridView
        /// </summary>
        public void ZasilGrida(bool czyDemo, ref int limitDemo, ref RadAutoCompleteBox radCDDLGrupa, ref RadAutoCompleteBox radCDDLCecha, ref RadAutoCompleteBox radCDDLDostawca, ref RadAutoCompleteBox radCDDLProducent, ref RadAutoCompleteBox radCDDLFlaga, ref RadAutoCompleteBox radCDDLMagazyny, ref RadGridView gvDane,
            List<__i_ZamDD_Zapytanie> zapytania, int idProfilu)
        {
            // The query has an inner SELECT over products, with fixed, document and warehouse
            // columns, joins and filters. When KolumnyWyr returns a value, it is wrapped as SELECT
            // *, computed FROM (inner) Q, so the computed columns can use the inner aliases.
            if (AutoRefresh)
            {
                // The old source and columns are dropped first, because new grid columns are built
                // from whatever the query returns.
                gvDane.ItemsSource = null;
                gvDane.Columns.Clear();
                string query = "";
                int limitCzasuPolaczenia = 0;
                try
                {
                    if (czyDemo)
                    {
                        MessageBox.Show("Licencja demo.\nFunkcjonalność ograniczona do wyświetlania 10 produktów.", "Wersja demo");
                    }

                    using (SqlConnection con = new SqlConnection(sConStr))
                    {
                        // Read before Open so the timeout can be shown in the error message even
                        // when opening fails.
                        limitCzasuPolaczenia = con.ConnectionTimeout;
                        con.Open();
                        StringBuilder sql = new StringBuilder();

                        var kolumnyWyl = KolumnyWyr(sConStr, zapytania, idProfilu);
                        //opakowanie
                        if (kolumnyWyl != null)
                        {
                            // Opens the wrapping SELECT. It is closed by ") Q" further down.
                            sql.AppendLine($"SELECT *, {kolumnyWyl} FROM(");
                        }

                        sql.AppendLine("SELECT ");

                        if (czyDemo)
                        {
                            // In demo mode the inner query returns at most limitDemo rows.
                            sql.AppendLine($"TOP {limitDemo} ");
                        }


                        sql.AppendLine(KolumnyStale(sConStr, zapytania, idProfilu));
                        var kolumnyDok = KolumnyDokumentow(sConStr, zapytania, idProfilu);
                        if (kolumnyDok != null)
                            sql.AppendLine("\n," + kolumnyDok);

                        var kolumnyMag = KolumnyMiarMagazynu(sConStr, zapytania, idProfilu);
                        if (kolumnyMag != null)
                            sql.AppendLine("\n," + kolumnyMag);
                        // Tw is the product alias used by every join and filter below.
                        sql.AppendLine("FROM ModelDanychContainer.[Asortymenty] AS Tw");

                        sql.AppendLine("LEFT JOIN ModelDanychContainer.[GrupyAsortymentu] AS Grupa WITH (NOLOCK) ON (Grupa.[Id] = Tw.Grupa_Id)");
                        // RK mode starts from kit components that appear on lines of 'ZK'
                        // documents. PozZD attaches existing lines matched by document signature
                        // and reference number, and the warehouse comes from the document.
                        if (_czyWersjaRK)
                        {
                            sql.AppendLine("RIGHT JOIN ModelDanychContainer.[SkladnikiKompletu] AS SK ON (SK.Skladnik_Id=Tw.Id)");
                            sql.AppendLine("JOIN ModelDanychContainer.[PozycjeDokumentu] AS Poz ON(Poz.AsortymentAktualnyId = SK.Komplet_Id)-- OR Poz.AsortymentAktualnyId = Tw.Id)");
                            sql.AppendLine("JOIN ModelDanychContainer.[Dokumenty] AS Dok ON (Dok.Id = Poz.Dokument_Id AND Dok.NumerWewnetrzny_SygnaturaPrzedNr='ZK')");
                            sql.AppendLine("LEFT JOIN ModelDanychContainer.[PozycjeDokumentu] AS PozZD ON (PozZD.AsortymentAktualnyId=Tw.Id AND PozZD.Opis=Dok.NumerWewnetrzny_PelnaSygnatura AND PozZD.NumerReferencyjny = Poz.NumerReferencyjny)");
                            sql.AppendLine("LEFT JOIN ModelDanychContainer.[Magazyny] AS Magazyny WITH (NOLOCK) ON (Magazyny.Id=Dok.MagazynId)-- MagazynPrzyjec=1)");
                        }
                        else
                        {
                            // Outside RK mode, every warehouse flagged MagazynPrzyjec = 1 is
                            // joined, so a product can appear once per such warehouse.
                            sql.AppendLine("LEFT JOIN ModelDanychContainer.[Magazyny] AS Magazyny WITH (NOLOCK) ON (Magazyny.MagazynPrzyjec=1)");
                        }

                        // Stock rows are matched on both product and the joined warehouse.
                        sql.AppendLine("LEFT JOIN ModelDanychContainer.[StanyMagazynowe] AS StanyMag WITH (NOLOCK) ON (StanyMag.Asortyment_Id=Tw.Id AND StanyMag.Magazyn_Id=Magazyny.Id) ");
                        sql.AppendLine("LEFT JOIN ModelDanychContainer.[StanWMagazynieZakresy] AS Stany WITH (NOLOCK) ON (Stany.Asortyment_Id=Tw.Id AND Stany.PokazWWyszukiwaniu=1 AND Stany.Magazyn_Id=Magazyny.Id)");
                        sql.AppendLine("LEFT JOIN ModelDanychContainer.DaneAsortymentuDlaPodmiotow _DanePodstawowegoDostawcy ON(Tw.Id = _DanePodstawowegoDostawcy.AsortymentDlaKtoregoDostawcaPodstawowy_Id AND(_DanePodstawowegoDostawcy.Rola & 2) > 0)");
                        sql.AppendLine("LEFT JOIN ModelDanychContainer.DaneAsortymentuDlaPodmiotow _DaneProducenta ON(Tw.Id = _DaneProducenta.Asortyment_Id AND(_DaneProducenta.Rola & 1) > 0)");
                        sql.AppendLine("LEFT JOIN ModelDanychContainer.JednostkiMiarAsortymentow AS JMA ON (Tw.id = JMA.AsortymentPodstawowej_Id)");
                        sql.AppendLine("LEFT JOIN ModelDanychContainer.JednostkiMiar AS JM ON (JMA.JednostkaMiary_Id=JM.Id)");
                        sql.AppendLine("LEFT JOIN ModelDanychContainer.[KodyKreskowe] PodstawowyKodKreskowy ON(PodstawowyKodKreskowy.JednostkaMiaryAsortymentuZKodemPodstawowym_Id = JMA.Id)");
                        sql.AppendLine("LEFT JOIN ModelDanychContainer.FlagiWlasne AS Flagi ON(tw.FlagaWlasna_Id = Flagi.Id)");

                        // Keeps products of kind 2 or 4 that are not in the recycle bin.
                        sql.AppendLine($"WHERE (tw.Rodzaj_Id = 2 or tw.Rodzaj_Id = 4) --tylko Towary");
                        sql.AppendLine($"AND tw.IsInRecycleBin=0 -- tylko aktywne");
                        if (_czyWersjaRK)
                        {
                            sql.AppendLine("AND Dok.StatusDokumentuId=4-- tylko biezace");
                        }
                        // Collects copies of the filter conditions for the RK UNION part appended
                        // later. The warehouse selection filter below is not copied into it.
                        StringBuilder sb = new StringBuilder();
                        // A filter is applied only when its source list has entries and
                        // PobierzFiltr does not return "BrakElementow", which means nothing is
                        // selected. For example, suppliers 4 and 9 selected give "IN (4,9)".
                        if (ListaDostawcow.Count > 0)
                        {
                            var x = PobierzFiltr("", ref radCDDLDostawca);
                            if (x != "BrakElementow")
                            {
                                sql.AppendLine($"AND _DanePodstawowegoDostawcy.Podmiot_Id IN ({x})");
                                if (CzyWersjaRK)
                                {
                                    sb.AppendLine($"AND _DanePodstawowegoDostawcy.Podmiot_Id IN ({x})");
                                }
                            }
                        }
                        if (listaProducentow.Count > 0)
                        {
                            var x = PobierzFiltr("", ref radCDDLProducent);
                            if (x != "BrakElementow")
                            {
                                sql.AppendLine($"AND _DaneProducenta.Podmiot_Id IN ({x})");
                                if (CzyWersjaRK)
                                {
                                    sb.AppendLine($"AND _DaneProducenta.Podmiot_Id IN ({x})");
                                }
                            }               
                        }
                        if (listaGrup.Count > 0)
                        {
                            var x = PobierzFiltr("", ref radCDDLGrupa);
                            if (x != "BrakElementow")
                            {
                                sql.AppendLine($"AND Tw.Grupa_Id IN ({x})");
                                if (CzyWersjaRK)
                                {
                                    sb.AppendLine($"AND Tw.Grupa_Id IN ({x})");
                                }
                            }
                        }
                        if (ListaCech.Count > 0)
                        {
                            var x = PobierzFiltr("", ref radCDDLCecha);
                            if (x != "BrakElementow")
                            {
                                sql.AppendLine($"AND Tw.Id IN (SELECT Asortymenty_Id FROM ModelDanychContainer.CechyAsortymentuAsortyment WHERE Cechy_Id IN ({x}))");
                                if (CzyWersjaRK)
                                {
                                    sb.AppendLine($"AND Tw.Id IN (SELECT Asortymenty_Id FROM ModelDanychContainer.CechyAsortymentuAsortyment WHERE Cechy_Id IN ({x}))");
                                }
                            }
                        }
                        if (listaFlag.Count > 0)
                        {
                            var x = PobierzFiltr("", ref radCDDLFlaga);
                            if (x != "BrakElementow")
                            {
                                sql.AppendLine($"AND Tw.FlagaWlasna_Id IN ({x})");
                                if (CzyWersjaRK)
                                {
                                    sb.AppendLine($"AND Tw.FlagaWlasna_Id IN ({x})");
                                }
                            }
                        }
                        // Excludes the warehouses listed in MagazynProfile for the logged-in user,
                        // whose ID is taken from LogowanieNexoLauncherViewModel.SharedIdUsera.
                        sql.AppendLine("AND Magazyny.Id NOT IN (SELECT Magazyn_Id FROM ModelDanychContainer.MagazynProfile WHERE Uzytkownik_Id = (SELECT id FROM ModelDanychContainer.Uzytkownicy WHERE Osoba_Id=" + LogowanieNexoLauncherViewModel.SharedIdUsera + "))");
                        if (CzyWersjaRK)
                        {
                            sb.AppendLine("AND Magazyny.Id NOT IN (SELECT Magazyn_Id FROM ModelDanychContainer.MagazynProfile WHERE Uzytkownik_Id = (SELECT id FROM ModelDanychContainer.Uzytkownicy WHERE Osoba_Id=" + LogowanieNexoLauncherViewModel.SharedIdUsera + "))");
                        }
                        
                        // The warehouse selection limits only the main query, never the RK UNION
                        // part.
                        if (listaMagazynow.Count > 0)
                        {
                            var x = PobierzFiltr("", ref radCDDLMagazyny);
                            if (x != "BrakElementow")
                            {
                                sql.AppendLine($"AND Magazyny.Id IN ({x})");
                            }
                        }
                        // Outside RK mode, the wrapper is closed only if it was opened.
                        if (!CzyWersjaRK)
                        {
                            if (kolumnyWyl != null)
                                sql.AppendLine(") Q");
                        }
                        else
                        {
                            // In RK mode a stored UNION text is appended with the user's ID put in
                            // place of its placeholder, followed by the copied filters. The
                            // wrapper is then closed without a check, so it pairs with the opening
                            // made when kolumnyWyl is not null.
                            var s2 = Properties.Resources._WersjaRK_UNION_;
                            s2 = s2.Replace("{USER_ID_PLACEHOLDER}", LogowanieNexoLauncherViewModel.SharedIdUsera.ToString());
                            sql.AppendLine(s2);

                            var sql2 = sb.ToString();
                            sql.AppendLine(sql2);

                            sql.AppendLine(") Q");

                            // Keeps only rows where IleZK > 0 and IleZD < IleZK.
                            sql.AppendLine("WHERE IleZK> 0 AND IleZD<IleZK");
                        }
                        query = sql.ToString();                        

                        // Setting null first raises a change with no table, so bindings let go of
                        // the previous table before the new one arrives.
                        RadGVKolumny = null;

                        // The query runs through ZamDDPomocne.Result, and the SqlConnection opened
                        // above is not passed to it.
                        DataTable dt = ZamDDPomocne.Result(query, sConStr);
                        RadGVKolumny = dt;

                        foreach (DataColumn column in dt.Columns)
                        {


                            // Type-3 definitions with a matching name give checkbox or editable
                            // data columns. Any other result column is matched to a non-type-3
                            // definition of the same name.
                            var pod = zapytania.Where(z => z._Typ == 3 && z._Nazwa == column.ColumnName);
                            if (pod.Count() > 0)
                            {
                                var item = pod.FirstOrDefault();

                                // The Check column becomes a checkbox that enters edit mode on a
                                // single click, so one click toggles it.
                                if (item._Nazwa == "Check")
                                {

                                    GridViewCheckBoxColumn cbColumn = new GridViewCheckBoxColumn();

                                    cbColumn.Header = column.ColumnName;
                                    cbColumn.UniqueName = column.ColumnName;

                                    Style cellStyle = new Style(typeof(GridViewCell));
                                    cellStyle.Setters.Add(new Setter(System.Windows.Controls.Control.HorizontalContentAlignmentProperty, KonwertujWyrownanie(item._Wyrownanie)));
                                    cbColumn.CellStyle = cellStyle;

                                    cbColumn.EditTriggers = GridViewEditTriggers.CurrentCellClick;
                                    cbColumn.AutoSelectOnEdit = true;
                                    gvDane.Columns.Add(cbColumn);
                                }
                                else
                                {
                                    GridViewDataColumn c = new GridViewDataColumn();
                                    c.Header = column.ColumnName;
                                    c.UniqueName = column.ColumnName;

                                    // Maps the stored format text to a .NET numeric format: "999
                                    // 999.99" becomes {0:N2}, "999 999" becomes {0:N0}, and
                                    // anything else falls back to {0:N3}.
                                    c.DataFormatString = item._Formatowanie == "999 999.999" ? "{0:N3}" :
                                        item._Formatowanie == "999 999.99" ? "{0:N2}" :
                                        item._Formatowanie == "999 999.9" ? "{0:N1}" :
                                        item._Formatowanie == "999 999" ? "{0:N0}" :
                                        "{0:N3}";

                                    Style cellStyle = new Style(typeof(GridViewCell));
                                    cellStyle.Setters.Add(new Setter(System.Windows.Controls.Control.HorizontalContentAlignmentProperty, KonwertujWyrownanie(item._Wyrownanie)));
                                    c.CellStyle = cellStyle;

                                    c.DataMemberBinding = new Binding(column.ColumnName);

                                    gvDane.Columns.Add(c);
                                }
                            }
                            else
                            {
                                // Columns built here get no UniqueName, only Header and binding.
                                var item = zapytania.Where(z => z._Typ != 3 && z._Nazwa == column.ColumnName).FirstOrDefault();
                                GridViewDataColumn c = new GridViewDataColumn();
                                c.Header = column.ColumnName;
                                c.DataFormatString = item._Formatowanie == "999 999.999" ? "{0:N3}" :
                                    item._Formatowanie == "999 999.99" ? "{0:N2}" :
                                    item._Formatowanie == "999 999.9" ? "{0:N1}" :
                                    item._Formatowanie == "999 999" ? "{0:N0}" :
                                    "{0:N3}";


                                c.DataMemberBinding = new Binding(column.ColumnName);

                                Style cellStyle = new Style(typeof(GridViewCell));
                                cellStyle.Setters.Add(new Setter(System.Windows.Controls.Control.HorizontalContentAlignmentProperty, KonwertujWyrownanie(item._Wyrownanie)));
                                c.CellStyle = cellStyle;
                                gvDane.Columns.Add(c);
                            }
                        }

                        // Runs after every column exists, because it looks columns up by name to
                        // set visibility, order and read-only state.
                        FormatujGrida(ref gvDane, zapytania);
                    }




                }
                catch (Exception ex)
                {
                    // "ct=" shows the connection timeout read earlier, or 0 if the connection was
                    // never created.
                    MessageBox.Show(ex.Message + " ct=" + limitCzasuPolaczenia.ToString(), $"ZasilGrida()", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }
        /// <summary>
        /// "Do lewej" gives Left, "Do prawej" gives Right, and any other value, including null,
        /// gives Center.
        /// </summary>
        HorizontalAlignment KonwertujWyrownanie(string wyrownanie)
        {
            switch (wyrownanie)
            {
                case "Do lewej":
                return HorizontalAlignment.Left;                    
                case "Do prawej":
                return HorizontalAlignment.Right;                
                default:
                return HorizontalAlignment.Center;
            }
        }
        /// <summary>
        /// Builds a comma-separated list of the IDs selected in the box, prefixed by wynik. For IDs
        /// 4 and 9 with an empty prefix, it returns "4,9".
        /// </summary>
        string PobierzFiltr(string wynik, ref RadAutoCompleteBox completeBox)
        {
            int counter = 0;
            foreach (var t in completeBox.SelectedItems)
            {
                MyComboBoxList element = t as MyComboBoxList;
                wynik = wynik + element.ID.ToString() + ",";
                counter += 1;
            }
            // "BrakElementow" is the marker ZasilGrida checks to mean no selection, so no IN
            // condition is added.
            if (counter==0) return "BrakElementow";
            // Removes the single trailing comma left by the loop.
            if (wynik.EndsWith(","))
            {
                wynik = wynik.Remove(wynik.Length - 1);
            }

            return wynik;
        }
        /// <summary>
        /// Any failure, such as a definition whose name has no grid column, stops the remaining
        /// formatting and is shown in a message box.
        /// </summary>
        void FormatujGrida(ref RadGridView gvDane, List<__i_ZamDD_Zapytanie> zapytania)
        {
            try
            {

                // Everything starts read-only. Only Check and IleDoZam are unlocked below,
                // depending on the flags.
                foreach (var t in gvDane.Columns)
                {
                    t.IsReadOnly = true;
                }

                int counter = 0;

                // Same selection rule as KolumnyStale, ordered by _Kolejnosc, so display order
                // follows that field.
                var q = zapytania.Where(z => z._Aktywne == true || z._Edytowalna == false).OrderBy(z => z._Kolejnosc).ToList();
                foreach (var t in q)
                {
                    // A column is visible when its definition is active. _Kolejnosc = 0 hides it
                    // even then.
                    gvDane.Columns[t._Nazwa].IsVisible = t._Aktywne.Value;
                    if (t._Kolejnosc == 0) gvDane.Columns[t._Nazwa].IsVisible = false;
                    if (t._Typ == 3)
                    {
                        if(t._Nazwa== "Check")
                        {
                            // Check can be edited only while AutoZaznacz is false.
                            if (AutoZaznacz)
                            {
                                gvDane.Columns[t._Nazwa].IsReadOnly = true;
                            }
                            else
                            {
                                gvDane.Columns[t._Nazwa].IsReadOnly = false;
                            }

                        }
                        else if (t._Nazwa == "IleDoZam")
                        {
                            // IleDoZam can be edited only while radTBIloscZam is false.
                            if (radTBIloscZam)
                            {
                                gvDane.Columns[t._Nazwa].IsReadOnly = true;
                            }
                            else
                            {
                                gvDane.Columns[t._Nazwa].IsReadOnly = false;
                            }
                            // The column's DataContext is set to the decimal Type object.
                            gvDane.Columns[t._Nazwa].DataContext = typeof(decimal);
                        }
                    }
                    // Positions are given 0, 1, 2 and so on in _Kolejnosc order. A column with no
                    // matching definition keeps the position it was added at.
                    gvDane.Columns[t._Nazwa].DisplayIndex = counter;
                    counter++;
                }
                // The DataTable columns must be writable, so ticks and quantities from the grid are
                // stored in the rows that Zamow reads.
                RadGVKolumny.Columns["Check"].ReadOnly = false;
                RadGVKolumny.Columns["IleDoZam"].ReadOnly = false;
                // tw_Id is always hidden, but Zamow still reads it from the table.
                gvDane.Columns["tw_Id"].IsVisible = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Sprawdź poprawność danych wprowadzonych do kolumn.\nJeżeli problem będzie się powtarzał skontaktuj się z nami:\n\nkontakt@support.example\n\nError: {ex.Message}", "FormatujGrida()", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        #region INotifyPropertyChanged properties
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the name when none is given. The setters in this class pass
        /// names explicitly, which lets AutoZaznacz also notify AutoZaznaczOff.
        /// </summary>
        private void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        /// <summary>
        /// Reads the rows of RadGVKolumny, not the grid, so it depends on the grid's edits having
        /// been written back to that table. The gvDane argument is not read.
        /// </summary>
        internal List<DaneZamowienia> Zamow(ref RadGridView gvDane)
        {
            try
            {
                List<DaneZamowienia> ret = new List<DaneZamowienia>();

                foreach (DataRow row in RadGVKolumny.AsEnumerable())
                {
                    // Check holds the bit column from KolumnyWyr, now possibly ticked in the grid.
                    if (Convert.ToBoolean(row["Check"]))
                    {
                        // Field<decimal> needs IleDoZam to be a decimal column. A null supplier ID
                        // passes through Convert.ToInt32 as 0.
                        ret.Add(new DaneZamowienia
                        {
                            IdTow = row.Field<int>("tw_Id"),
                            Ilosc = row.Field<decimal>("IleDoZam"),
                            JMZ = row.Field<string>("JMZ").ToString(),
                            Dostawca = Convert.ToInt32(row.Field<int?>("tw_IdPodstDostawca"))
                        });
                        // RK rows also carry the ZK document number and line reference, so the
                        // order line can be traced back to them.
                        if (CzyWersjaRK)
                        {
                            ret[ret.Count - 1].OpisPozycji = row.Field<string>("NrZK").ToString();
                            ret[ret.Count - 1].NumerReferencyjny = row.Field<string>("NumerReferencyjnyPozycjiZK").ToString();
                        }
                    }
                }
                // Demo mode keeps the first LimitDemo ticked rows in table order.
                if (CzyDemo)
                {
                    return ret.Take(LimitDemo).ToList();
                }
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Nie można utworzyć zamówienia. {ex.Message}", "Zamow()", MessageBoxButton.OK, MessageBoxImage.Error);
                // The error is shown and then rethrown, so the caller also sees the failure.
                throw ex;
            }
        }

        /// <summary>
        /// Builds a DataTable from any sequence by reflection. The first item's public properties
        /// decide the columns, and an empty sequence gives a table with no columns and no rows.
        /// </summary>
        public static DataTable ConvertToDataTable(System.Collections.IEnumerable items)
        {
            DataTable tb = new DataTable();
            System.Reflection.PropertyInfo[] props = null;
            foreach (var item in items)
            {
                if (props == null)
                {
                    // Read once, from the first item, and reused for every later row.
                    props = item.GetType().GetProperties();
                    foreach (var prop in props)
                    {
                        // Columns are added by name only, so they get the DataTable default type,
                        // string.
                        tb.Columns.Add(prop.Name);
                    }
                }
                var r = tb.NewRow();
                foreach (var prop in props)
                {
                    // Each property value is read by reflection and stored under the column of the
                    // same name.
                    r[prop.Name] = prop.GetValue(item, null);
                }
                tb.Rows.Add(r);
            }

            return tb;
        }
    }
}
