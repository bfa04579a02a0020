/*
 * Backs a tab header for one profile: the parent fills its dependency properties with the
 * profile's id, owner, name, public flag, queries, connection string and demo flag, plus a
 * callback. The header's button reads the profile's six filter columns from [__i-ZamDD_Profile].
 * Then, only for the profile's owner, it opens OknoProfilu as a dialog over copies of that data. A
 * confirmed dialog leads to a duplicate or a delete according to its Akcja, a shift of the stored
 * selected-tab index, and a call to Delegate. The click takes filters from the database, not from
 * the Filtr properties.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using i_ZamDD_WPF.Views;
using Telerik.Windows.Controls;
using i_ZamDD_WPF.Wspolne;
using Telerik.Windows.Controls.GridView;
using i_ZamDDNexo_v4.ViewModels;
using System.Windows.Controls.Primitives;
using Newtonsoft.Json;
using Pomocne;
using DlaNexo_WPF.Views;
using i_ZamDDNexo_v4.Properties;

namespace i_ZamDDNexo_v4.Views
{
    /// <summary>
    /// Interaction logic for ctrl_RadTabItemHeaderTemplate.xaml
    /// </summary>
    public partial class ctrl_RadTabItemHeaderTemplate : UserControl
    {
        /// <summary>
        /// Defaults to null; a null list survives the JSON round trip in the click as null.
        /// </summary>
        public static readonly DependencyProperty zapytania = DependencyProperty.Register("Zapytania", typeof(List<__i_ZamDD_Zapytanie>), typeof(ctrl_RadTabItemHeaderTemplate), new PropertyMetadata(null));
        public static readonly DependencyProperty nazwa = DependencyProperty.Register("Nazwa", typeof(string), typeof(ctrl_RadTabItemHeaderTemplate), new PropertyMetadata(null));
        /// <summary>
        /// Registered as System.Delegate, while the CLR wrapper casts to MyDelegate, so a value of
        /// another delegate type makes the getter throw InvalidCastException. The click invokes it
        /// with no arguments.
        /// </summary>
        public static readonly DependencyProperty myDelegate = DependencyProperty.Register("Delegate", typeof(System.Delegate), typeof(ctrl_RadTabItemHeaderTemplate), new PropertyMetadata(null));
        /// <summary>
        /// Opens the SqlConnection in the click and is the first argument to OknoProfilu,
        /// ZapiszUstawienie and UsunProfil.
        /// </summary>
        public static readonly DependencyProperty sConnStr = DependencyProperty.Register("ConnStr", typeof(string), typeof(ctrl_RadTabItemHeaderTemplate), new PropertyMetadata(null));
        /// <summary>
        /// When true, the duplicate action only shows a message; delete does not check it.
        /// </summary>
        public static readonly DependencyProperty czyDemo = DependencyProperty.Register("CzyDemo", typeof(bool), typeof(ctrl_RadTabItemHeaderTemplate), new PropertyMetadata(false));
        /// <summary>
        /// Registered as false, but the constructor sets true as a local value, which a binding
        /// applied later by the parent replaces.
        /// </summary>
        public static readonly DependencyProperty czyMoznaEdytowac = DependencyProperty.Register("CzyMoznaEdytowac", typeof(bool), typeof(ctrl_RadTabItemHeaderTemplate), new PropertyMetadata(false));
        public static readonly DependencyProperty wybranaZakladka = DependencyProperty.Register("WybranaZakladka", typeof(int), typeof(ctrl_RadTabItemHeaderTemplate), new PropertyMetadata(0));
        public static readonly DependencyProperty czyPubliczne = DependencyProperty.Register("CzyPubliczne", typeof(bool), typeof(ctrl_RadTabItemHeaderTemplate), new PropertyMetadata(false));
        /// <summary>
        /// Compared with IdUsera to decide who may open the profile window. Both default to 0, so a
        /// control with neither bound counts as owned.
        /// </summary>
        public static readonly DependencyProperty idWlasciciela = DependencyProperty.Register("IdWlasciciela", typeof(int), typeof(ctrl_RadTabItemHeaderTemplate), new PropertyMetadata(0));
        public static readonly DependencyProperty idUsera = DependencyProperty.Register("IdUsera", typeof(int), typeof(ctrl_RadTabItemHeaderTemplate), new PropertyMetadata(0));
        /// <summary>
        /// The Filtr properties default to null, and the click reads the same filters from the
        /// database instead.
        /// </summary>
        public static readonly DependencyProperty filtrGrupy = DependencyProperty.Register("FiltrGrupy", typeof(string), typeof(ctrl_RadTabItemHeaderTemplate), new PropertyMetadata(null));
        public static readonly DependencyProperty filtrCechy = DependencyProperty.Register("FiltrCechy", typeof(string), typeof(ctrl_RadTabItemHeaderTemplate), new PropertyMetadata(null));
        public static readonly DependencyProperty filtrFlagi = DependencyProperty.Register("FiltrFlagi", typeof(string), typeof(ctrl_RadTabItemHeaderTemplate), new PropertyMetadata(null));
        public static readonly DependencyProperty filtrDostawcy = DependencyProperty.Register("FiltrDostawcy", typeof(string), typeof(ctrl_RadTabItemHeaderTemplate), new PropertyMetadata(null));
        public static readonly DependencyProperty filtrProducenci = DependencyProperty.Register("FiltrProducenci", typeof(string), typeof(ctrl_RadTabItemHeaderTemplate), new PropertyMetadata(null));
        public static readonly DependencyProperty filtrMagazyny = DependencyProperty.Register("FiltrMagazyny", typeof(string), typeof(ctrl_RadTabItemHeaderTemplate), new PropertyMetadata(null));
        /// <summary>
        /// Identifies the row in [__i-ZamDD_Profile] that the six filter queries read and that
        /// delete removes; it defaults to 0.
        /// </summary>
        public static readonly DependencyProperty idProfilu = DependencyProperty.Register("IdProfilu", typeof(int), typeof(ctrl_RadTabItemHeaderTemplate), new PropertyMetadata(0));

        public MyDelegate Delegate
        {
            get { return (MyDelegate)GetValue(myDelegate); }
            set { SetValue(myDelegate, value); }
        }
        public int IdProfilu
        {
            get { return (int)GetValue(idProfilu); }
            set { SetValue(idProfilu, value); }
        }

        public int IdWlasciciela
        {
            get { return (int)GetValue(idWlasciciela); }
            set { SetValue(idWlasciciela, value); }
        }

        public int IdUsera
        {
            get { return (int)GetValue(idUsera); }
            set { SetValue(idUsera, value); }
        }

        public int WybranaZakladka
        {
            get { return (int)GetValue(wybranaZakladka); }
            set { SetValue(wybranaZakladka, value); }
        }

        public string FiltrFlagi
        {
            get { return (string)GetValue(filtrFlagi); }
            set { SetValue(filtrFlagi, value); }
        }
        public string FiltrGrupy
        {
            get { return (string)GetValue(filtrGrupy); }
            set { SetValue(filtrGrupy, value); }
        }
        public string FiltrCechy
        {
            get { return (string)GetValue(filtrCechy); }
            set { SetValue(filtrCechy, value); }
        }
        public string FiltrDostawcy
        {
            get { return (string)GetValue(filtrDostawcy); }
            set { SetValue(filtrDostawcy, value); }
        }
        public string FiltrProducenci
        {
            get { return (string)GetValue(filtrProducenci); }
            set { SetValue(filtrProducenci, value); }
        }

        public string FiltrMagazyny
        {
            get { return (string)GetValue(filtrMagazyny); }
            set { SetValue(filtrMagazyny, value); }
        }

        public List<__i_ZamDD_Zapytanie> Zapytania
        {
            get { return (List<__i_ZamDD_Zapytanie>)GetValue(zapytania); }
            set { SetValue(zapytania, value); }
        }
        public bool CzyDemo
        {
            get { return (bool)GetValue(czyDemo); }
            set { SetValue(czyDemo, value); }
        }
        public bool CzyMoznaEdytowac
        {
            get { return (bool)GetValue(czyMoznaEdytowac); }
            set { SetValue(czyMoznaEdytowac, value); }
        }
        public string ConnStr
        {
            get { return (string)GetValue(sConnStr); }
            set { SetValue(sConnStr, value); }
        }
        public string Nazwa
        {
            get { return (string)GetValue(nazwa); }
            set { SetValue(nazwa, value); }
        }
        public bool CzyPubliczne
        {
            get { return (bool)GetValue(czyPubliczne); }
            set { SetValue(czyPubliczne, value); }
        }

        public ctrl_RadTabItemHeaderTemplate()
        {
            InitializeComponent();

            CzyMoznaEdytowac = true;
        }


        /// <summary>
        /// Reads the filters, checks ownership, runs OknoProfilu and applies its chosen action; any
        /// exception ends in one message box.
        /// </summary>
        private void radustawZakladke_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string grupy = "";
                string cechy = "";
                string flagi = "";
                string dostawcy = "";
                string producenci = "";
                string magazyny = "";

                // Each query reads one column of the same row. When no row matches, ExecuteScalar
                // gives null and the values stay null. A NULL column comes back as DBNull, which
                // the string cast rejects with InvalidCastException.
                string sql = string.Format("SELECT Filtr_Grupy FROM [__i-ZamDD_Profile] WHERE id_profilu = {0}", IdProfilu);
                // The connection closes at the end of this block, before the dialog opens, so it
                // is not held while the user edits.
                using (SqlConnection conn = new SqlConnection(ConnStr))
                {
                    conn.Open();
                    using (SqlCommand cmd_grupy = new SqlCommand(sql, conn))
                    {
                        grupy = (string)cmd_grupy.ExecuteScalar();
                    }
                    sql = string.Format("SELECT Filtr_Cechy FROM [__i-ZamDD_Profile] WHERE id_profilu = {0}", IdProfilu);
                    using (SqlCommand cmd_cechy = new SqlCommand(sql, conn))
                    {
                        cechy = (string)cmd_cechy.ExecuteScalar();
                    }
                    sql = string.Format("SELECT Filtr_Flagi FROM [__i-ZamDD_Profile] WHERE id_profilu = {0}", IdProfilu);
                    using (SqlCommand cmd_flagi = new SqlCommand(sql, conn))
                    {
                        flagi = (string)cmd_flagi.ExecuteScalar();
                    }
                    sql = string.Format("SELECT Filtr_Dostawcy FROM [__i-ZamDD_Profile] WHERE id_profilu = {0}", IdProfilu);
                    using (SqlCommand cmd_dostawcy = new SqlCommand(sql, conn))
                    {
                        dostawcy = (string)cmd_dostawcy.ExecuteScalar();
                    }
                    sql = string.Format("SELECT Filtr_Producenci FROM [__i-ZamDD_Profile] WHERE id_profilu = {0}", IdProfilu);
                    using (SqlCommand cmd_producenci = new SqlCommand(sql, conn))
                    {
                        producenci = (string)cmd_producenci.ExecuteScalar();
                    }
                    sql = string.Format("SELECT Filtr_Magazyny FROM [__i-ZamDD_Profile] WHERE id_profilu = {0}", IdProfilu);
                    using (SqlCommand cmd_magazyny = new SqlCommand(sql, conn))
                    {
                        magazyny = (string)cmd_magazyny.ExecuteScalar();
                    }
                }

                int id_profilu = IdProfilu;
                bool czy_publiczne = CzyPubliczne;
                string nazwa = Nazwa;
                int ID_USER = IdUsera;

                if (ID_USER == IdWlasciciela)
                {
                    // IdProfilu is passed twice, as id_profilu and as the last argument. The
                    // window edits its columns in place, so it gets a copy of the tab's list.
                    OknoProfilu onp = new OknoProfilu(ConnStr, nazwa, czy_publiczne, ID_USER, id_profilu, CzyDemo,
                        JsonConvert.DeserializeObject<List<__i_ZamDD_Zapytanie>>(JsonConvert.SerializeObject(Zapytania)),
                        grupy, cechy, flagi, dostawcy, producenci, magazyny, IdProfilu);

                    // With the main window as owner, the dialog stays above it and blocks it until
                    // closed.
                    onp.Owner = Application.Current.MainWindow;
                    onp.ShowDialog();

                    // DialogResult is nullable; anything but true skips every action and the
                    // Delegate call.
                    if (onp.DialogResult == true)
                    {
                        // For "zapisz", this handler does nothing beyond the Delegate call below.
                        if (onp.Akcja == "zapisz")
                        {

                        }
                        else if (onp.Akcja == "powiel")
                        {
                            if (CzyDemo == false)
                            {
                                // The duplicate gets the window's name plus "-1" ("Profil" becomes
                                // "Profil-1"), the current user, the window's public flag, the
                                // filters read above and the window's columns as JSON.
                                ZamDDPomocne.ZapiszUstawienie(ConnStr, -1, string.Format("{0}{1}", onp.Nazwa, "-1"), IdUsera.ToString(), 0, 0, 0, 0, Convert.ToBoolean(onp.CzyPubliczne), grupy, cechy, flagi,
                                    dostawcy, producenci, magazyny, string.Empty, onp.vm.RadGVKolumnyToJson());
                                // The stored tab index rises by one after a duplicate, so 2
                                // becomes 3.
                                Settings.Default.WybranaZakladka = Settings.Default.WybranaZakladka + 1;
                                Settings.Default.Save();
                            }
                            else
                            {
                                // In demo mode nothing is written, yet Delegate still runs below.
                                MessageBox.Show("powielanie profilu jest niedostępne w wersji demo.", "Komunikat");
                            }
                        }
                        else if (onp.Akcja == "usun")
                        {
                            Ustawienia.UsunProfil(ConnStr, id_profilu);
                            // The stored tab index drops by one after a delete with no lower
                            // bound, so 0 becomes -1.
                            Settings.Default.WybranaZakladka = Settings.Default.WybranaZakladka - 1;
                            Settings.Default.Save();
                        }

                        // Runs after every confirmed result, including "zapisz" and a refused demo
                        // duplicate. A null Delegate throws NullReferenceException, which the
                        // catch shows as a message.
                        Delegate.Invoke();

                    }
                }
                else
                {
                    MessageBox.Show("Nie masz uprawnień do edycji tego profilu.", "Komunikat");
                }
            }
            catch (Exception ex)
            {
                // Shows the message without a caption, for failures from the queries, the casts,
                // the dialog and the callback alike.
                MessageBox.Show(ex.Message);
            }
        }
    }
}
