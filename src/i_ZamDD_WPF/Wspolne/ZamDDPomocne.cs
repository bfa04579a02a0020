/*
 * Static helpers that talk to SQL Server. One saves a settings profile through a stored procedure
 * and returns its id. Two run a query and return a DataTable. One fills a Telerik autocomplete box
 * with id and name items. Each helper except the combo filler opens and disposes its own
 * connection from a connection string; the combo filler works on a connection the caller owns and
 * leaves it open. The save and table helpers rethrow failures, while the combo filler swallows
 * them. A separate class describes one query or column definition, with attributes that control
 * how it is shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace i_ZamDD_WPF.Wspolne
{
    public class ZamDDPomocne
    {
        /// <summary>
        /// Sends every setting to the stored procedure in one call. The id passed in goes out as
        /// the current profile id, and the value the procedure writes back into that same parameter
        /// is what the method returns.
        /// </summary>
        public static int ZapiszUstawienie(string sConStr, int id_profilu, string sNazwa,
            string sIdWlasciciela, int ZD_DomyslnyKontrahent, int ZD_DomyslnyMagazynID, int ZD_DomyslnaCena,
            int ZD_PokazywacZD, bool bCzyPrywatne,
            string Filtr_Grupy, string Filtr_Cechy, string Filtr_Flagi, string Filtr_Dostawcy, string Filtr_Producenci,
            string Filtr_Magazyny, string Grid_Ustawienia, string Zapytania)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(sConStr))
                {
                    conn.Open();
                    using (SqlCommand cmd = new SqlCommand())
                    {
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        cmd.Connection = conn;
                        cmd.CommandText = "[dbo].[__i-ZamDD_Zapisz]";
                        var outputId_profilu = new SqlParameter();
                        outputId_profilu.ParameterName = "@id_profilu";
                        outputId_profilu.Value = id_profilu;
                        // InputOutput lets the procedure read the caller's id and overwrite it in
                        // the same parameter; the new value can only be read after
                        // ExecuteNonQuery.
                        outputId_profilu.Direction = ParameterDirection.InputOutput;
                        cmd.Parameters.Add(outputId_profilu);
                        cmd.Parameters.Add(new SqlParameter("@Nazwa", sNazwa));
                        // A null owner id is sent as an empty string, so this parameter always
                        // carries a string value.
                        cmd.Parameters.Add(new SqlParameter("@id_wlasciciela", string.IsNullOrEmpty(sIdWlasciciela) ? "" : sIdWlasciciela));
                        cmd.Parameters.Add(new SqlParameter("@ZD_DomyslnyKontrahent", ZD_DomyslnyKontrahent));
                        cmd.Parameters.Add(new SqlParameter("@ZD_DomyslnyMagazynID", ZD_DomyslnyMagazynID));
                        cmd.Parameters.Add(new SqlParameter("@ZD_DomyslnaCena", ZD_DomyslnaCena));
                        cmd.Parameters.Add(new SqlParameter("@ZD_PokazywacZD", ZD_PokazywacZD));
                        cmd.Parameters.Add(new SqlParameter("@CzyPrywatne", bCzyPrywatne));
                        cmd.Parameters.Add(new SqlParameter("@Filtr_Grupy", Filtr_Grupy));
                        cmd.Parameters.Add(new SqlParameter("@Filtr_Cechy", Filtr_Cechy));
                        cmd.Parameters.Add(new SqlParameter("@Filtr_Flagi", Filtr_Flagi));
                        cmd.Parameters.Add(new SqlParameter("@Filtr_Dostawcy", Filtr_Dostawcy));
                        cmd.Parameters.Add(new SqlParameter("@Filtr_Producenci", Filtr_Producenci));
                        cmd.Parameters.Add(new SqlParameter("@Filtr_Magazyny", Filtr_Magazyny));
                        cmd.Parameters.Add(new SqlParameter("@Grid_Ustawienia", Grid_Ustawienia));
                        cmd.Parameters.Add(new SqlParameter("@Zapytania", Zapytania));
                        cmd.ExecuteNonQuery();
                        // If the procedure leaves the output as DBNull, Convert.ToInt32 throws.
                        // That exception lands in the catch below and is rethrown with only its
                        // message.
                        int RetId_profilu = Convert.ToInt32(outputId_profilu.Value);
                        return RetId_profilu;
                    }
                }

            }
            catch (Exception e)
            {
                // A new plain Exception keeps only the message text; the original exception type,
                // stack trace and inner exception are dropped.
                throw new Exception(e.Message);
            }
        }
        /// <summary>
        /// Errors reach the caller as a plain Exception with the original message only, so an
        /// empty table means no rows.
        /// </summary>
        public static DataTable Result(string query, string connectionString)
        {
            DataTable dt = new DataTable();
            try
            {
                //open DB
                using (SqlConnection dbConnection = new SqlConnection(connectionString))
                {
                    //open
                    dbConnection.Open();
                    //create command
                    using (SqlCommand dbCommand = dbConnection.CreateCommand())
                    {
                        //set timeout to infinite
                        dbCommand.CommandTimeout = 0;
                        //set action
                        dbCommand.CommandText = query;
                        // The query text runs verbatim, so the caller must supply the complete
                        // statement, including any values.
                        dbCommand.CommandType = CommandType.Text;

                        //return data
                        using (var reader = dbCommand.ExecuteReader())
                        {
                            // DataTable.Load reads the reader to its end and builds the table's
                            // columns from the result schema.
                            dt.Load(reader);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
            finally
            {
            }
            return dt;
        }
        /// <summary>
        /// Fills the control's ItemsSource with id and name pairs read from the columns named by
        /// sId and sNazwa. The connection is opened if needed and is not closed here. Any exception
        /// is swallowed, so a failure before the items are assigned leaves the control's previous
        /// ItemsSource in place.
        /// </summary>
        public static void ZasilKontrolke(ref RadAutoCompleteBox radCombo, SqlConnection myConn, string zapytanieSQL, string sId = "Id", string sNazwa = "Nazwa", bool CzyTekst = false)
        {
            try
            {
                //Ładowanie danych dla filtra
                if (myConn.State == System.Data.ConnectionState.Closed)
                {
                    myConn.Open();
                }
                using (SqlCommand cmd = new SqlCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.Connection = myConn;
                    cmd.CommandText = zapytanieSQL;

                    using (var sqlDataReader = cmd.ExecuteReader())
                    {
                        List<Pomocne.MyComboBoxList> dropDowns = new List<Pomocne.MyComboBoxList>();
                        // With no rows the list stays empty, and the control still receives that
                        // empty list, which replaces any earlier items.
                        if (sqlDataReader.HasRows)
                        {
                            while (sqlDataReader.Read())
                            {
                                var dropDown = new Pomocne.MyComboBoxList();
                                // Example: a row with a NULL id and name "X" becomes ID -1, Name
                                // "X". A DBNull name becomes an empty string through ToString. A
                                // non-numeric id throws, and the silent catch ends the whole load.
                                dropDown.ID = sqlDataReader[sId] != DBNull.Value ? Convert.ToInt32(sqlDataReader[sId]) : -1;
                                dropDown.Name = sqlDataReader[sNazwa].ToString();

                                dropDowns.Add(dropDown);
                            }

                        }
                        radCombo.ItemsSource = dropDowns;
                        sqlDataReader.Close();
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Runs the query through SqlDataAdapter. This uses the command's default timeout, unlike
        /// the unlimited timeout in Result. Errors are rethrown with only their message.
        /// </summary>
        public static DataTable DajProfil(string sConStr, string query)
        {
            DataTable dtUstawienia = new DataTable();

            try
            {
                //Pobierz Konfigurację z BD              
                using (SqlConnection conn = new SqlConnection(sConStr))
                {
                    conn.Open();
                    using (SqlCommand cmd = new SqlCommand(query, conn))
                    {
                        SqlDataAdapter da = new SqlDataAdapter(cmd);
                        da.Fill(dtUstawienia);
                    }
                }
            }
            catch (Exception exception)
            {
                throw new Exception(exception.Message);
            }

            return dtUstawienia;
        }
    }
    /// <summary>
    /// One query or column definition belonging to a profile. Properties marked Browsable(false)
    /// are hidden wherever that attribute is honoured. Display Order sets the sequence of the
    /// visible ones: Aktywne, Typ, Nazwa, NazwaWyswietlana, Formatowanie, Kolejnosc, Wyrownanie.
    /// </summary>
    public class __i_ZamDD_Zapytanie
    {
        public __i_ZamDD_Zapytanie()
        {
        }
        [Browsable(false)]
        [Display(Name = "Id zapytania")]
        public int _Id_zapytania { get; set; }
        [Browsable(false)]
        [Display(Name = "Id profilu")]
        public int _id_profilu { get; set; }
        [Display(Name = "Nazwa", Order = 3)]
        public string _Nazwa { get; set; }
        [Display(Name = "Nazwa Wyświetlana", Order = 4)]
        public string _NazwaWyswietlana { get; set; }
        [Browsable(false)]
        public string _Ustawienia { get; set; }
        [Browsable(false)]
        [Display(Name = "Kryteria")]
        public string _Kryteria { get; set; }
        [Display(Name = "Formatowanie", Order = 5)]
        public string _Formatowanie { get; set; }
        /// <summary>
        /// Nullable, so a missing order is kept as null rather than turned into zero.
        /// </summary>
        [Display(Name = "Kolejnosc", Order = 6)]
        public int? _Kolejnosc { get; set; }
        [Display(Name = "Wyrownanie", Order = 7)]
        public string _Wyrownanie { get; set; }
        [Display(Name = "Aktywne", Order = 1)]
        public bool? _Aktywne { get; set; }
        /// <summary>
        /// The numeric type code is hidden; only its text form through Typ is displayed.
        /// </summary>
        [Browsable(false)]
        public int _Typ { get; set; }
        /// <summary>
        /// Read-only in effect: the getter maps _Typ to text through TypConverter.Convert, and the
        /// empty setter discards anything assigned, so edits through this property never change
        /// _Typ.
        /// </summary>
        [Display(Name = "Typ", Order = 2)]
        public string Typ
        {
            get { return Wspolne.TypConverter.Convert(_Typ); }
            set { }
        }
        [Browsable(false)]
        [Display(Name = "Systemowa")]
        public bool? _Systemowa { get; set; }
        [Browsable(false)]
        [Display(Name = "Edytowalna")]
        public bool? _Edytowalna { get; set; }
    }

}
