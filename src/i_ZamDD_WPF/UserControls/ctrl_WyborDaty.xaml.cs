/*
 * Builds an SQL date filter for a report query: the user picks a preset period or a custom range,
 * and the control shows the matching dates in two date pickers and keeps the matching SQL
 * condition in Warunek. Preset periods are written against the server's GETDATE(), while the
 * custom range and every picker or AND/OR change go through UstawWarunek, which writes an explicit
 * range from the pickers. The checkbox handlers switch the whole control on and off, and clearing
 * it empties Warunek. PobierzUstawieniaKontrolki and UstawDaty(List) save and restore the
 * selection as MyComboBoxList items, with the custom dates carried as UstawieniaDaty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Telerik.Windows.Controls;

using System.CodeDom;
using System.CodeDom.Compiler;
using System.Xml.Serialization;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using Pomocne;
using NexoHelperClass;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace i_ZamDD_WPF.UserControls
{
    /// <summary>
    /// Interaction logic for ctrl_WyborDaty.xaml
    /// </summary>
    public partial class ctrl_WyborDaty : UserControl
    {
        public string Rodzaj { get; set; }
        /// <summary>
        /// SQL fragment added to an existing WHERE clause. Every form built in this class starts
        /// with AND, and it is empty after lblNapis_Unchecked runs.
        /// </summary>
        public string Warunek { get; set; }
        /// <summary>
        /// Column or expression text that is put verbatim into every condition as the {1}
        /// placeholder, so it must already be valid SQL in the caller's query.
        /// </summary>
        public string Zapytanie { get; set; }

        /// <summary>
        /// index is a list position, not an item ID: in this list position 13 holds ID 17. With -1
        /// there is no selection, the combo stays disabled, UstawDaty matches no case and Warunek
        /// stays null.
        /// </summary>
        public ctrl_WyborDaty(DateTime dataOd, DateTime dataDo, string zapytanie, int index, bool and, bool or)
        {
            InitializeComponent();

            this.radComboWyborDaty.DisplayMemberPath = "Name";
            // UstawDaty picks the case by each item's ID.
            this.radComboWyborDaty.Items.Add(new MyComboBoxList() { ID = 1, Name = "bieżący dzień" });
            this.radComboWyborDaty.Items.Add(new MyComboBoxList() { ID = 2, Name = "bieżący tydzień" });
            this.radComboWyborDaty.Items.Add(new MyComboBoxList() { ID = 3, Name = "bieżący miesiąc" });
            this.radComboWyborDaty.Items.Add(new MyComboBoxList() { ID = 4, Name = "bieżący kwartał" });
            this.radComboWyborDaty.Items.Add(new MyComboBoxList() { ID = 5, Name = "bieżący rok" });
            this.radComboWyborDaty.Items.Add(new MyComboBoxList() { ID = 6, Name = "poprzedni miesiąc" });
            this.radComboWyborDaty.Items.Add(new MyComboBoxList() { ID = 7, Name = "poprzedni i bieżący miesiąc" });
            this.radComboWyborDaty.Items.Add(new MyComboBoxList() { ID = 8, Name = "poprzedni kwartał" });
            this.radComboWyborDaty.Items.Add(new MyComboBoxList() { ID = 9, Name = "poprzedni rok" });
            this.radComboWyborDaty.Items.Add(new MyComboBoxList() { ID = 10, Name = "ostatnie 7 dni" });
            this.radComboWyborDaty.Items.Add(new MyComboBoxList() { ID = 11, Name = "ostatnie 30 dni" });
            this.radComboWyborDaty.Items.Add(new MyComboBoxList() { ID = 12, Name = "ostatnie 60 dni" });
            this.radComboWyborDaty.Items.Add(new MyComboBoxList() { ID = 13, Name = "ostatnie 90 dni" });
            this.radComboWyborDaty.Items.Add(new MyComboBoxList() { ID = 17, Name = "dowolny okres" });
            this.radComboWyborDaty.SelectedIndex = index;            
            Rodzaj = "Data wprowadzenia";
            Zapytanie = zapytanie;
            // The caller's dates fill the pickers; a preset below replaces them, the custom period
            // keeps them.
            this.radDataOd.SelectedValue = dataOd;
            this.radDataDo.SelectedValue = dataDo;
            // The pickers start disabled. Only the custom-range cases enable them.
            this.radDataOd.IsEnabled = false;
            this.radDataDo.IsEnabled = false;
            if (index != -1)
            {
                this.radComboWyborDaty.IsEnabled = true;
            }
            else {
                this.radComboWyborDaty.IsEnabled = false;
            }
            // Runs last because every case reads Zapytanie and the pickers, which are set above.
            UstawDaty();
            
        }
        /// <summary>
        /// Zwraca ustawienie kontrolki
        /// </summary>
        /// <returns></returns>
        internal MyComboBoxList PobierzUstawieniaKontrolki()
        {
           // ID here holds the list position, not the preset's ID, and UstawDaty(List) feeds it
           // straight back into SelectedIndex. Needs a selected item and a date in both pickers;
           // otherwise the cast or .Value throws.
           MyComboBoxList ComboBoxWyboru = new MyComboBoxList() { Name =  (this.radComboWyborDaty.SelectedItem as MyComboBoxList).Name,
           ID = this.radComboWyborDaty.SelectedIndex, Val = new UstawieniaDaty()
           {
              DataDo = this.radDataDo.SelectedDate.Value,
               DataOd = this.radDataOd.SelectedDate.Value,
           } };
            
           
            return ComboBoxWyboru;
        }

        /// <summary>
        /// Any change to a picker rebuilds Warunek as the explicit range, which replaces a preset's
        /// GETDATE() condition even while that preset is still selected.
        /// </summary>
        private void radDataOd_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UstawWarunek();
            Serializuj();
        }
        private void Serializuj() {
        }
        private void radDataDo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UstawWarunek();
            Serializuj();
        }

        /// <summary>
        /// Checking enables the pickers whatever preset is selected, then rebuilds Warunek for the
        /// current selection.
        /// </summary>
        private void lblNapis_Checked(object sender, RoutedEventArgs e)
        {
            radDataOd.IsEnabled = true;
            radDataDo.IsEnabled = true;
            radComboWyborDaty.IsEnabled = true;
            UstawDaty();
        }

        private void lblNapis_Unchecked(object sender, RoutedEventArgs e)
        {
            radDataOd.IsEnabled = false;
            radDataDo.IsEnabled = false;
            radComboWyborDaty.IsEnabled = false;
            // Clearing Warunek drops the date filter. Checking the box again rebuilds it from the
            // selected preset.
            Warunek = string.Empty;
        }

        /// <summary>
        /// UstawWarunek writes the same AND-prefixed range whichever radio button is checked, so
        /// toggling either one rebuilds Warunek from the pickers.
        /// </summary>
        private void rbtnAND_Checked(object sender, RoutedEventArgs e)
        {
            UstawWarunek();
            Serializuj();
        }

        private void rbtnAND_Unchecked(object sender, RoutedEventArgs e)
        {
            UstawWarunek();
            Serializuj();
        }

        private void rbtnOR_Unchecked(object sender, RoutedEventArgs e)
        {
            UstawWarunek();
            Serializuj();
        }

        private void rbtnOR_Checked(object sender, RoutedEventArgs e)
        {
            UstawWarunek();
            Serializuj();
        }
        /// <summary>
        /// Sets no selection and calls no UstawDaty, so Warunek and Zapytanie stay null until a
        /// selection is made or UstawDaty(List) is called. In this list ID 17 is at position 14,
        /// one later than in the other constructor.
        /// </summary>
        public ctrl_WyborDaty() {
            InitializeComponent();
            
            // This list also holds "dowolny dzień"; UstawDaty picks the case by each item's ID.
            this.radComboWyborDaty.Items.Add(new MyComboBoxList() { ID = 1, Name = "bieżący dzień" });
            this.radComboWyborDaty.Items.Add(new MyComboBoxList() { ID = 2, Name = "bieżący tydzień" });
            this.radComboWyborDaty.Items.Add(new MyComboBoxList() { ID = 3, Name = "bieżący miesiąc" });
            this.radComboWyborDaty.Items.Add(new MyComboBoxList() { ID = 4, Name = "bieżący kwartał" });
            this.radComboWyborDaty.Items.Add(new MyComboBoxList() { ID = 5, Name = "bieżący rok" });
            this.radComboWyborDaty.Items.Add(new MyComboBoxList() { ID = 6, Name = "poprzedni miesiąc" });
            this.radComboWyborDaty.Items.Add(new MyComboBoxList() { ID = 7, Name = "poprzedni i bieżący miesiąc" });
            this.radComboWyborDaty.Items.Add(new MyComboBoxList() { ID = 8, Name = "poprzedni kwartał" });
            this.radComboWyborDaty.Items.Add(new MyComboBoxList() { ID = 9, Name = "poprzedni rok" });
            this.radComboWyborDaty.Items.Add(new MyComboBoxList() { ID = 10, Name = "ostatnie 7 dni" });
            this.radComboWyborDaty.Items.Add(new MyComboBoxList() { ID = 11, Name = "ostatnie 30 dni" });
            this.radComboWyborDaty.Items.Add(new MyComboBoxList() { ID = 12, Name = "ostatnie 60 dni" });
            this.radComboWyborDaty.Items.Add(new MyComboBoxList() { ID = 13, Name = "ostatnie 90 dni" });
            this.radComboWyborDaty.Items.Add(new MyComboBoxList() { ID = 14, Name = "dowolny dzień" });
            this.radComboWyborDaty.Items.Add(new MyComboBoxList() { ID = 17, Name = "dowolny okres" });

        }
        /// <summary>
        /// Builds a range from both pickers that takes the last day whole, e.g. "AND col >=
        /// convert(date,'2024-03-01') AND col < DATEADD(DAY, 1, convert(date,'2024-03-31')) ". The
        /// yyyy-MM-dd text converts to date the same way under any SQL Server language setting.
        /// </summary>
        internal void UstawWarunek()
        {
            StringBuilder warunek = new StringBuilder();
            // Unless both pickers hold a date later than DateTime.MinValue, Warunek keeps whatever
            // value it had before.
            if (this.radDataOd.SelectedValue > DateTime.MinValue && this.radDataDo.SelectedValue > DateTime.MinValue)
            {

                warunek.Append(string.Format("{0} {1} >= convert(date,'{2:yyyy-MM-dd}') AND {1} < DATEADD(DAY, 1, convert(date,'{3:yyyy-MM-dd}')) ", "AND" , Zapytanie, this.radDataOd.SelectedValue, this.radDataDo.SelectedValue));

                Warunek = warunek.ToString();
            }
        }

        private void radComboWyborDaty_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UstawDaty();
        }

        /// <summary>
        /// Each case fills the pickers from the local clock for display and writes Warunek against
        /// GETDATE(). The period itself is therefore decided by the database server's clock.
        /// The case is the selected item's ID; no selection gives 0 and matches no case.
        /// </summary>
        private void UstawDaty()
        {
            int idOkresu = (this.radComboWyborDaty.SelectedItem as MyComboBoxList)?.ID ?? 0;

            switch (idOkresu)
            {
                case 1://Biezacy dzien
                    {
                        this.radDataOd.SelectedValue = DateTime.Today;
                        this.radDataDo.SelectedValue = DateTime.Today;
                        // DATEDIFF(DAY, ...) counts midnights crossed, so 0 means the same
                        // calendar day as the server's clock, whatever the time of day.
                        Warunek = string.Format("{0} DATEDIFF(DAY, {1}, getdate())=0",
                            "AND ",
                           Zapytanie);
                    }
                    break;
                case 2://Biezacy tydzien
                    {
                        var culture = System.Globalization.CultureInfo.InvariantCulture;
                        DayOfWeek day = culture.Calendar.GetDayOfWeek(DateTime.Now.Date);
                        // Shifts the week so Monday is 0 and Sunday is 6. On a Wednesday (3) this
                        // gives 2, so Monday is two days back; on a Sunday (0) it gives 6.
                        int dayOfWeek = ((int)day - 1 + 7) % 7;
                        DateTime mondayOfWeek = DateTime.Today.AddDays(-dayOfWeek);
                        DateTime sundayOfWeek = mondayOfWeek.AddDays(6);
                        this.radDataOd.SelectedValue = mondayOfWeek;
                        this.radDataDo.SelectedValue = sundayOfWeek;
                        // Day 0 (1900-01-01) is a Monday, so whole days from it divided by 7 number
                        // the Monday–Sunday weeks the pickers show, whatever the server's DATEFIRST.
                        Warunek = string.Format("{0}  DATEDIFF(DAY, 0, {1})/7 = DATEDIFF(DAY, 0, GETDATE())/7",
                              "AND ",
                              Zapytanie);
                    }
                    break;
                case 3://Biezacy miesiac
                    {
                        DateTime date1 = DateTime.Now.Date;
                        var firstDayOfMonth = new DateTime(date1.Year, date1.Month, 1);
                        // The first of the next month minus one day gives the last day, e.g.
                        // 2024-02-29 in a leap year.
                        var lastDayOfMonth = firstDayOfMonth.AddMonths(1).AddDays(-1);
                        this.radDataOd.SelectedValue = firstDayOfMonth;
                        this.radDataDo.SelectedValue = lastDayOfMonth;

                        Warunek = string.Format("{0}  MONTH({1}) = MONTH(GETDATE()) AND YEAR({1}) = YEAR(GETDATE())",
                            "AND ",
                            Zapytanie);
                    }
                    break;
                case 4://Bieżący Kwartał
                    {
                        DateTime date = DateTime.Now.Date;
                        // For May: (5 - 1) / 3 + 1 = 2, so the first month is 3 * 2 - 2 = 4,
                        // giving April 1 to June 30 after the AddMonths(3).AddDays(-1) below.
                        int thisCalendarQuarter = ((date.Month - 1) / 3) + 1; //zwraca dla lutego 1, dla maja 2 itd

                        DateTime firstDayOfThisQuarter = new DateTime(date.Year,
                        ((3 * thisCalendarQuarter) - 2), 1);

                        DateTime lastDayOfThisQuarter = firstDayOfThisQuarter.AddMonths(3).AddDays(-1);

                        this.radDataOd.SelectedValue = firstDayOfThisQuarter;
                        this.radDataDo.SelectedValue = lastDayOfThisQuarter;
                        Warunek = string.Format("{0} YEAR({1}) = YEAR(GETDATE()) AND DATEPART(q,{1}) = DATEPART(q, GETDATE())",
                            "AND ",
                            Zapytanie);
                    }
                    break;
                case 5://Bieżący Rok
                    {
                        DateTime date = DateTime.Now.Date;

                        DateTime firstDayOfThisCalendarYear = new DateTime(date.Year, 1, 1);
                        DateTime lastDayOfThisCalendarYear = firstDayOfThisCalendarYear.AddYears(1).AddDays(-1);

                        this.radDataOd.SelectedValue = firstDayOfThisCalendarYear;
                        this.radDataDo.SelectedValue = lastDayOfThisCalendarYear;
                        Warunek = string.Format("{0} YEAR({1}) = YEAR(GETDATE())", "AND ",
                           Zapytanie);
                    }
                    break;
                case 6://Poprzedni miesiac
                    {
                        DateTime date = DateTime.Now.Date.AddMonths(-1);
                        var firstDayOfMonth = new DateTime(date.Year, date.Month, 1);
                        var lastDayOfMonth = firstDayOfMonth.AddMonths(1).AddDays(-1);
                        this.radDataOd.SelectedValue = firstDayOfMonth;
                        this.radDataDo.SelectedValue = lastDayOfMonth;
                        // DATEADD(month, -1, ...) is applied in both the MONTH and YEAR checks, so
                        // in January this selects December of the year before.
                        Warunek = string.Format("{0} MONTH({1}) = MONTH(DATEADD(month, -1, GETDATE())) AND YEAR({1}) = YEAR(DATEADD(month, -1, GETDATE()))",
                            "AND ",
                            Zapytanie);
                    }
                    break;
                case 7://Poprzedni i biezacy miesiac
                    {
                        DateTime date = DateTime.Now.Date.AddMonths(-1);
                        var firstDayOfMonth = new DateTime(date.Year, date.Month, 1);
                        // Covers two months from the first of the previous month. For March 2024
                        // that is 2024-02-01 to 2024-03-31. On the SQL side, DATEDIFF 0 is the
                        // current month and 1 is the previous one.
                        var lastDayOfMonth = firstDayOfMonth.AddMonths(2).AddDays(-1);
                        this.radDataOd.SelectedValue = firstDayOfMonth;
                        this.radDataDo.SelectedValue = lastDayOfMonth;
                        Warunek = string.Format("{0} DATEDIFF(MONTH, {1}, GETDATE()) BETWEEN 0 AND 1",
                            "AND ",
                            Zapytanie);
                    }
                    break;
                case 8://Poprzedni kwartał
                    {
                        // Steps back three months and takes that quarter. From February 2024 this
                        // gives November 2023, quarter 4, so the range is 2023-10-01 to
                        // 2023-12-31.
                        DateTime minus3 = DateTime.Now.Date.AddMonths(-3);
                        int thisCalendarQuarter = ((minus3.Month - 1) / 3) + 1; //zwraca dla lutego 1, dla maja 2 itd

                        DateTime firstDayOfThisQuarter = new DateTime(minus3.Year,
                        ((3 * thisCalendarQuarter) - 2), 1);

                        DateTime lastDayOfThisQuarter = firstDayOfThisQuarter.AddMonths(3).AddDays(-1);

                        this.radDataOd.SelectedValue = firstDayOfThisQuarter;
                        this.radDataDo.SelectedValue = lastDayOfThisQuarter;
                        // Both bounds are quarter starts counted from day 0: the previous
                        // quarter's start inclusive, the current quarter's start exclusive. {0}
                        // appears twice, and its second use joins the two comparisons.
                        Warunek = string.Format("{0} {1} >= DATEADD(q, DATEDIFF(q, 0, GETDATE())-1, 0) {0} {1} < DATEADD(q, DATEDIFF(q, 0, GETDATE()), 0)",
                            "AND ",
                            Zapytanie
                        );
                    }
                    break;
                case 9://Poprzedni rok
                    {
                        DateTime minus1 = DateTime.Now.Date.AddYears(-1);
                        DateTime firstDayOfCalendarYear = new DateTime(minus1.Year, 1, 1);
                        DateTime lastDayOfCalendarYear = firstDayOfCalendarYear.AddYears(1).AddDays(-1);

                        this.radDataOd.SelectedValue = firstDayOfCalendarYear;
                        this.radDataDo.SelectedValue = lastDayOfCalendarYear;
                        Warunek = string.Format("{0}  YEAR({1}) = YEAR(DATEADD(year, -1, GETDATE()))",
                         "AND ",
                         Zapytanie);
                    }
                    break;
                case 10://Ostatnie 7 dni
                    {
                        DateTime date = DateTime.Now.Date;
                        // Six days back plus today makes seven calendar days, which matches
                        // BETWEEN 0 AND 6. Dates after today give a negative DATEDIFF and are left
                        // out.
                        DateTime minus = date.AddDays(-6);
                        DateTime plus = date;

                        this.radDataOd.SelectedValue = minus;
                        this.radDataDo.SelectedValue = plus;
                        Warunek = string.Format("{0} DATEDIFF(DAY, {1}, getdate()) BETWEEN 0 AND 6",
                            "AND ",
                            Zapytanie);
                    }
                    break;
                case 11://Ostatnie 30 dni
                    {
                        DateTime date = DateTime.Now.Date;
                        // Here and in the 60 and 90 day cases the picker starts N days back, so
                        // the span covers N + 1 calendar days, the same as BETWEEN 0 AND N.
                        DateTime minus = date.AddDays(-30);
                        DateTime plus = date;

                        this.radDataOd.SelectedValue = minus;
                        this.radDataDo.SelectedValue = plus;
                        Warunek = string.Format("{0}  DATEDIFF(DAY, {1}, getdate()) BETWEEN 0 AND 30", "AND ",
                            Zapytanie);
                    }
                    break;
                case 12://Ostatnie 60 dni
                    {
                        DateTime date = DateTime.Now.Date;
                        DateTime minus = date.AddDays(-60);
                        DateTime plus = date;

                        this.radDataOd.SelectedValue = minus;
                        this.radDataDo.SelectedValue = plus;
                        Warunek = string.Format("{0} DATEDIFF(DAY, {1}, getdate()) BETWEEN 0 AND 60",
                            "AND ",
                            Zapytanie);
                    }
                    break;
                case 13://Ostatnie 90 dni
                    {
                        DateTime date = DateTime.Now.Date;
                        DateTime minus = date.AddDays(-90);
                        DateTime plus = date;

                        this.radDataOd.SelectedValue = minus;
                        this.radDataDo.SelectedValue = plus;
                        Warunek = string.Format("{0}  DATEDIFF(DAY, {1}, getdate()) BETWEEN 0 AND 90",
                            "AND ",
                            Zapytanie);
                    }
                    break;
                case 14://Dowolny dzień
                    {
                        this.radDataDo.IsEnabled = true;
                        this.radDataOd.IsEnabled = true;
                        // Only the start picker's date is used. The end picker's value is passed
                        // as an argument but is not referenced in the format string.
                        Warunek = string.Format("{0} DATEDIFF(DAY, {1}, convert(date,'{2:yyyy-MM-dd}'))=0",
                            "AND ",
                            Zapytanie,
                            this.radDataOd.SelectedValue,
                            this.radDataDo.SelectedValue);
                    }
                    break;
                case 15:
                    break;
                case 16:
                    {
                    }
                    break;
                case 17:
                    {
                        this.radDataDo.IsEnabled = true;
                        this.radDataOd.IsEnabled = true;
                        // The range comes from the pickers as they stand, either the caller's
                        // dates or those left by the previous selection.
                        UstawWarunek();
                        
                    }
                    break;
            }

        }

        /// <summary>
        /// Each item sets SelectedIndex from its ID, which is read as a list position, so with
        /// several items the last one wins. Only the custom-period item also restores the pickers.
        /// </summary>
        internal void UstawDaty(List<MyComboBoxList> value)
        {
            foreach (var item in value)
            {
                if (item.Name != "dowolny okres")
                {
                    this.radComboWyborDaty.SelectedIndex = item.ID;
                }
                else
                {
                    this.radComboWyborDaty.SelectedIndex = item.ID;

                    // Val is turned into text and parsed as JSON, so it must hold a serialized
                    // UstawieniaDaty. .Date drops any time part before the dates reach the
                    // pickers.
                    UstawieniaDaty daty = JsonConvert.DeserializeObject<UstawieniaDaty>(item.Val.ToString());
                    this.radDataOd.SelectedDate = daty.DataOd.Date;
                    this.radDataDo.SelectedDate = daty.DataDo.Date;


                }


            }
        }
    }

    /// <summary>
    /// Carries the custom range between PobierzUstawieniaKontrolki and UstawDaty(List). The
    /// DataMember names are the keys used in the stored JSON.
    /// </summary>
    [DataContract]
    public class UstawieniaDaty
    {
        [DataMember]
        public DateTime DataOd { get; set; }
        [DataMember]
        public DateTime DataDo { get; set; }
    }
}
