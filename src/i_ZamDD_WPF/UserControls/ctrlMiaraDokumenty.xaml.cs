/*
 * Provides a document filter panel. Ustaw opens a connection and fills the warehouse, category and
 * flag pickers, plus a fixed list of document kinds; choosing a kind reloads the document-type
 * picker with that kind's symbols. ToSQL turns the current selections and the date picker's
 * condition into a SQL subquery fragment that sums the base-unit quantity of positions on open
 * documents for the outer query's item. ToJson and FromJson save and restore the selections as a
 * dictionary of lists keyed by picker name, and WybierzFiltry applies a saved criteria string.
 * FromJson matches saved IDs against the pickers' ItemsSource, so Ustaw must have filled the
 * pickers first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using i_ZamDD_WPF.Wspolne;
using System.Data.SqlClient;
using Pomocne;
using DlaNexo_WPF.ViewModels;
using Newtonsoft.Json;

namespace i_ZamDD_WPF.UserControls
{
    /// <summary>
    /// Interaction logic for ctrlMiaraDokumenty.xaml
    /// </summary>
    public partial class ctrlMiaraDokumenty : UserControl
    {
        /// <summary>
        /// Set by Ustaw. The kind-selection handler opens its own connections with it, so the type
        /// picker cannot load before Ustaw has run.
        /// </summary>
        public string SconStr
        {
            get;
            set;
        }

        /// <summary>
        /// Rebuilt by ToJson with one list per picker. FromJson replaces it with the deserialized
        /// dictionary, so it holds the last saved or loaded state.
        /// </summary>
        public Dictionary<string, List<MyComboBoxList>> UstawieniaDokumentow
        {
            get;
            set;
        }

        /// <summary>
        /// This and the list properties below are recreated on every ToJson call and hold only the
        /// selections captured at that moment.
        /// </summary>
        public List<MyComboBoxList> ListaWybranychMagazynow
        {
            get;
            set;
        }

        public List<MyComboBoxList> ListaWybranychTypowDokumentow
        {
            get;
            set;
        }

        public List<MyComboBoxList> ListaWybranyRodzajDokumentow
        {
            get;
            set;
        }

        public List<MyComboBoxList> ListaWybranaKategoriaDokumentow
        {
            get;
            set;
        }

        public List<MyComboBoxList> ListaWybranaFlagaDokumentow
        {
            get;
            set;
        }

        public ctrlMiaraDokumenty()
        {
            InitializeComponent();

            // Both bounds start at today. "dok.DataWprowadzenia" uses the dok alias that ToSQL
            // declares, so the control's Warunek can be appended to that query as is.
            ctrl_WyborDaty _WyborDaty = new ctrl_WyborDaty(DateTime.Today, DateTime.Today, "dok.DataWprowadzenia", 0, true, false);
            _WyborDaty.Name = "DataWprowadzenia";
            // ToSQL, ToJson and FromJson reach this control as DockData.Children[0], so it must
            // stay the first child of DockData.
            DockData.Children.Add(_WyborDaty);
        }

        public void Ustaw(string CS)
        {
            SconStr = CS;
            // ID 0 is a placeholder. Selecting it falls into no case of
            // radCBRodzDok_SelectionChanged, so the type picker keeps whatever it held before.
            List<MyComboBoxList> Rodzaj = new List<MyComboBoxList>() { new MyComboBoxList() { ID = 0, Name = "(Wybierz)" },
                                                                       new MyComboBoxList() { ID = 1, Name = "Dokumenty przyjęcia" },
                                                                       new MyComboBoxList() { ID = 2, Name = "Dokumenty sprzedaży" },
                                                                       new MyComboBoxList() { ID = 3, Name = "Dokumenty wydania" },
                                                                       new MyComboBoxList() { ID = 4, Name = "Dokumenty zakupu" },
                                                                       new MyComboBoxList() { ID = 5, Name = "Dokumenty zamówienia" },
                                                                       new MyComboBoxList() { ID = 6, Name = "Dokumenty zlecenia" }
                                                                     };
            using (SqlConnection conn = new System.Data.SqlClient.SqlConnection(CS))
            {
                radCBRodzDok.ItemsSource = Rodzaj;
                conn.Open();
                // One open connection serves all three loads. The using block also disposes it if
                // a load throws before Close.
                PomocneAutoCompleteBox.ZasilKontrolkeMagazynu(ref radCBMagazyny, conn);
                PomocneAutoCompleteBox.ZasilKontrolke(ref radCBKategoria, conn, "SELECT Id , Nazwa FROM ModelDanychContainer.KategorieDokumentow", "Id", "Nazwa");
                PomocneAutoCompleteBox.ZasilKontrolke(ref radCBFlaga, conn, "SELECT Id , Nazwa FROM ModelDanychContainer.FlagiWlasne", "Id", "Nazwa");

                conn.Close();
            }


        }

        /// <summary>
        /// The result opens with "(" and never closes it, so it is an unfinished expression;
        /// further text must follow. It refers to Tw.Id and Magazyny.Id, which the surrounding
        /// query must supply.
        /// </summary>
        public string ToSQL()
        {
            // Only positions on documents whose status has Zamkniety null or 0 are counted, and
            // ISNULL turns an empty sum into 0. Warehouses assigned to the current user in
            // MagazynProfile are excluded; the user is looked up through SharedIdUsera as
            // Osoba_Id.
            string sqlWhere = "(SELECT isnull(SUM(IloscWJednostceBazowej),0)\r\n" +
             "             FROM ModelDanychContainer.PozycjeDokumentu AS poz WITH (NOLOCK) \r\n" +
             "             JOIN ModelDanychContainer.Dokumenty AS dok WITH (NOLOCK) ON dok.Id = poz.Dokument_Id\r\n" +
             "             JOIN [ModelDanychContainer].[StatusyDokumentow] sd  WITH (NOLOCK) on dok.[StatusDokumentuId] = sd.[Id] AND IsNull(sd.[Zamkniety],0) = 0 \r\n" +
             "             WHERE poz.AsortymentAktualnyId = Tw.Id AND Magazyny.Id NOT IN (SELECT Magazyn_Id FROM ModelDanychContainer.MagazynProfile WHERE Uzytkownik_Id = " + "(SELECT id FROM ModelDanychContainer.Uzytkownicy WHERE Osoba_Id=" + LogowanieNexoLauncherViewModel.SharedIdUsera + "))";

            // A position matches when either its own warehouse or its document's warehouse was
            // chosen. For example, IDs 3 and 7 add " AND (poz.MagazynId IN (3,7) OR dok.MagazynId
            // IN (3,7))". Each Count() > 0 check also keeps Aggregate from running on an empty
            // sequence, where it would throw.
            if (radCBMagazyny.SelectedItems.Cast<MyComboBoxList>().Count() > 0)
            {
                sqlWhere += " AND (poz.MagazynId " + " IN (" + radCBMagazyny.SelectedItems.Cast<MyComboBoxList>().Select(z => z.ID.ToString()).Aggregate((a, b) => a + "," + b) + ")";
                sqlWhere += " OR dok.MagazynId " + " IN (" + radCBMagazyny.SelectedItems.Cast<MyComboBoxList>().Select(z => z.ID.ToString()).Aggregate((a, b) => a + "," + b) + ")";
                sqlWhere += ")";
            }
            if (radCBKategoria.SelectedItems.Cast<MyComboBoxList>().Count() > 0) { sqlWhere += " AND dok.KategoriaDokumentuId" + " IN (" + radCBKategoria.SelectedItems.Cast<MyComboBoxList>().Select(z => z.ID.ToString()).Aggregate((a, b) => a + "," + b) + ")"; }
            // Types are filtered by symbol text, not by ID, because type IDs repeat across kinds.
            // Names are quoted and their single quotes doubled, so PZ and WZ give "Symbol IN
            // ('PZ','WZ')".
            if (radCBTypDok.SelectedItems.Cast<MyComboBoxList>().Count() > 0) { sqlWhere += " AND dok.KonfiguracjaId" + " IN (SELECT Id from ModelDanychContainer.Konfiguracje WITH (NOLOCK) WHERE Symbol IN ('" + radCBTypDok.SelectedItems.Cast<MyComboBoxList>().Select(z => (z.Name ?? "").Replace("'", "''")).Aggregate((a, b) => a + "','" + b) + "'))"; }
            if (radCBFlaga.SelectedItems.Cast<MyComboBoxList>().Count() > 0) { sqlWhere += " AND dok.Dokument_FlagaWlasna_Id" + " IN (" + radCBFlaga.SelectedItems.Cast<MyComboBoxList>().Select(z => z.ID.ToString()).Aggregate((a, b) => a + "," + b) + ")"; }

            object fd = FindDescendant(this, "DataWprowadzenia");
            try
            {
                // If the first child is not a ctrl_WyborDaty, the cast yields null and the empty
                // catch leaves the query without a date condition.
                sqlWhere += (DockData.Children[0] as ctrl_WyborDaty).Warunek;
            }
            catch { }


            return sqlWhere;
        }
        /// <summary>
        /// Searches the visual tree depth first and returns the first element, the start element
        /// included, whose Name equals name, or null. Only visual children are walked, so elements
        /// not yet placed in the visual tree are not found.
        /// </summary>
        private static DependencyObject FindDescendant(DependencyObject parent, string name)
        {
            FrameworkElement fe = parent as FrameworkElement;
            if (fe != null && fe.Name == name) return parent;

            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                DependencyObject result = FindDescendant(child, name);
                if (result != null)
                    return result;
            }

            return null;
        }

        /// <summary>
        /// Produces an object such as {"Magazyny":[...],"Flagi":[...],...}, with each picker's
        /// selected MyComboBoxList items serialized. Typy holds only the types loaded for the kind
        /// selected at that moment. Daty holds one entry from the date control, or none if reading
        /// it fails.
        /// </summary>
        public string ToJson()
        {
            UstawieniaDokumentow = new Dictionary<string, List<MyComboBoxList>>();
            ListaWybranychMagazynow = new List<MyComboBoxList>();
            ListaWybranaFlagaDokumentow = new List<MyComboBoxList>();
            ListaWybranaKategoriaDokumentow = new List<MyComboBoxList>();
            ListaWybranychTypowDokumentow = new List<MyComboBoxList>();
            ListaWybranyRodzajDokumentow = new List<MyComboBoxList>();

            List<MyComboBoxList> _Daty = new List<MyComboBoxList>();
            string json;

            foreach (object Ms in radCBFlaga.SelectedItems)
            {
                // as returns null for an item of another type, and that null is added to the list
                // unchanged.
                MyComboBoxList _ms = Ms as MyComboBoxList;
                ListaWybranaFlagaDokumentow.Add(_ms);
            }

            foreach (object Ms in radCBKategoria.SelectedItems)
            {
                MyComboBoxList _ms = Ms as MyComboBoxList;
                ListaWybranaKategoriaDokumentow.Add(_ms);
            }

            foreach (object Ms in radCBTypDok.SelectedItems)
            {
                MyComboBoxList _ms = Ms as MyComboBoxList;
                ListaWybranychTypowDokumentow.Add(_ms);
            }

            foreach (object Ms in radCBRodzDok.SelectedItems)
            {
                MyComboBoxList _ms = Ms as MyComboBoxList;
                ListaWybranyRodzajDokumentow.Add(_ms);
            }

            foreach (object Ms in radCBMagazyny.SelectedItems)
            {
                MyComboBoxList _ms = Ms as MyComboBoxList;
                ListaWybranychMagazynow.Add(_ms);
            }

            try
            {
                _Daty.Add((DockData.Children[0] as ctrl_WyborDaty).PobierzUstawieniaKontrolki());
            }
            catch { }

            // These keys must match the names FromJson compares against; any key FromJson does not
            // know is skipped on load.
            UstawieniaDokumentow.Add("Magazyny", ListaWybranychMagazynow);
            UstawieniaDokumentow.Add("Flagi", ListaWybranaFlagaDokumentow);
            UstawieniaDokumentow.Add("Kategorie", ListaWybranaKategoriaDokumentow);
            UstawieniaDokumentow.Add("Rodzaje", ListaWybranyRodzajDokumentow);
            UstawieniaDokumentow.Add("Daty", _Daty);
            UstawieniaDokumentow.Add("Typy", ListaWybranychTypowDokumentow);

            json = JsonConvert.SerializeObject(UstawieniaDokumentow);

            return json;
        }

        /// <summary>
        /// Entries are handled in the order they appear in the JSON. Each saved item is found by ID
        /// in the picker's ItemsSource. Single throws if the ID is missing or duplicated, and a
        /// null ItemsSource, or one that is not a List&lt;MyComboBoxList&gt;, throws a
        /// NullReferenceException; both reach the caller.
        /// </summary>
        public void FromJson(string Json)
        {
            UstawieniaDokumentow = JsonConvert.DeserializeObject<Dictionary<string, List<MyComboBoxList>>>(Json);

            foreach (var wpis in UstawieniaDokumentow)
            {
                if (wpis.Key == "Magazyny")
                {
                    foreach (var item in wpis.Value)
                    {
                        // Convert.ToInt32 compares the saved ID as an int, which also covers IDs
                        // that come back from the JSON in another numeric form.
                        radCBMagazyny.SelectedItem = (radCBMagazyny.ItemsSource as List<MyComboBoxList>).Where(x => (x.ID == Convert.ToInt32(item.ID))).Single();
                    }
                }
                if (wpis.Key == "Flagi")
                {
                    foreach (var item in wpis.Value)
                    {
                        radCBFlaga.SelectedItem = (radCBFlaga.ItemsSource as List<MyComboBoxList>).Where(x => (x.ID == Convert.ToInt32(item.ID))).Single();
                    }
                }
                if (wpis.Key == "Kategorie")
                {
                    foreach (var item in wpis.Value)
                    {
                        radCBKategoria.SelectedItem = (radCBKategoria.ItemsSource as List<MyComboBoxList>).Where(x => (x.ID == Convert.ToInt32(item.ID))).Single();
                    }
                }
                if (wpis.Key == "Rodzaje")
                {
                    foreach (var item in wpis.Value)
                    {
                        // In JSON written by ToJson, Rodzaje precedes Typy, so the kind is
                        // restored before the type IDs are looked up in radCBTypDok.ItemsSource.
                        radCBRodzDok.SelectedItem = (radCBRodzDok.ItemsSource as List<MyComboBoxList>).Where(x => (x.ID == Convert.ToInt32(item.ID))).Single();
                    }
                }
                if (wpis.Key == "Typy")
                {
                    foreach (var item in wpis.Value)
                    {
                        // Type IDs count from 1 within each kind's list, so a saved ID resolves
                        // against whatever list is loaded at restore time.
                        radCBTypDok.SelectedItem = (radCBTypDok.ItemsSource as List<MyComboBoxList>).Where(x => (x.ID == Convert.ToInt32(item.ID))).Single();
                    }
                }
                if (wpis.Key == "Daty")
                {
                    try
                    {
                        (DockData.Children[0] as ctrl_WyborDaty).UstawDaty(wpis.Value);
                    }
                    catch { }
                }
            }

        }

        /// <summary>
        /// Applies the criteria stored in a row's _Kryteria. A null row or an empty string leaves
        /// the current selections untouched. Any exception from FromJson, such as bad JSON or an
        /// unmatched ID, is swallowed, which can leave only some pickers restored.
        /// </summary>
        internal void WybierzFiltry(__i_ZamDD_Zapytanie wybranyWiersz)
        {
            try
            {
                if (wybranyWiersz != null)
                {
                    if (!string.IsNullOrEmpty(wybranyWiersz._Kryteria))
                    {
                        this.FromJson(wybranyWiersz._Kryteria);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// For kinds 1 to 6, the type picker is emptied, its selection cleared, and a constant list
        /// of symbols for that kind is loaded through a fresh connection to SconStr.
        /// </summary>
        private void radCBRodzDok_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            int iWybr = -1;
            string sql = "";
            // With nothing selected, or an item that is not a MyComboBoxList, the cast gives null
            // and the caught exception leaves iWybr at -1. The switch maps -1 to 0, which no case
            // handles.
            try { iWybr = (radCBRodzDok.SelectedItem as MyComboBoxList).ID; } catch { }
            switch (iWybr == -1 ? 0 : iWybr)
            {
                case 1:
                    {
                        radCBTypDok.ItemsSource = new List<MyComboBoxList>();
                        radCBTypDok.SelectedItems = null;
                        using (SqlConnection conn = new System.Data.SqlClient.SqlConnection(this.SconStr))
                        {
                            // A new SqlConnection starts Closed, so Open always runs here; the
                            // state checks in the other cases behave the same way.
                            if (conn.State == System.Data.ConnectionState.Closed) { conn.Open(); }
                            // The query returns only constant rows and reads no table; it goes
                            // through the database because ZasilKontrolke loads pickers from a
                            // query. These Ids are what ToJson saves and FromJson matches, so
                            // renumbering them breaks saved criteria for this kind.
                            sql = "select '1' AS Id, 'PW' AS Nazwa UNION " +
                                  "  select '2' AS Id, 'MP' AS Nazwa UNION " +
                                  "               select '3' AS Id, 'PV' AS Nazwa UNION " +
                                  "       select '4' AS Id, 'PZ' AS Nazwa  UNION " +
                                  "        select '5' AS Id, 'KPZ'    ";
                            PomocneAutoCompleteBox.ZasilKontrolke(ref radCBTypDok, conn, sql, "Id", "Nazwa");
                            if (conn.State == System.Data.ConnectionState.Open) { conn.Close(); }
                        }
                        break;
                    }

                case 2:
                    {
                        radCBTypDok.ItemsSource = new List<MyComboBoxList>();
                        radCBTypDok.SelectedItems = null;
                        using (SqlConnection conn = new System.Data.SqlClient.SqlConnection(this.SconStr))
                        {
                            if (conn.State == System.Data.ConnectionState.Closed) { conn.Open(); }
                            // Ids restart at 1 for every kind, so Id 1 means PW under kind 1 but
                            // FS here.
                            sql = "select '1' AS Id, 'FS' AS Nazwa UNION " +
                                                 "select '2' AS Id, 'KFS' AS Nazwa UNION " +
                                                 "select '3' AS Id, 'PA' AS Nazwa UNION " +
                                                 "    select '4' AS Id, 'PI' AS Nazwa  ";

                            PomocneAutoCompleteBox.ZasilKontrolke(ref radCBTypDok, conn, sql, "Id", "Nazwa");


                            if (conn.State == System.Data.ConnectionState.Open) { conn.Close(); }
                        }
                        break;
                    }

                case 3:
                    {
                        radCBTypDok.ItemsSource = new List<MyComboBoxList>();
                        radCBTypDok.SelectedItems = null;
                        using (SqlConnection conn = new System.Data.SqlClient.SqlConnection(this.SconStr))
                        {
                            if (conn.State == System.Data.ConnectionState.Closed) { conn.Open(); }
                            // MP appears both here and under kind 1, each list with its own Id.
                            sql = "select '1' AS Id, 'MP' AS Nazwa UNION " +
                                                 "select '2' AS Id, 'WV'  AS Nazwa UNION " +
                                                 " select '3' AS Id, 'WZ' AS Nazwa UNION " +
                                                 "        select '4' AS Id, 'RW'    UNION " +
                                                 "        select '5' AS Id, 'MV' UNION " +
                                                 "        select '6' AS Id, 'KWZ'       ";

                            PomocneAutoCompleteBox.ZasilKontrolke(ref radCBTypDok, conn, sql, "Id", "Nazwa");
                            if (conn.State == System.Data.ConnectionState.Open) { conn.Close(); }
                        }
                        break;
                    }

                case 4:
                    {
                        radCBTypDok.ItemsSource = new List<MyComboBoxList>();
                        radCBTypDok.SelectedItems = null;
                        using (SqlConnection conn = new System.Data.SqlClient.SqlConnection(this.SconStr))
                        {
                            if (conn.State == System.Data.ConnectionState.Closed) { conn.Open(); }
                            sql = "select '1' AS Id, 'NK' AS Nazwa UNION " +
                                 "                     select '2' AS Id, 'FZ' AS Nazwa UNION " +
                                         "               select '3' AS Id, 'RR' AS Nazwa  ";


                            PomocneAutoCompleteBox.ZasilKontrolke(ref radCBTypDok, conn, sql, "Id", "Nazwa");
                            if (conn.State == System.Data.ConnectionState.Open) { conn.Close(); }
                        }
                        break;
                    }
                case 5:
                    {
                        radCBTypDok.ItemsSource = new List<MyComboBoxList>();
                        radCBTypDok.SelectedItems = null;
                        using (SqlConnection conn = new System.Data.SqlClient.SqlConnection(this.SconStr))
                        {
                            if (conn.State == System.Data.ConnectionState.Closed) { conn.Open(); }
                            sql = "select '1' AS Id, 'ZK' AS Nazwa Union select '2' AS Id, 'FP' AS Nazwa ";



                            PomocneAutoCompleteBox.ZasilKontrolke(ref radCBTypDok, conn, sql, "Id", "Nazwa");
                            if (conn.State == System.Data.ConnectionState.Open) { conn.Close(); }
                        }
                        break;
                    }
                case 6:
                    {
                        radCBTypDok.ItemsSource = new List<MyComboBoxList>();
                        radCBTypDok.SelectedItems = null;
                        using (SqlConnection conn = new System.Data.SqlClient.SqlConnection(this.SconStr))
                        {
                            if (conn.State == System.Data.ConnectionState.Closed) { conn.Open(); }
                            // These Ids are used exactly as written; FromJson has to find the same
                            // values in ItemsSource to restore a saved selection for this kind.
                            sql = "select '14' AS Id, 'ZD' AS Nazwa UNION " +
                                 "select '15' AS Id, 'ZM' AS Nazwa UNION " +
                                         "select '16' AS Id, 'ZR' AS Nazwa ";


                            PomocneAutoCompleteBox.ZasilKontrolke(ref radCBTypDok, conn, sql, "Id", "Nazwa");
                            if (conn.State == System.Data.ConnectionState.Open) { conn.Close(); }
                        }
                        break;
                    }

            }
        }
    }
}
