/*
 * Holds one trade document: header fields plus the Naglowki and Elements tables, filled from
 * schema SQL queries or from a collector text file. Each query carries a COND placeholder, which
 * is replaced by a condition string, and receives @TrNId and @CenaId. getFromDataBase fills the
 * fields from the header row, then loads the items, then applies the price percentage, in that
 * order. Two static connections are shared by the whole process; remoteConn is opened by
 * PolaczRemoteSql and used by updateAfterImport. uruchomProgram runs an external program on a
 * file.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace DokumentLibrary
{
    public partial class dsDokument
    {
        public static SqlConnection conn;
        /// <summary>
        /// Assigned in this class only by PolaczRemoteSql; one shared source connection serves
        /// every caller.
        /// </summary>
        public static SqlConnection remoteConn;

        /// <summary>
        /// Header fields keep these defaults whenever the header query lacks the matching column or
        /// returns NULL there.
        /// </summary>
        public int SellerId = 0;
        public string SellerTaxID = "";
        public string SellerName = "";
        public string SellerILN = "";
        public string SellerCode = "";
        public string SellerStreetAndNumber = "";
        public string SellerPostalCode = "";
        public string SellerCountry = "";
        public string SellerCityName = "";
        public string SellerAccountNumber = "";
        public string InvoiceNumber = "";
        public DateTime InvoiceDate = DateTime.Today;
        public DateTime SalesDate = DateTime.Today;
        public DateTime InvoicePaymentDueDate = DateTime.Today;
        public string InvoiceMag = "";
        public int TrN_Korekta = 0;
        public int TrN_ZwrIdOpt = 0;
        public int CenaId = 0;
        /// <summary>
        /// Percent applied to item prices at the end of getFromDataBase; 0 leaves prices as read.
        /// </summary>
        public decimal ZmienCeneProcent = 0;

        public class ImportResoult
        {
            public int Id = 0;
            public string Numer = "";
        }

        /// <summary>
        /// Porządki: usuwa zapisy korekt zamówień, których dokument korekty już nie istnieje.
        /// </summary>
        public static string porzadkujZamowieniaNaKorekte =
            "delete from CDN.KorektyZamowien where Kzm_KorId not in (select TrN_TrNID from CDN.TraNag)";

        /// <summary>
        /// Zamówienia, na których zostało coś do skorygowania; COND zawęża typ i definicję dokumentu.
        /// </summary>
        public static string getListaZamowieniaNaKorekte =
            "select distinct TrN_TrNID as TrN_TrNId from CDN.TraNag join CDN.TraElem on TrE_TrNId = TrN_TrNID " +
            "where TrN_Anulowany = 0 COND and TrE_Ilosc > (select ISNULL(SUM(Kzm_Ilosc), 0) from CDN.KorektyZamowien where Kzm_TrEId = TrE_TrEID)";

        /// <summary>
        /// Pozycje zamówienia z ilością, która jeszcze czeka na korektę (dopisywany warunek na TrE_TrNId).
        /// </summary>
        public static string getZamowienieKorekta =
            "select TrN_TrNID as TrN_TrNId, TrE_TrEID as TrE_TrEId, TrE_TwrId, TrN_NumerPelny, TrN_PodId, TrN_MagZrdId, " +
            "TrE_Ilosc - (select ISNULL(SUM(Kzm_Ilosc), 0) from CDN.KorektyZamowien where Kzm_TrEId = TrE_TrEID) as TrE_DoKorekty " +
            "from CDN.TraNag join CDN.TraElem on TrE_TrNId = TrN_TrNID where TrN_Anulowany = 0";

        /// <summary>
        /// Pozycje faktury: TrE_DoKorekty to minus ilość, która po dotychczasowych korektach jeszcze została.
        /// </summary>
        public static string getFakturaPozycjeDoKorekty =
            "select e.TrE_TrEID as TrE_TrEId, e.TrE_Lp, e.TrE_TwrId, -(e.TrE_Ilosc + (select ISNULL(SUM(k.TrE_Ilosc), 0) from CDN.TraElem k " +
            "join CDN.TraNag kn on kn.TrN_TrNID = k.TrE_TrNId where kn.TrN_ZwrId = e.TrE_TrNId and k.TrE_Lp = e.TrE_Lp)) as TrE_DoKorekty " +
            "from CDN.TraElem e where 1 = 1";

        /// <summary>
        /// Keeps the open connection when its connection string matches the schema's; otherwise
        /// closes any old one and opens a new one, so switching schemas replaces the shared
        /// remoteConn.
        /// </summary>
        public static void PolaczRemoteSql(dsSchematyImportu.ImportSchematRow schemat)
        {
            if (remoteConn != null && remoteConn.State == ConnectionState.Open && remoteConn.ConnectionString == schemat.Isc_ConnectionString)
            {
                return;
            }
            if (remoteConn != null)
            {
                remoteConn.Close();
            }
            remoteConn = new SqlConnection(schemat.Isc_ConnectionString);
            remoteConn.Open();
        }

        /// <summary>
        /// Zapytanie "po imporcie" schematu: oznacza dokument źródłowy numerem i ID z Optimy.
        /// </summary>
        public static void updateAfterImport(string afterQuery, int trnId, int iscId, ImportResoult ir)
        {
            // Needs remoteConn already opened by PolaczRemoteSql for the same schema; a null Numer
            // is sent as an empty string.
            SqlCommand cmd = new SqlCommand(afterQuery, remoteConn);
            cmd.Parameters.AddWithValue("@TrNId", trnId);
            cmd.Parameters.AddWithValue("@IscId", iscId);
            cmd.Parameters.AddWithValue("@Id", ir.Id);
            cmd.Parameters.AddWithValue("@Numer", ir.Numer ?? "");
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Replaces the whole header table with nagQuery's rows; a null cond just removes the COND
        /// placeholder.
        /// </summary>
        public void getNagFromDataBaseFiltr(SqlConnection conn, string cond, string nagQuery)
        {
            Naglowki.Clear();
            new SqlDataAdapter(nagQuery.Replace("COND", cond ?? ""), conn).Fill(Naglowki);
        }

        public void getFromDataBase(SqlConnection conn, int trnId, int cena, string warunek, string nagQuery, string elemQuery)
        {
            CenaId = cena;
            DataTable nag = new DataTable();
            SqlDataAdapter da = new SqlDataAdapter(nagQuery.Replace("COND", warunek ?? ""), conn);
            da.SelectCommand.Parameters.AddWithValue("@TrNId", trnId);
            da.Fill(nag);
            // Only rows whose TrN_TrNID equals trnId are used; if none match, the fields keep
            // their values and no header is added, but items still load. Naglowki is not cleared
            // here, so each matching row is added to the rows already there.
            foreach (DataRow r in nag.Select("TrN_TrNID = " + trnId))
            {
                SellerId = (int)pole(r, "SellerId", SellerId);
                SellerTaxID = (string)pole(r, "SellerTaxID", SellerTaxID);
                SellerName = (string)pole(r, "SellerName", SellerName);
                SellerILN = (string)pole(r, "SellerILN", SellerILN);
                SellerCode = (string)pole(r, "SellerCode", SellerCode);
                SellerStreetAndNumber = (string)pole(r, "SellerStreetAndNumber", SellerStreetAndNumber);
                SellerPostalCode = (string)pole(r, "SellerPostalCode", SellerPostalCode);
                SellerCountry = (string)pole(r, "SellerCountry", SellerCountry);
                SellerCityName = (string)pole(r, "SellerCityName", SellerCityName);
                SellerAccountNumber = (string)pole(r, "SellerAccountNumber", SellerAccountNumber);
                InvoiceNumber = (string)pole(r, "InvoiceNumber", InvoiceNumber);
                InvoiceDate = (DateTime)pole(r, "InvoiceDate", InvoiceDate);
                SalesDate = (DateTime)pole(r, "SalesDate", SalesDate);
                InvoicePaymentDueDate = (DateTime)pole(r, "InvoicePaymentDueDate", InvoicePaymentDueDate);
                InvoiceMag = (string)pole(r, "MAG_Symbol", InvoiceMag);
                TrN_Korekta = (int)pole(r, "TrN_Korekta", TrN_Korekta);
                TrN_ZwrIdOpt = (int)pole(r, "TrN_ZwrIdOpt", TrN_ZwrIdOpt);
                Naglowki.ImportRow(r);
            }
            getElemFromDataBase(conn, trnId, cena, warunek, "", elemQuery);
            // Applies the ZmienCeneProcent field, so a percent set before the call acts on the
            // items just loaded.
            ZmienCeneOProcent(ZmienCeneProcent);
        }

        /// <summary>
        /// Wartość kolumny nagłówka w typie pola; brak kolumny lub NULL zostawia wartość dotychczasową.
        /// </summary>
        private static object pole(DataRow r, string kolumna, object dotychczas)
        {
            if (!r.Table.Columns.Contains(kolumna) || r.IsNull(kolumna))
            {
                return dotychczas;
            }
            // Converts to the type of the current value, which is what the caller's cast expects;
            // e.g. a decimal 5 becomes int 5 for SellerId, and text is parsed with invariant
            // culture. An unconvertible value throws.
            return Convert.ChangeType(r[kolumna], dotychczas.GetType(), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A nonzero trnId replaces cond with that id in parentheses, and then warunek is appended;
        /// e.g. trnId 42 with warunek " and x" puts "( 42 ) and x" in place of COND. With trnId 0
        /// the caller's cond is used.
        /// </summary>
        public void getElemFromDataBase(SqlConnection conn, int trnId, int cena, string warunek, string cond, string elemQuery)
        {
            if (trnId != 0)
            {
                cond = "( " + trnId + " )";
            }
            Elements.Clear();
            SqlDataAdapter da = new SqlDataAdapter(elemQuery.Replace("COND", cond + (warunek ?? "")), conn);
            da.SelectCommand.Parameters.AddWithValue("@TrNId", trnId);
            da.SelectCommand.Parameters.AddWithValue("@CenaId", cena);
            da.Fill(Elements);
        }

        /// <summary>
        /// Scales each unit price and net amount by (100 + procent)/100, rounded to 2 places: 10
        /// turns 12.50 into 13.75, and -5 turns 20.00 into 19.00. Each value is rounded on its own,
        /// so a net amount need not equal quantity times the new price.
        /// </summary>
        public void ZmienCeneOProcent(decimal procent)
        {
            if (procent == 0)
            {
                return;
            }
            foreach (ElementsRow e in Elements)
            {
                e.InvoiceUnitNetPrice = Math.Round(e.InvoiceUnitNetPrice * (100 + procent) / 100, 2);
                e.NetAmount = Math.Round(e.NetAmount * (100 + procent) / 100, 2);
            }
        }

        /// <summary>
        /// Plik kolektora: jedna pozycja na linię, pola rozdzielone ';' na podanych pozycjach.
        /// </summary>
        public void readKolektor(string plik, int eanIdx, int quantIdx, int priceIdx, int nameIdx, bool cenaWgroszach)
        {
            Elements.Clear();
            foreach (string linia in File.ReadAllLines(plik))
            {
                string[] p = linia.Split(';');
                // Blank lines and lines too short to hold the EAN or quantity field are skipped
                // without error.
                if (linia.Trim() == "" || p.Length <= eanIdx || p.Length <= quantIdx)
                {
                    continue;
                }
                ElementsRow e = Elements.NewElementsRow();
                e.EAN = p[eanIdx].Trim();
                e.Code = "";
                e.UnitOfMeasure = "szt";
                e.InvoiceQuantity = liczba(p[quantIdx]);
                // A negative or out-of-range priceIdx leaves the price unset; with cenaWgroszach,
                // a field of 1250 becomes 12.50.
                if (priceIdx >= 0 && priceIdx < p.Length)
                {
                    e.InvoiceUnitNetPrice = liczba(p[priceIdx]) / (cenaWgroszach ? 100 : 1);
                }
                e.Name = (nameIdx >= 0 && nameIdx < p.Length) ? p[nameIdx].Trim() : e.EAN;
                e.NetAmount = Math.Round(e.InvoiceQuantity * e.InvoiceUnitNetPrice, 2);
                Elements.AddElementsRow(e);
            }
        }

        /// <summary>
        /// Turns a comma into a dot before parsing invariantly, so both 12,5 and 12.5 give 12.5; an
        /// empty field gives 0, and non-numeric text makes decimal.Parse throw.
        /// </summary>
        private static decimal liczba(string s)
        {
            s = s.Trim().Replace(",", ".");
            return s == "" ? 0 : decimal.Parse(s, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Passes plik as one quoted argument so spaces in the path survive. Without czekaj it
        /// returns 0 right after start; with it, it blocks until exit and returns the exit code.
        /// Any exception while starting or waiting yields -1.
        /// </summary>
        public static int uruchomProgram(string sciezka, string plik, bool czekaj)
        {
            try
            {
                Process p = Process.Start(new ProcessStartInfo(sciezka, "\"" + plik + "\"") { UseShellExecute = false });
                if (!czekaj)
                {
                    return 0;
                }
                p.WaitForExit();
                return p.ExitCode;
            }
            catch (Exception)
            {
                return -1;
            }
        }
    }
}
