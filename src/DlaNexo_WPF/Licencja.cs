using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using Pomocne;

namespace DlaNexo_WPF
{
    /// <summary>
    /// The licence of one program for one company (NIP), kept in [dbo].[__welrobex_Licencje] and
    /// read and written through its two procedures. Names no WPF type.
    /// </summary>
    public class Licencja
    {
        private readonly string nip;
        private readonly string program;

        /// <summary>
        /// A licence is kept per NIP and program; the version is not part of it.
        /// </summary>
        public Licencja(string nip, string program, string version)
        {
            this.nip = nip;
            this.program = program;
        }

        /// <summary>
        /// The stored licence, encrypted as the licence server handed it out.
        /// </summary>
        public string _Licencja { get; private set; }
        public DateTime DataWaznosci { get; private set; }
        public bool CzyDemo { get; private set; }
        public string NrLicencji { get; private set; }
        public string DajNrLicencji => NrLicencji;
        public string Dystrybutor { get; private set; }
        public int IleStanowisk { get; private set; }
        public string DajDateLicencji => DataWaznosci.ToShortDateString();

        /// <summary>
        /// Reads the stored licence of the NIP and program. False when there is none or it is not
        /// a licence of this NIP and program; the properties are then left as they were. With
        /// UseAccessChecker a database that can't be reached or read counts as no licence;
        /// without it the error reaches the caller.
        /// </summary>
        public bool WczytajDaneLicencjiDB(string sConStr, bool UseAccessChecker)
        {
            try
            {
                using (var cn = new SqlConnection(sConStr))
                using (var cmd = new SqlCommand("[dbo].[__welrobex_Licencja_Daj]", cn) { CommandType = CommandType.StoredProcedure })
                {
                    cmd.Parameters.AddWithValue("@NIP", nip ?? string.Empty);
                    cmd.Parameters.AddWithValue("@Program", program ?? string.Empty);
                    cn.Open();
                    using (SqlDataReader dr = cmd.ExecuteReader())
                    {
                        if (!dr.Read() || !CzyLicencjaDla(Convert.ToString(dr["Licencja"]), nip, program))
                            return false;

                        _Licencja = Convert.ToString(dr["Licencja"]);
                        DataWaznosci = DateTime.Parse(Szyfrowanie.Deszyfrujv2(_Licencja).Split('|')[4], CultureInfo.InvariantCulture);
                        CzyDemo = Convert.ToBoolean(dr["CzyDemo"]);
                        NrLicencji = Convert.ToString(dr["NrLicencji"]);
                        Dystrybutor = Convert.ToString(dr["Dystrybutor"]);
                        IleStanowisk = Convert.ToInt32(dr["IleStanowisk"]);
                        return true;
                    }
                }
            }
            catch (SqlException) when (UseAccessChecker)
            {
                return false;
            }
        }

        /// <summary>
        /// Stores the licence the licence server handed out for the NIP and program, replacing the
        /// one stored before. iWersjaGeneratora is the version of the licence server that issued
        /// it (LicGen_v4 gives 4).
        /// </summary>
        public void ZapiszLicencjeDB(string sConStr, string sProgram, string sWersja, bool bDemo, string sLicencja, DateTime dDataWaznosci,
            int iIleStanowisk, string sNrLicencji, string sDystrybutor, int iWersjaGeneratora)
        {
            using (var cn = new SqlConnection(sConStr))
            using (var cmd = new SqlCommand("[dbo].[__welrobex_Licencja_Zmien]", cn) { CommandType = CommandType.StoredProcedure })
            {
                cmd.Parameters.AddWithValue("@NIP", nip ?? string.Empty);
                cmd.Parameters.AddWithValue("@Program", sProgram ?? string.Empty);
                cmd.Parameters.AddWithValue("@Wersja", (object)sWersja ?? DBNull.Value);
                cmd.Parameters.AddWithValue("@CzyDemo", bDemo);
                cmd.Parameters.AddWithValue("@Licencja", sLicencja);
                cmd.Parameters.AddWithValue("@DataWaznosci", dDataWaznosci);
                cmd.Parameters.AddWithValue("@IleStanowisk", iIleStanowisk);
                cmd.Parameters.AddWithValue("@NrLicencji", (object)sNrLicencji ?? DBNull.Value);
                cmd.Parameters.AddWithValue("@Dystrybutor", (object)sDystrybutor ?? DBNull.Value);
                cmd.Parameters.AddWithValue("@WersjaGeneratora", iWersjaGeneratora);
                cn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// True when the stored licence is a cipher text of Szyfrowanie whose plain text is a
        /// licence for this NIP and program: '|'-separated fields "NrLicencji|NIP|Program|Wersja|
        /// DataWaznosci|IleStanowisk|Klient|Obszary" (the areas separated by ';'). A plain text, a
        /// shorter text, an empty NIP, another NIP or program, or no validity date is refused. The
        /// validity date the callers check is the licence's own, not the table's copy.
        /// </summary>
        public static bool CzyLicencjaDla(string sLicencja, string sNIP, string sProgram)
        {
            string sJawna = Szyfrowanie.Deszyfrujv2(sLicencja);
            if (string.IsNullOrEmpty(sJawna) || sJawna == sLicencja || string.IsNullOrEmpty(sNIP))
                return false;
            string[] pola = sJawna.Split('|');
            DateTime dataWaznosci;
            return pola.Length >= 8 && pola[1] == sNIP && pola[2] == sProgram
                && DateTime.TryParse(pola[4], CultureInfo.InvariantCulture, DateTimeStyles.None, out dataWaznosci);
        }
    }
}
