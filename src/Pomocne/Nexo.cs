using System;
using System.Data.SqlClient;

namespace Pomocne
{
    /// <summary>
    /// Reads from the nexo database what the program needs about its own company and operators.
    /// </summary>
    public static class Nexo
    {
        /// <summary>
        /// The NIP of the company the database belongs to, or "" when none is set.
        /// </summary>
        public static string DajNIP(string sConStr)
        {
            return DajWartosc(sConStr, "SELECT TOP(1) P.NIP FROM ModelDanychContainer.Podmioty P WHERE P.__MdmDiscriminator__ = @Rodzaj", "@Rodzaj", "Firma");
        }

        /// <summary>
        /// The short name of the company the database belongs to.
        /// </summary>
        public static string DajNazwe(string sConStr)
        {
            return DajWartosc(sConStr, "SELECT TOP(1) P.NazwaSkrocona FROM ModelDanychContainer.Podmioty P WHERE P.__MdmDiscriminator__ = @Rodzaj", "@Rodzaj", "Firma");
        }

        /// <summary>
        /// The login under which the operator signs in to the engine.
        /// </summary>
        public static string DajLoginDla(int idUzytkownika, string sConStr)
        {
            return DajWartosc(sConStr, "SELECT TOP(1) U.Login FROM ModelDanychContainer.Uzytkownicy U WHERE U.Id = @Id", "@Id", idUzytkownika);
        }

        private static string DajWartosc(string sConStr, string sql, string sParametr, object wartosc)
        {
            using (var cn = new SqlConnection(sConStr))
            using (var cmd = new SqlCommand(sql, cn))
            {
                cmd.Parameters.AddWithValue(sParametr, wartosc);
                cn.Open();
                return Convert.ToString(cmd.ExecuteScalar()) ?? string.Empty;
            }
        }
    }
}
