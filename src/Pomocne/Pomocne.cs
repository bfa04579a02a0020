using System;
using System.Data;
using System.Data.SqlClient;

namespace Pomocne
{
    /// <summary>
    /// Runs plain SQL on the caller's open connection.
    /// </summary>
    public static class Pomocne
    {
        /// <summary>
        /// Returns the first result set. bBezLimituCzasu lifts the 30 s command timeout, for
        /// checks and scripts run while installing. Errors reach the caller.
        /// </summary>
        public static DataTable RunSQL(SqlConnection cn, string sql, bool bBezLimituCzasu)
        {
            using (var cmd = new SqlCommand(sql, cn))
            {
                if (bBezLimituCzasu)
                    cmd.CommandTimeout = 0;
                var dt = new DataTable();
                using (var da = new SqlDataAdapter(cmd))
                {
                    da.Fill(dt);
                }
                return dt;
            }
        }

        /// <summary>
        /// The value of the given column in the first row, or "" when there is no row or it is
        /// NULL.
        /// </summary>
        public static string RunSQLRetString(SqlConnection cn, string sql, string sKolumna, bool bBezLimituCzasu)
        {
            DataTable dt = RunSQL(cn, sql, bBezLimituCzasu);
            if (dt.Rows.Count == 0)
                return string.Empty;
            return Convert.ToString(dt.Rows[0][sKolumna]);
        }
    }
}
