/*
 * Reads, writes and deletes per-user settings, keyed by user id, application and name, through the
 * stored procedures [__ZapiszUstawienie], [__DajUstawienie] and [__UsunUstawienie], and loads or
 * deletes a profile row. Each settings operation comes in two forms. One form takes a connection
 * string and opens and disposes its own SqlConnection. The other takes an SqlConnection that the
 * caller has already opened and goes on owning. Every method catches any exception and rethrows a
 * plain Exception carrying only the message. No state is kept between calls.
 */
using System;
using System.Data.SqlClient;
using System.Data;

namespace i_ZamDD_WPF.Wspolne
{
    /// <summary>
    /// ComVisible(false) keeps this static class out of the assembly's COM-exposed types.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public static class Ustawienia
    {
        #region uniwersalne dostepy do ustawien, dajUstawienie, zapiszUstawienie, usunUstawienie
        
        /// <summary>
        /// Saves one setting on a connection that lives only for this call; the using blocks
        /// dispose the command and then the connection even when the procedure fails.
        /// </summary>
        public static void ZapiszUstawienie(string sConStr, int id_usera, string sAplikacja, string sNazwa, string sWartosc)
        {
            try
            {
                using (SqlConnection myConn = new SqlConnection(sConStr))
                {

                    // The connection must be open before ExecuteNonQuery. A failure while opening,
                    // such as an unreachable server, ends in the catch below like any other error.
                    myConn.Open();

                    using (SqlCommand myCmd = new SqlCommand())
                    {
                        myCmd.CommandType = CommandType.StoredProcedure;
                        myCmd.Connection = myConn;

                        myCmd.CommandText = "[__ZapiszUstawienie]";

                        // Parameters are matched by name, so the procedure must declare @id_usera,
                        // @Aplikacja, @Nazwa and @Wartosc.
                        myCmd.Parameters.Add(new SqlParameter("@id_usera", id_usera)); 
                        myCmd.Parameters.Add(new SqlParameter("@Aplikacja", sAplikacja));
                        myCmd.Parameters.Add(new SqlParameter("@Nazwa", sNazwa));
                        myCmd.Parameters.Add(new SqlParameter("@Wartosc", sWartosc));

                        int rowsAdded = myCmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception e)
            {
                // Rethrowing as new Exception(e.Message) drops the original exception type, inner
                // exception and stack trace, so callers can only tell errors apart by their
                // message text.
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Runs on the caller's connection as it is: the connection must already be open, and it is
        /// neither opened nor closed here, so several calls can share one connection.
        /// </summary>
        public static void ZapiszUstawienie(SqlConnection myConn, int id_usera, string sAplikacja, string sNazwa, string sWartosc)
        {
            try
            {
                using (SqlCommand myCmd = new SqlCommand())
                {
                    myCmd.CommandType = CommandType.StoredProcedure;
                    myCmd.Connection = myConn;

                    myCmd.CommandText = "[__ZapiszUstawienie]";

                    myCmd.Parameters.Add(new SqlParameter("@id_usera", id_usera)); 
                    myCmd.Parameters.Add(new SqlParameter("@Aplikacja", sAplikacja));
                    myCmd.Parameters.Add(new SqlParameter("@Nazwa", sNazwa));
                    myCmd.Parameters.Add(new SqlParameter("@Wartosc", sWartosc));

                    int rowsAdded = myCmd.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
       
        public static string DajUstawienie(SqlConnection myConn, int id_usera, string sAplikacja, string sNazwa)
        {
            bool result = false;
            string sWartosc = "";
            try
            {
                using (SqlCommand myCmd = new SqlCommand())
                {
                    myCmd.CommandType = CommandType.StoredProcedure;
                    myCmd.Connection = myConn;
                    myCmd.CommandText = "[__DajUstawienie]";
                    myCmd.Parameters.Add(new SqlParameter("@id_usera", id_usera));
                    myCmd.Parameters.Add(new SqlParameter("@Aplikacja", sAplikacja));
                    myCmd.Parameters.Add(new SqlParameter("@Nazwa", sNazwa));

                    // The output parameter is declared NVarChar with size 64000, which sets how
                    // many characters the client reserves for the returned value.
                    SqlParameter sp_wartosc = new SqlParameter("@Wartosc", SqlDbType.NVarChar, 64000);
                    sp_wartosc.Direction = ParameterDirection.Output;
                    myCmd.Parameters.Add(sp_wartosc);

                    result = myCmd.ExecuteNonQuery() > 0;
                    result = true;
                    // If the procedure leaves @Wartosc NULL, its Value is DBNull and
                    // Convert.ToString gives an empty string, so a NULL setting and an empty one
                    // look the same to the caller.
                    sWartosc = Convert.ToString(sp_wartosc.Value);
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            return sWartosc;
        }

        /// <summary>
        /// Performs the same read as the string-returning overload on an open caller-owned
        /// connection, but hands the value back through sWartosc.
        /// </summary>
        public static bool DajUstawienie(SqlConnection myConn, int id_usera, string sAplikacja, string sNazwa, out string sWartosc)
        {
            bool result = false;
            sWartosc = "";
            try
            {
                    using (SqlCommand myCmd = new SqlCommand())
                    {
                        myCmd.CommandType = CommandType.StoredProcedure;
                        myCmd.Connection = myConn;
                        myCmd.CommandText = "[__DajUstawienie]";
                        myCmd.Parameters.Add(new SqlParameter("@id_usera", id_usera));
                        myCmd.Parameters.Add(new SqlParameter("@Aplikacja", sAplikacja));
                        myCmd.Parameters.Add(new SqlParameter("@Nazwa", sNazwa));

                        SqlParameter sp_wartosc = new SqlParameter("@Wartosc", SqlDbType.NVarChar, 64000);
                        sp_wartosc.Direction = ParameterDirection.Output;
                        myCmd.Parameters.Add(sp_wartosc);

                        result = myCmd.ExecuteNonQuery() > 0;
                        result = true;
                        sWartosc = Convert.ToString(sp_wartosc.Value);
                    }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }

            // Every path that reaches this return has result set to true; a failed call throws
            // instead, so false never reaches the caller.
            return result;
        }

        /// <summary>
        /// Performs the same read as the SqlConnection overload, but opens a connection from
        /// sConStr for this single call and disposes it afterwards.
        /// </summary>
        public static string DajUstawienie(string sConStr, int id_usera, string sAplikacja, string sNazwa)
        {
            bool result = false;
            string sWartosc = "";
            try
            {
                using (SqlConnection myConn = new SqlConnection(sConStr))
                {
                    myConn.Open();

                    using (SqlCommand myCmd = new SqlCommand())
                    {
                        myCmd.CommandType = CommandType.StoredProcedure;
                        myCmd.Connection = myConn;
                        myCmd.CommandText = "[__DajUstawienie]";
                        myCmd.Parameters.Add(new SqlParameter("@id_usera", id_usera));
                        myCmd.Parameters.Add(new SqlParameter("@Aplikacja", sAplikacja));
                        myCmd.Parameters.Add(new SqlParameter("@Nazwa", sNazwa));

                        SqlParameter sp_wartosc = new SqlParameter("@Wartosc", SqlDbType.NVarChar, 64000);
                        sp_wartosc.Direction = ParameterDirection.Output;
                        myCmd.Parameters.Add(sp_wartosc);

                        result = myCmd.ExecuteNonQuery() > 0;
                        result = true;
                        sWartosc = Convert.ToString(sp_wartosc.Value);
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            return sWartosc;
        }

        /// <summary>
        /// Combines a private connection opened from sConStr with the out-parameter form. The
        /// return value is true whenever the method returns at all.
        /// </summary>
        public static bool DajUstawienie(string sConStr, int id_usera, string sAplikacja, string sNazwa, out string sWartosc)
        {
            bool result = false;
            sWartosc = "";
            try
            {
                using (SqlConnection myConn = new SqlConnection(sConStr))
                {
                    myConn.Open();

                    using (SqlCommand myCmd = new SqlCommand())
                    {
                        myCmd.CommandType = CommandType.StoredProcedure;
                        myCmd.Connection = myConn;
                        myCmd.CommandText = "[__DajUstawienie]";
                        myCmd.Parameters.Add(new SqlParameter("@id_usera", id_usera));
                        myCmd.Parameters.Add(new SqlParameter("@Aplikacja", sAplikacja));
                        myCmd.Parameters.Add(new SqlParameter("@Nazwa", sNazwa));

                        SqlParameter sp_wartosc = new SqlParameter("@Wartosc", SqlDbType.NVarChar, 64000);
                        sp_wartosc.Direction = ParameterDirection.Output;
                        myCmd.Parameters.Add(sp_wartosc);

                        result = myCmd.ExecuteNonQuery() > 0;
                        result = true;
                        sWartosc = Convert.ToString(sp_wartosc.Value);
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }

            return result;
        }

        /// <summary>
        /// Removes one setting through [__UsunUstawienie], using a connection opened from sConStr
        /// and disposed within this call.
        /// </summary>
        public static void UsunUstawienie(string sConStr, int id_usera, string sAplikacja, string sNazwa)
        {
            try
            {
                using (SqlConnection myConn = new SqlConnection(sConStr))
                {

                    myConn.Open();

                    using (SqlCommand myCmd = new SqlCommand())
                    {
                        myCmd.CommandType = CommandType.StoredProcedure;
                        myCmd.Connection = myConn;

                        myCmd.CommandText = "[__UsunUstawienie]";

                        myCmd.Parameters.Add(new SqlParameter("@id_usera", id_usera)); 
                        myCmd.Parameters.Add(new SqlParameter("@Aplikacja", sAplikacja));
                        myCmd.Parameters.Add(new SqlParameter("@Nazwa", sNazwa));

                        int rowsDeleted = myCmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Removes one setting on the caller's connection, which must already be open and stays
        /// open afterwards.
        /// </summary>
        public static void UsunUstawienie(SqlConnection myConn, int id_usera, string sAplikacja, string sNazwa)
        {
            try
            {
                using (SqlCommand myCmd = new SqlCommand())
                {
                    myCmd.CommandType = CommandType.StoredProcedure;
                    myCmd.Connection = myConn;

                    myCmd.CommandText = "[__UsunUstawienie]";

                    myCmd.Parameters.Add(new SqlParameter("@id_usera", id_usera)); 
                    myCmd.Parameters.Add(new SqlParameter("@Aplikacja", sAplikacja));
                    myCmd.Parameters.Add(new SqlParameter("@Nazwa", sNazwa));

                    int rowsDeleted = myCmd.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
        #endregion

        /// <summary>
        /// The profile's own order parameters, stored as JSON in Ustawienia_Profilu by
        /// OknoProfilu.btnUstawieniaProfilu_Click. A missing row, NULL or empty value gives null,
        /// so the caller falls back to the global settings.
        /// </summary>
        public static MyJsonDataClass ZaladujUstawienia(string sConStr, int idProfilu)
        {
            try
            {
                using (SqlConnection myConn = new SqlConnection(sConStr))
                {
                    myConn.Open();

                    // Uses parameterized text SQL rather than a stored procedure. The table name
                    // is bracketed because it contains a hyphen.
                    using (SqlCommand myCmd = new SqlCommand("SELECT Ustawienia_Profilu FROM [dbo].[__i-ZamDD_Profile] WHERE id_profilu = @id_profilu", myConn))
                    {
                        myCmd.Parameters.Add(new SqlParameter("@id_profilu", idProfilu));

                        // ExecuteScalar yields null when no row matches and DBNull when the column
                        // is NULL. Convert.ToString maps both to an empty string before the check
                        // below.
                        string sWartosc = Convert.ToString(myCmd.ExecuteScalar());
                        // Whitespace-only text also counts as missing. Malformed JSON makes
                        // DeserializeObject throw, and that error reaches the catch below and is
                        // rethrown with its message only.
                        return string.IsNullOrWhiteSpace(sWartosc) ? null : Newtonsoft.Json.JsonConvert.DeserializeObject<MyJsonDataClass>(sWartosc);
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes the profile row through the [__i-ZamDD_Usun] procedure, on a connection opened
        /// and disposed within this call.
        /// </summary>
        public static void UsunProfil(string sConStr, int idProfilu)
        {
            try
            {
                using (SqlConnection myConn = new SqlConnection(sConStr))
                {
                    myConn.Open();

                    using (SqlCommand myCmd = new SqlCommand())
                    {
                        myCmd.CommandType = CommandType.StoredProcedure;
                        myCmd.Connection = myConn;
                        // The procedure name is schema-qualified and bracketed because of the
                        // hyphen; idProfilu is its only input.
                        myCmd.CommandText = "[dbo].[__i-ZamDD_Usun]";
                        myCmd.Parameters.Add(new SqlParameter("@id_profilu", idProfilu));

                        int rowsDeleted = myCmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
    }
}
