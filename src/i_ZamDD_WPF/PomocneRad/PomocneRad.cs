/*
 * Fills and queries Telerik combo and autocomplete boxes from SQL Server, reads typed values from
 * data readers, supplies Polish texts for grid filtering and keeps a list of Telerik themes. The
 * fill methods run a query on a connection the caller has already opened. SqlDataHelper turns each
 * row into a Pomocne.MyComboBoxList with an integer ID and a string Name. The objects are then
 * either added to the box's Items or handed over as a list to its ItemsSource. The select and
 * remove helpers then work on those objects by position, ID or string form. TelerikRadComboBox
 * offers the same helpers and passes removal on to PomocneComboBox.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Telerik.Windows.Controls;
using System.Data.SqlClient;
using System.Data;
using Telerik.Windows.Controls.GridView;
using System.Windows.Controls;
using System.Windows;
using System.Runtime.InteropServices;

namespace PomocneRad
{
    public class PomocneComboBox
    {
        //zasilanie kontrolki listą danych
        /// <param name="sValue">Nazwa pola danych</param>
        /// <param name="sName">Nazwa kolumny zwrocona w SQL</param>
        public static void ZasilKontrolke(ref Telerik.Windows.Controls.RadComboBox Lista, SqlConnection myConn, string sSQL, string sValue = "Value", string sName = "Name")
        {
            try
            {
                // Items.Clear and Items.Add throw InvalidOperationException while the box has an
                // ItemsSource, so this method suits only boxes filled through Items. That
                // exception, like any SQL or reader error, ends in the empty catch and leaves the
                // box with whatever rows were added so far.
                if (Lista.Items.Count > 0)
                    Lista.Items.Clear();
                // ExecuteReader needs myConn to be open already; the connection is neither opened
                // nor closed here, so its lifetime stays with the caller.
                using (SqlCommand cmd = new SqlCommand(sSQL, myConn))
                {
                    using (IDataReader rdr = cmd.ExecuteReader())
                    {
                        while (rdr.Read())
                        {
                            // SqlDataHelper looks up sValue and sName by column name, so both must
                            // match names returned by sSQL; with the defaults the query must
                            // return columns named Value and Name. A NULL ID becomes 0 and a NULL
                            // name an empty string.
                            Pomocne.MyComboBoxList mcombo = new Pomocne.MyComboBoxList()
                            {
                                ID = SqlDataHelper.GetInt(rdr, sValue),
                                Name = SqlDataHelper.GetString(rdr, sName)
                            };
                            Lista.Items.Add(mcombo);
                        }
                    }
                }
            }
            catch { }
            finally { }
        }
        /// <summary>
        /// zasilanie kontrolki AutocoomleteBox listą magazynów dla usera
        /// </summary>
        public static void pobierzMagazynyCB(string idUsera, ref Telerik.Windows.Controls.RadAutoCompleteBox Lista, SqlConnection conn)
        {
            try
            {
                // Lists warehouses not already linked in MagazynProfile to the user whose Osoba_Id
                // is idUsera. For a null idUsera the parameter is DBNull, so the Osoba_Id
                // comparison matches no user, the NOT IN set is empty and every warehouse is
                // listed. The scalar subquery must yield at most one user; more rows make SQL
                // Server raise an error, which the catch swallows.
                string SQL = "SELECT Id, Symbol " +
                    "FROM ModelDanychContainer.Magazyny " +
                    "WHERE " +
                    "Id NOT IN (SELECT Magazyn_Id FROM ModelDanychContainer.MagazynProfile WHERE Uzytkownik_Id=(SELECT id FROM ModelDanychContainer.Uzytkownicy " +
                                                                                  "WHERE Osoba_Id=@idUsera)) ORDER BY Id";

                using (SqlCommand cmd = new SqlCommand(SQL, conn))
                {
                    // DBNull.Value stands in for null because a SqlParameter whose Value is null
                    // counts as not supplied and the command would fail.
                    cmd.Parameters.AddWithValue("@idUsera", (object)idUsera ?? DBNull.Value);
                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        List<Pomocne.MyComboBoxList> listObjects = new List<Pomocne.MyComboBoxList>();
                        if (reader.HasRows)
                        {
                            while (reader.Read())
                            {
                                Pomocne.MyComboBoxList mcombo = new Pomocne.MyComboBoxList();
                                // A NULL Id makes Convert.ToInt32 throw, since DBNull cannot
                                // convert to Int32; the catch then leaves the earlier ItemsSource
                                // untouched.
                                mcombo.ID = Convert.ToInt32(reader["Id"]);
                                mcombo.Name = reader["Symbol"].ToString();
                                listObjects.Add(mcombo);
                            }
                        }
                        // ItemsSource receives a new list even when the reader has no rows, so an
                        // empty result replaces the previous choices with none.
                        Lista.ItemsSource = listObjects;
                        reader.Close();
                    }
                }
            }
            catch { }

        }
        //zasilanie kontrolki listą danych
        /// <summary>
        /// Zasilanie kontrolki z magazynami z uwzględnieniem listy magazynów użytkownika
        /// </summary>
        /// <param name="sValue">Nazwa pola danych</param>
        /// <param name="sName">Nazwa kolumny zwrocona w SQL</param>
        public static void ZasilKontrolkeMagazynyZamDD(string idUsera, ref Telerik.Windows.Controls.RadComboBox Lista, SqlConnection myConn, string sValue = "Value", string sName = "Name")
        {
            // Same warehouse filter as pobierzMagazynyCB but returning Nazwa. The query's columns
            // are Id and Nazwa, so sValue and sName must name those for the reader lookups to
            // succeed.
            string SQL = "SELECT Id, Nazwa FROM ModelDanychContainer.Magazyny WHERE Id NOT IN (" +
                        "SELECT Magazyn_Id FROM ModelDanychContainer.MagazynProfile " +
                        "WHERE Uzytkownik_Id=(SELECT id FROM ModelDanychContainer.Uzytkownicy " +
                        "WHERE Osoba_Id=@idUsera)) ORDER BY Id";
            ZasilKontrolkeZamDD(ref Lista, myConn, SQL, sValue, sName, new SqlParameter("@idUsera", (object)idUsera ?? DBNull.Value));
        }
        //zasilanie kontrolki listą danych
        /// <param name="sValue">Nazwa pola danych</param>
        /// <param name="sName">Nazwa kolumny zwrocona w SQL</param>
        public static void ZasilKontrolkeZamDD(ref Telerik.Windows.Controls.RadComboBox Lista, SqlConnection myConn, string sSQL, string sValue = "Value", string sName = "Name")
        {
            // A null parameter makes the private overload run sSQL with no parameters, so sSQL
            // must be complete text.
            ZasilKontrolkeZamDD(ref Lista, myConn, sSQL, sValue, sName, null);
        }
        /// <summary>
        /// Unlike ZasilKontrolke, this builds the whole list first and then binds it through
        /// ItemsSource, so later calls can refill the same box by replacing the list.
        /// </summary>
        private static void ZasilKontrolkeZamDD(ref Telerik.Windows.Controls.RadComboBox Lista, SqlConnection myConn, string sSQL, string sValue, string sName, SqlParameter parametr)
        {
            try
            {
                // Items must be empty before ItemsSource is assigned, because WPF rejects an
                // ItemsSource while Items holds entries. Items filled by an earlier ItemsSource
                // cannot be cleared and need not be: the new ItemsSource replaces them.
                if (Lista.ItemsSource == null && Lista.Items.Count > 0)
                    Lista.Items.Clear();
                List<Pomocne.MyComboBoxList> MyListaComboBox = null;
                using (SqlCommand cmd = new SqlCommand(sSQL, myConn))
                {
                    // The parameter joins this command's collection, and SqlClient throws
                    // ArgumentException when one SqlParameter instance is added to a second
                    // collection, so every call needs a new SqlParameter, as
                    // ZasilKontrolkeMagazynyZamDD creates.
                    if (parametr != null)
                        cmd.Parameters.Add(parametr);
                    using (IDataReader rdr = cmd.ExecuteReader())
                    {
                        MyListaComboBox = new List<Pomocne.MyComboBoxList>();
                        while (rdr.Read())
                        {
                            MyListaComboBox.Add(new Pomocne.MyComboBoxList()
                            {
                                ID = SqlDataHelper.GetInt(rdr, sValue),
                                Name = SqlDataHelper.GetString(rdr, sName)
                            });
                        }
                        // Assignment follows the full read, so a failure partway through leaves
                        // the earlier ItemsSource in place.
                        Lista.ItemsSource = MyListaComboBox;
                    }
                }
            }
            catch { }
            finally { }
        }
        /// <summary>
        /// Dodanie pojedyńczej pozycji do kontrolki
        /// </summary>
        public static void DodajElement(ref Telerik.Windows.Controls.RadComboBox Lista, int iValue, string sName)
        {
            // Adds straight to Items, so it throws InvalidOperationException on a box filled
            // through ItemsSource by ZasilKontrolkeZamDD; an ID already present is added again.
            Pomocne.MyComboBoxList mcombo = new Pomocne.MyComboBoxList
            {
                ID = iValue,
                Name = sName
            };
            Lista.Items.Add(mcombo);
        }
        public static void DodajElement(ref Telerik.Windows.Controls.RadComboBox Lista, string sValue, string sName)
        {
            try
            {
            }
            catch { }
        }
        /// <summary>
        /// Usunięcie pojedyńczej pozycji z kontrolki
        /// </summary>
        public static void UsunElement(ref Telerik.Windows.Controls.RadComboBox Lista, int iWybrany)
        {
            // The other items are kept as they are and put back into the same box.
            List<object> temp = new List<object>();
            // Items are copied in order, skipping index iWybrany; an index outside 0 to Count-1
            // removes nothing. Example: items A, B, C with iWybrany 1 are rebuilt as A, C.
            for (int i = 0; i < Lista.Items.Count; i++)
            {
                if (i != iWybrany)
                {
                    temp.Add(Lista.Items[i]);
                }
            }
            // Clearing and re-adding keeps the remaining objects in their old order; like the
            // other Items edits, it throws on a box bound through ItemsSource, and nothing here
            // catches that.
            Lista.Items.Clear();
            foreach (object element in temp)
                Lista.Items.Add(element);
        }
        /// <summary>
        /// Ustawienie wybranego elementu na podstawie wartości 
        /// </summary>
        public static void UstawWybrany(ref Telerik.Windows.Controls.RadComboBox Lista, int iValue)
        {
            for (int i = 0; i < Lista.Items.Count; i++)
            {
                // Each item is cast to MyComboBoxList, so any other item type throws
                // InvalidCastException. The first item with a matching ID wins, and with no match
                // the selection is left unchanged.
                if (((Pomocne.MyComboBoxList)Lista.Items[i]).ID == iValue)
                {
                    Lista.SelectedIndex = i;
                    return;
                }
            }
        }
        public static void UstawWybrany(ref Telerik.Windows.Controls.RadComboBox Lista, string sTekst)
        {
        }
        public static void UstawWybranyT(ref Telerik.Windows.Controls.RadComboBox Lista, string sTekst)
        {
        }
        /// <summary>
        /// Ustawienie wybranego elementu na podstawie nazwy wiersza (zawartość równa sTekst)
        /// </summary>
        public static void UstawWybranyTekst(ref Telerik.Windows.Controls.RadComboBox Lista, string sTekst, bool bPelny=false)
        {
            // Items are compared through Convert.ToString, that is their ToString result. With
            // bPelny the text must be equal; otherwise the first item whose text contains sTekst
            // is chosen. So an empty sTekst selects index 0 when the box has items, and a null
            // sTekst makes Contains throw ArgumentNullException. With no match the selection
            // stays.
            for (int i = 0; i < Lista.Items.Count; i++)
            {
                if (bPelny)
                {
                    if (Convert.ToString(Lista.Items[i])==sTekst)
                    {
                        Lista.SelectedIndex = i;
                        return;
                    }
                }
                else
                {
                    if (Convert.ToString(Lista.Items[i]).Contains(sTekst))
                    { 
                        Lista.SelectedIndex = i;
                        return;
                    }
                }
            }
        }        
    }
    /// <summary>
    /// Kontrolki typu RadComboBox
    /// </summary>
    public class TelerikRadComboBox
    {
        //zasilanie kontrolki listą danych
        /// <param name="sValue">Nazwa pola danych</param>
        /// <param name="sName">Nazwa kolumny zwrocona w SQL</param>
        public static void ZasilKontrolke(ref RadComboBox Lista, SqlConnection myConn, string sSQL, string sValue = "Value", string sName = "Name")
        {
            // Same Items-based fill as PomocneComboBox.ZasilKontrolke, with the same column-name
            // rules, the same failure on a box bound through ItemsSource and the same swallowed
            // errors.
            try
            {
                if (Lista.Items.Count > 0)
                    Lista.Items.Clear();
               
                using (SqlCommand cmd = new SqlCommand(sSQL, myConn))
                {
                    using (IDataReader rdr = cmd.ExecuteReader())
                    {
                        while (rdr.Read())
                        {
                            Lista.Items.Add(new Pomocne.MyComboBoxList()
                            {
                                ID = SqlDataHelper.GetInt(rdr, sValue),
                                Name = SqlDataHelper.GetString(rdr, sName)
                            });
                        }
                    }
                }
            }
            catch { }
            finally { }
        }
        /// <summary>
        /// Dodanie pojedyńczej pozycji do kontrolki
        /// </summary>
        public static void DodajElement(ref RadComboBox Lista, int iValue, string sName)
        {
            Pomocne.MyComboBoxList mcombo = new Pomocne.MyComboBoxList
            {
                ID = iValue,
                Name = sName
            };
            Lista.Items.Add(mcombo);

        }
        public static void DodajElement(ref RadComboBox Lista, string sValue, string sName)
        {
            try
            {
            }
            catch { }
        }
        /// <summary>
        /// Usunięcie pojedyńczej pozycji z kontrolki
        /// </summary>
        public static void UsunElement(ref RadComboBox Lista, int iWybrany)
        {
            // Removal is shared with PomocneComboBox, so both classes rebuild Items in the same
            // way.
            PomocneComboBox.UsunElement(ref Lista, iWybrany);
        }
        /// <summary>
        /// Ustawienie wybranego elementu na podstawie wartości 
        /// </summary>
        public static void UstawWybrany(ref RadComboBox Lista, int iValue)
        {
            List<Pomocne.MyComboBoxList> MyListaComboBox = new List<Pomocne.MyComboBoxList>();
            // The foreach casts every item to MyComboBoxList, so any other item type throws
            // InvalidCastException before the search starts. The copy holds the same ID and Name
            // at the same indices, so index i in the copy matches index i in Items.
            foreach (Pomocne.MyComboBoxList element in Lista.Items)
            {
                MyListaComboBox.Add(new Pomocne.MyComboBoxList
                {
                    ID = element.ID,
                    Name = element.Name
                });
            }  
            for (int i = 0; i < Lista.Items.Count; i++)
            {
                // The first equal ID sets SelectedIndex and returns; with no match the selection
                // is left unchanged.
                if (Convert.ToInt32(MyListaComboBox[i].ID) == iValue)
                {
                    Lista.SelectedIndex = i;
                    return;
                }
            }
        }
        public static void UstawWybrany(ref RadComboBox Lista, string sTekst)
        {
        }
        public static void UstawWybranyT(ref RadComboBox Lista, string sTekst)
        {
        }
        /// <summary>
        /// Ustawienie wybranego elementu na podstawie nazwy wiersza (zawartość równa sTekst)
        /// </summary>
        public static void UstawWybranyTekst(ref RadComboBox Lista, string sTekst, bool bPelny = false)
        {
            // Same matching as PomocneComboBox.UstawWybranyTekst: equal text with bPelny,
            // otherwise the first item whose ToString contains sTekst.
            for (int i = 0; i < Lista.Items.Count; i++)
            {
                if (bPelny)
                {
                    if (Convert.ToString(Lista.Items[i]) == sTekst)
                    {
                        Lista.SelectedIndex = i;
                        return;
                    }
                }
                else
                {
                    if (Convert.ToString(Lista.Items[i]).Contains(sTekst))
                    {
                        Lista.SelectedIndex = i;
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Zmiana językowa na polskie komunikaty w RadControls
    /// </summary>
    [ComVisible(false)]
    public class GridViewCustomLocalizationManager : LocalizationManager
    {
        public override string GetStringOverride(string key)
        {
            // Keys are matched exactly and case-sensitively. Any key not listed here falls through
            // to the base manager, so all other grid texts come from there.
            switch (key)
            {
                case "GridViewFilterIsEqualTo":
                    return "Równe";
                case "GridViewFilterIsNotEqualTo":
                    return "Nie równe";
                case "GridViewFilterIsLessThan":
                    return "Mniejsze niż";
                case "GridViewFilterIsLessThanOrEqualTo":
                    return "Mniejsze równe";
                case "GridViewFilterIsGreaterThan":
                    return "Większe";
                case "GridViewFilterIsGreaterThanOrEqualTo":
                    return "Większe równe";
                case "GridViewFilterStartsWith":
                    return "Zaczyna się od";
                case "GridViewFilterEndsWith":
                    return "Kończy się ";
                case "GridViewFilterContains":
                    return "Zawiera";
                case "GridViewFilterIsContainedIn":
                    return "Zawiera się w";
                case "GridViewFilterSelectAll":
                    return "Filtr zaznacz wszystko";
                case "GridViewFilterAnd":
                    return "i (AND)";
                case "GridViewFilter":
                    return "Filtr";
                case "GridViewClearFilter":
                    return "Wyczyść filtr";
                case "GridViewFilterShowRowsWithValueThat":
                    return "Pokaż wiersze dla wartości:";
                case "GridViewGroupPanelText":
                    return "Przeciągnij tytaj nagłówek kolumny aby grupować po tej kolumnie";
                case "GridViewSearchPanelTopText":
                    return "Wyszukaj";
                default:
                   return base.GetStringOverride(key);
            }
        }
    }

    /// <summary>
    /// Funkcje ułatwiające odczyt danych z SQL
    /// Each getter looks up the column by name, so a missing column makes GetOrdinal throw
    /// IndexOutOfRangeException. NULL is mapped to a type default (false, null, MinValue, 0,
    /// Guid.Empty or an empty string). Only the Nullable variants let a caller tell NULL apart from
    /// a stored default.
    /// </summary>
    [ComVisible(false)]
    public class SqlDataHelper
    {
        public static bool GetBoolean(IDataReader rdr, string columnName)
        {
            int columnOrdinal = rdr.GetOrdinal(columnName);
            if (rdr.IsDBNull(columnOrdinal))
            {
                return false;
            }
            // Convert.ToBoolean accepts a bit column and also numbers, where any non-zero value
            // gives true; for example 2 gives true.
            return Convert.ToBoolean(rdr[columnOrdinal]);
        }
        public static byte[] GetBytes(IDataReader rdr, string columnName)
        {
            int columnOrdinal = rdr.GetOrdinal(columnName);
            if (rdr.IsDBNull(columnOrdinal))
            {
                return null;
            }
            // The direct cast needs a binary value; any other column type throws
            // InvalidCastException.
            return (byte[])rdr[columnOrdinal];
        }
        public static DateTime GetDateTime(IDataReader rdr, string columnName)
        {
            int columnOrdinal = rdr.GetOrdinal(columnName);
            if (rdr.IsDBNull(columnOrdinal))
            {
                return DateTime.MinValue;
            }
            return (DateTime)rdr[columnOrdinal];
        }
        public static DateTime GetUtcDateTime(IDataReader rdr, string columnName)
        {
            int columnOrdinal = rdr.GetOrdinal(columnName);
            if (rdr.IsDBNull(columnOrdinal))
            {
                return DateTime.MinValue;
            }
            // SpecifyKind only relabels the value as UTC and does not shift it: a stored 12:00
            // comes back as 12:00 UTC. A NULL gives MinValue with Kind Unspecified.
            return DateTime.SpecifyKind((DateTime)rdr[columnOrdinal], DateTimeKind.Utc);
        }
        public static Guid? GetNullableGuid(IDataReader rdr, string columnName)
        {
            int columnOrdinal = rdr.GetOrdinal(columnName);
            if (rdr.IsDBNull(columnOrdinal))
            {
                return null;
            }
            return (Guid)rdr[columnOrdinal];
        }
        public static DateTime? GetNullableDateTime(IDataReader rdr, string columnName)
        {
            int columnOrdinal = rdr.GetOrdinal(columnName);
            if (rdr.IsDBNull(columnOrdinal))
            {
                return null;
            }
            return (DateTime)rdr[columnOrdinal];
        }
        public static DateTime? GetNullableUtcDateTime(IDataReader rdr, string columnName)
        {
            int columnOrdinal = rdr.GetOrdinal(columnName);
            if (rdr.IsDBNull(columnOrdinal))
            {
                return null;
            }
            return DateTime.SpecifyKind((DateTime)rdr[columnOrdinal], DateTimeKind.Utc);
        }
        public static decimal GetDecimal(IDataReader rdr, string columnName)
        {
            int columnOrdinal = rdr.GetOrdinal(columnName);
            if (rdr.IsDBNull(columnOrdinal))
            {
                return 0.00M;
            }
            // Convert.ToDecimal accepts int, float and other numeric columns as well as decimal.
            return (Convert.ToDecimal(rdr[columnOrdinal]));
        }
        public static double GetDouble(IDataReader rdr, string columnName)
        {
            int columnOrdinal = rdr.GetOrdinal(columnName);
            if (rdr.IsDBNull(columnOrdinal))
            {
                return 0;
            }
            // The direct cast needs a SQL float column, which arrives as a boxed double. A real
            // column arrives as a single and throws InvalidCastException.
            return ((double)rdr[columnOrdinal]);
        }
        public static Guid GetGuid(IDataReader rdr, string columnName)
        {
            int columnOrdinal = rdr.GetOrdinal(columnName);
            if (rdr.IsDBNull(columnOrdinal))
            {
                return Guid.Empty;
            }
            return (Guid)rdr[columnOrdinal];
        }
        public static int GetInt(IDataReader rdr, string columnName)
        {
            int columnOrdinal = rdr.GetOrdinal(columnName);
            if (rdr.IsDBNull(columnOrdinal))
            {
                return 0;
            }
            // Convert.ToInt32 accepts any numeric column. A bigint of 3000000000 exceeds Int32 and
            // throws OverflowException, and a decimal 2.5 rounds to even, giving 2.
            return (Convert.ToInt32(rdr[columnOrdinal]));
        }
        public static int? GetNullableInt(IDataReader rdr, string columnName)
        {
            int columnOrdinal = rdr.GetOrdinal(columnName);
            if (rdr.IsDBNull(columnOrdinal))
            {
                return null;
            }
            // Unlike GetInt, this casts directly, so only an int column works; smallint or bigint
            // values throw InvalidCastException.
            return (int)rdr[columnOrdinal];
        }
        public static string GetString(IDataReader rdr, string columnName)
        {
            int columnOrdinal = rdr.GetOrdinal(columnName);
            if (rdr.IsDBNull(columnOrdinal))
            {
                return string.Empty;
            }
            // Non-string values become text through ToString, so numbers and dates follow the
            // current culture.
            return rdr[columnOrdinal].ToString();
        }
    }


    /// <summary>
    /// Themes helpers
    /// </summary>
    public class ThemeClass
    {
        /// <summary>
        /// _list is the cached list that ListaTheme hands out; listTheme is the list ladujListe
        /// builds. After the first load both refer to the same list.
        /// </summary>
        private static List<ThemeClass> _list;
        private static List<ThemeClass> listTheme;
        public int ID { get; set; }
        public string Name { get; set; }
        public Theme Theme { get; set; }

        /// <summary>
        /// Lista Themes
        /// </summary>
        public static List<ThemeClass> ListaTheme
        {
            get
            {
                // The first read builds the list once. Later reads return the same list and the
                // same Theme instances, so a change made by one caller is seen by every other
                // caller.
                if (_list == null)
                {
                    ladujListe();
                    _list = listTheme;
                }
                return _list;
            }
        }
        private static void ladujListe()
        {
            // Fifteen themes are added with IDs 0 to 14 in insertion order, so each ID equals its
            // index in ListaTheme; for example ListaTheme[3] is the Office 2019 entry.
            listTheme = new List<ThemeClass>();
            //To create a strong reference to this object, we need to store it in a class-level variable
            listTheme.Add(new ThemeClass { ID = 0, Name = "Windows 8", Theme = new Windows8Theme() });
            listTheme.Add(new ThemeClass { ID = 1, Name = "Windows 7", Theme = new Windows7Theme() });
            listTheme.Add(new ThemeClass { ID = 2, Name = "Vista", Theme = new VistaTheme() });
            listTheme.Add(new ThemeClass { ID = 3, Name = "Office 2019", Theme = new Office2019Theme() });
            listTheme.Add(new ThemeClass { ID = 4, Name = "Office 2016", Theme = new Office2016Theme() });
            listTheme.Add(new ThemeClass { ID = 5, Name = "Office 2013", Theme = new Office2013Theme() });
            listTheme.Add(new ThemeClass { ID = 6, Name = "Office Silver", Theme = new Office_SilverTheme() });
            listTheme.Add(new ThemeClass { ID = 7, Name = "Office Blue", Theme = new Office_BlueTheme() });
            listTheme.Add(new ThemeClass { ID = 8, Name = "Office Black", Theme = new Office_BlackTheme() });
            listTheme.Add(new ThemeClass { ID = 9, Name = "Crystal", Theme = new CrystalTheme() });
            listTheme.Add(new ThemeClass { ID = 10, Name = "Fluent", Theme = new FluentTheme() });
            listTheme.Add(new ThemeClass { ID = 11, Name = "Green", Theme = new GreenTheme() });
            listTheme.Add(new ThemeClass { ID = 12, Name = "Expression Dark", Theme = new Expression_DarkTheme() });
            listTheme.Add(new ThemeClass { ID = 13, Name = "Transparent", Theme = new TransparentTheme() });
            listTheme.Add(new ThemeClass { ID = 14, Name = "Summer", Theme = new SummerTheme() });
        }
    }
}
