/*
 * Fills Telerik autocomplete boxes with ID and name lists read from SQL Server. Each public filler
 * passes a query and its column names to the private ZasilKontrolke, which runs it on the caller's
 * connection and sets the box's ItemsSource to a List of MyComboBoxList. ExecuteReader needs that
 * connection to be open already. UstawWybrany then looks items up by ID in that same list, so it
 * only works after a successful fill.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Telerik.Windows.Controls;
using PomocneRad;
using System.Data.SqlClient;
using Pomocne;
namespace i_ZamDD_WPF.Wspolne
{
    public class PomocneAutoCompleteBox
    {
        /// <summary>
        /// Pobiera listę z bazy danych
        /// </summary>
        /// <param name="Lista">Kontrolka do zasilenia</param>
        /// <param name="myConn">Połączenie z bazą danych</param>
        /// <param name="sSQL">Zapytanie SQL do pobrania tablicy</param>
        /// <param name="sValue">Nazwa pola który ma być wykorzystany jako ID elementu listy</param>
        /// <param name="sName">Nazwa pola który ma być wyświetlany na liście</param>
        public static void ZasilKontrolke(ref RadAutoCompleteBox Lista, SqlConnection myConn, string sSQL, string sValue = "Value", string sName = "Name")
        {
            // Passes an empty parameter array, so the query text must contain no parameters.
            ZasilKontrolke(ref Lista, myConn, sSQL, sValue, sName, new SqlParameter[0]);
        }

        private static void ZasilKontrolke(ref RadAutoCompleteBox Lista, SqlConnection myConn, string sSQL, string sValue, string sName, SqlParameter[] parametry)
        {
            // Any exception is caught and not rethrown. Because ItemsSource is cleared first and
            // assigned only after every row is read, a failed query leaves the box empty.
            try
            {
                Lista.ItemsSource = null;

                List<MyComboBoxList> myColl = null;

                using (SqlCommand myCommand = new SqlCommand(sSQL, myConn))
                {
                    myCommand.Parameters.AddRange(parametry);
                    using (System.Data.IDataReader dataReader = myCommand.ExecuteReader())
                    {
                        myColl = new List<MyComboBoxList>();

                        while (dataReader.Read())
                        {
                            // Reads the ID from the column named sValue and the display text from
                            // the column named sName, so these must match the aliases in the
                            // query.
                            myColl.Add(new MyComboBoxList()
                                                {
                                                    ID = SqlDataHelper.GetInt(dataReader, sValue),
                                                    Name = SqlDataHelper.GetString(dataReader, sName)
                                                } 
                                        );   
                        }
                        Lista.ItemsSource = myColl;
                    }
                }
            }
            catch
            { }
            finally
            { }
        }

        /// <summary>
        /// Fills the six filter boxes of a profile (groups, features, suppliers, producers, flags,
        /// warehouses) on the caller's open connection.
        /// </summary>
        public static void ZasilFiltry(SqlConnection myConn, ref RadAutoCompleteBox radCDDLGrupa, ref RadAutoCompleteBox radCDDLCecha, ref RadAutoCompleteBox radCDDLDostawca, ref RadAutoCompleteBox radCDDLProducent, ref RadAutoCompleteBox radCDDLFlaga, ref RadAutoCompleteBox radCDDLMagazyny)
        {
            // Runs six queries one after another on the same connection. Each reader is disposed
            // before the next query starts.
            String sqlComm = "SELECT Id, Nazwa FROM ModelDanychContainer.GrupyAsortymentu ORDER BY Id";
            ZasilKontrolke(ref radCDDLGrupa, myConn, sqlComm, "Id", "Nazwa");

            sqlComm = "SELECT Id, Nazwa FROM ModelDanychContainer.CechyAsortymentu ORDER BY Id";
            ZasilKontrolke(ref radCDDLCecha, myConn, sqlComm, "Id", "Nazwa");

            sqlComm = @"SELECT p.Id AS Id, p.NazwaSkrocona AS Nazwa FROM [ModelDanychContainer].Podmioty P 
                            WHERE P.__MdmDiscriminator__='Podmiot' AND P.Id 
                            IN (
                            select Podmiot_Id
                            from ModelDanychContainer.DaneAsortymentuDlaPodmiotow
                            WHERE Rola =2)";
            // Suppliers and producers differ only in the Rola value they filter on.
            ZasilKontrolke(ref radCDDLDostawca, myConn, sqlComm, "Id", "Nazwa");

            sqlComm = @"SELECT p.Id AS Id, p.NazwaSkrocona AS Nazwa FROM [ModelDanychContainer].Podmioty P 
                            WHERE P.__MdmDiscriminator__='Podmiot' AND P.Id 
                            IN (
                            select Podmiot_Id
                            from ModelDanychContainer.DaneAsortymentuDlaPodmiotow
                            WHERE Rola =3)";
            ZasilKontrolke(ref radCDDLProducent, myConn, sqlComm, "Id", "Nazwa");

            sqlComm = "SELECT Id,Nazwa FROM ModelDanychContainer.FlagiWlasne " +
                " WHERE domena = 61 OR domena IS NULL " +
                "ORDER BY Id";
            // Flags whose domena is 61 are kept, and so are flags with no domena at all.
            ZasilKontrolke(ref radCDDLFlaga, myConn, sqlComm, "Id", "Nazwa");
            ZasilKontrolkeMagazynu(ref radCDDLMagazyny, myConn);
        }

        /// <summary>
        /// Zasila kontrolkę listą dostępnych Magazynów
        /// </summary>
        /// <param name="radCDDLMagazyny">AutoCompleteBox do zasilenia</param>
        /// <param name="myConn">Połączenie z bazą danych</param>
        public static void ZasilKontrolkeMagazynu(ref RadAutoCompleteBox radCDDLMagazyny, SqlConnection myConn)
        {
            // Lists warehouses that have no MagazynProfile row for the user whose Osoba_Id matches
            // the parameter.
            string sSQL = @"SELECT Id, Nazwa FROM ModelDanychContainer.Magazyny WHERE Id NOT IN (
                           SELECT Magazyn_Id FROM ModelDanychContainer.MagazynProfile 
                           WHERE Uzytkownik_Id=(SELECT id FROM ModelDanychContainer.Uzytkownicy
                           WHERE Osoba_Id=@OsobaId)
                           ) ORDER BY Id";

            // With no logged-in ID the parameter is DBNull. Osoba_Id = NULL then matches no user,
            // the inner list is empty, and NOT IN over an empty list keeps every warehouse.
            ZasilKontrolke(ref radCDDLMagazyny, myConn, sSQL, "Id", "Nazwa",
                new SqlParameter[] { new SqlParameter("@OsobaId", (object)DlaNexo_WPF.ViewModels.LogowanieNexoLauncherViewModel.SharedIdUsera ?? DBNull.Value) });
        }

        
        public static void DodajElement(ref RadAutoCompleteBox Lista, int iValue, string sName)
        {
           

        }
        

        public static void DodajElement(ref RadAutoCompleteBox Lista, string sValue, string sName)
        {
            try
            {
            }
            catch
            { }
        }

        public static void UsunElement(ref RadAutoCompleteBox Lista, int iWybrany)
        {
        }

        /// <summary>
        /// Ustaw na liście elemtnów comboboxa wybrany 
        /// </summary>
        /// <param name="Lista">Kontrolka do której dodane zostaną wartości</param>
        /// <param name="iValue">Wartość ID wybranego elementu w combobox</param>
        public static void UstawWybrany(ref RadAutoCompleteBox Lista, int iValue)
        {
            // Needs ItemsSource to be the List<MyComboBoxList> set by ZasilKontrolke; after a
            // failed fill it is null and the cast throws. It is a linear scan that stops at the
            // first matching ID.
            for (int i = 0; i < (Lista.ItemsSource as List<MyComboBoxList>).Count; i++)
            {
                if (Convert.ToInt32((Lista.ItemsSource as List<MyComboBoxList>)[i].ID) == iValue)
                {
                    // Selects a new object holding the same ID and Name, not the element stored in
                    // the list.
                    MyComboBoxList myCombo = new MyComboBoxList() {
                        ID = Convert.ToInt32((Lista.ItemsSource as List<MyComboBoxList> )[i].ID),
                        Name = Convert.ToString((Lista.ItemsSource as List<MyComboBoxList>)[i].Name) };

                    Lista.SelectedItem = myCombo;
                    break;
                }
            }
        }

        public static void UstawWybrany(ref RadAutoCompleteBox Lista, string sTekst)
        {
        }

        public static void UstawWybranyT(ref RadAutoCompleteBox Lista, string sTekst)
        {
        }

        public static void UstawWybranyTekst(ref RadAutoCompleteBox Lista, string sTekst, bool bPelny = false)
        {
        }
    }
}
