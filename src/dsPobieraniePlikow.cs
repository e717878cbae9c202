/*
 * Runs the operations behind the operations window. It imports EDI XML invoices into Optima
 * documents and writes product lists to text files for the collector, the scale and PCM. It shows
 * a planning grid and imports service orders and devices through dsKsiegowosc.importujZLogiem. All
 * SQL runs on the shared dsDokument.conn, which polacz reopens when needed. polecenie builds
 * parameterised commands from name/value pairs, and progress goes to Program.po.addStep.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using CDNBase;
using CDNHeal;
using CDNSrs;
using DokumentLibrary;

namespace optimaEdi
{
    /// <summary>
    /// Operacje uruchamiane przyciskami okna operacji.
    /// </summary>
    class dsPobieraniePlikow
    {
        /// <summary>
        /// Every query in this class goes through here. When the shared connection is null or not
        /// open, it reconnects through PolaczSql and returns dsDokument.conn as it stands after
        /// that call.
        /// </summary>
        private static SqlConnection polacz()
        {
            if (dsDokument.conn == null || dsDokument.conn.State != ConnectionState.Open)
            {
                dsDokumentOpt.PolaczSql(Program.Login);
            }
            return dsDokument.conn;
        }

        /// <summary>
        /// A query error is logged rather than thrown, so both a failed query and an unknown id
        /// return null.
        /// </summary>
        public static dsSchematyImportu.ImportSchematRow getSchemat(int id)
        {
            dsSchematyImportu ds = new dsSchematyImportu();
            try
            {
                SqlDataAdapter da = new SqlDataAdapter("select * from dbo.ImportSchemat where Isc_Id = @Id", polacz());
                da.SelectCommand.Parameters.AddWithValue("@Id", id);
                da.Fill(ds.ImportSchemat);
            }
            catch (Exception e)
            {
                Program.po.addStep("Błąd podczas pobierania schematu " + id + ": " + e.Message);
            }
            return ds.ImportSchemat.Count > 0 ? ds.ImportSchemat[0] : null;
        }

        public static dsSchematyImportu.ImportSchematRow getSchemat(dsSchematyImportu.SchematDomyslny domyslny)
        {
            // Takes the first schema returned for the default kind, and gives null when
            // getSchematy returns null.
            dsSchematyImportu.ImportSchematRow[] schematy = dsSchematyImportu.getSchematy(domyslny, polacz());
            return schematy != null ? schematy[0] : null;
        }

        /// <summary>
        /// Importuje każdy plik XML faktury z katalogu schematu; zaimportowane pliki przenosi do podkatalogu.
        /// </summary>
        public void ProcesujAutomat(dsSchematyImportu.ImportSchematRow schemat, bool ekranPosredni)
        {
            // Imported files move to this subfolder. Because GetFiles only looks at the top
            // folder, moved files are not picked up again on the next run. CreateDirectory does
            // nothing when the folder already exists.
            string zrobione = Path.Combine(schemat.Isc_Katalog, "zaimportowane");
            Directory.CreateDirectory(zrobione);
            foreach (string plik in Directory.GetFiles(schemat.Isc_Katalog, "*.xml"))
            {
                Program.po.addMainStep("Importuje plik " + plik);
                // Nothing here catches an exception from reading or saving. A bad XML file or
                // number stops the loop, and later files stay in place.
                dsDokumentOpt dok = wczytajEdi(plik);
                dok.sprawdzJednoski();
                bool zrob = true;
                // With the intermediate screen, the user reviews the document in a modal dialog.
                // If zapisz stays false, nothing is saved and the file is left for the next run.
                if (ekranPosredni)
                {
                    dokForm ddt = new dokForm();
                    ddt.dsDokument1 = dok;
                    ddt.ShowDialog();
                    zrob = ddt.zapisz;
                }
                // The && short-circuits, so saveToOptima runs only when zrob is true. The file
                // moves only when the saved document has a nonzero Id; otherwise it remains in the
                // source folder.
                if (zrob && dok.saveToOptima(false, schemat).Id != 0)
                {
                    // File.Move throws if a file of the same name is already in the subfolder.
                    File.Move(plik, Path.Combine(zrobione, Path.GetFileName(plik)));
                }
            }
        }

        /// <summary>
        /// Faktura EDI (XML) jako dokument: nagłówek, sprzedawca i pozycje.
        /// </summary>
        public static dsDokumentOpt wczytajEdi(string plik)
        {
            XmlDocument xml = new XmlDocument();
            xml.Load(plik);
            dsDokumentOpt dok = new dsDokumentOpt();
            // An XPath that finds no node gives an empty string, so missing fields never become
            // null.
            Func<XmlNode, string, string> tekst = (w, nazwa) =>
            {
                XmlNode n = w.SelectSingleNode(nazwa);
                return n == null ? "" : n.InnerText.Trim();
            };
            // A comma is turned into a dot before parsing with the invariant culture, so "12,50"
            // gives 12.50. An empty value gives 0, and other text throws FormatException.
            Func<XmlNode, string, decimal> liczba = (w, nazwa) =>
            {
                string s = tekst(w, nazwa).Replace(",", ".");
                return s == "" ? 0 : decimal.Parse(s, CultureInfo.InvariantCulture);
            };
            // Paths are relative to Invoice-Header. A missing or empty date returns the given
            // default.
            Func<string, DateTime, DateTime> data = (nazwa, domyslna) =>
            {
                string s = tekst(xml, "//Invoice-Header/" + nazwa);
                return s == "" ? domyslna : DateTime.Parse(s, CultureInfo.InvariantCulture);
            };
            dok.InvoiceNumber = tekst(xml, "//Invoice-Header/InvoiceNumber");
            dok.InvoiceDate = data("InvoiceDate", DateTime.Today);
            // The order matters because SalesDate and InvoicePaymentDueDate fall back to
            // dok.InvoiceDate. That date must already be set, and it falls back to today itself.
            dok.SalesDate = data("SalesDate", dok.InvoiceDate);
            dok.InvoicePaymentDueDate = data("InvoicePaymentDueDate", dok.InvoiceDate);
            // The seller block is optional; without it, the seller fields are not assigned.
            XmlNode s1 = xml.SelectSingleNode("//Invoice-Parties/Seller");
            if (s1 != null)
            {
                dok.SellerILN = tekst(s1, "ILN");
                dok.SellerTaxID = tekst(s1, "TaxID");
                dok.SellerAccountNumber = tekst(s1, "AccountNumber");
                dok.SellerName = tekst(s1, "Name");
                dok.SellerStreetAndNumber = tekst(s1, "StreetAndNumber");
                dok.SellerCityName = tekst(s1, "CityName");
                dok.SellerPostalCode = tekst(s1, "PostalCode");
                dok.SellerCountry = tekst(s1, "Country");
            }
            // Each Line-Item becomes one Elements row. NetAmount is taken from the file, not
            // computed from quantity and price.
            foreach (XmlNode l in xml.SelectNodes("//Invoice-Lines/Line/Line-Item"))
            {
                dsDokument.ElementsRow e = dok.Elements.NewElementsRow();
                e.EAN = tekst(l, "EAN");
                e.Code = tekst(l, "SupplierItemCode");
                e.Name = tekst(l, "ItemDescription");
                e.InvoiceQuantity = liczba(l, "InvoiceQuantity");
                e.UnitOfMeasure = tekst(l, "UnitOfMeasure");
                e.InvoiceUnitNetPrice = liczba(l, "InvoiceUnitNetPrice");
                e.TaxRate = liczba(l, "TaxRate");
                e.NetAmount = liczba(l, "NetAmount");
                dok.Elements.AddElementsRow(e);
            }
            return dok;
        }

        public static void ImportEdi()
        {
            // Uses the EDI schema and never shows the intermediate screen.
            new dsPobieraniePlikow().ProcesujAutomat(dsDokumentOpt.getSchematEDI(), false);
        }

        public static void DokumentZKolektora()
        {
            // Collector import with the collector schema and no intermediate screen.
            new dsDokumentOpt().ImportKolektor(dsDokumentOpt.getSchematKolektor(), false);
        }

        public static void SzybkiImportPlanow()
        {
            dsDokumentOpt.importPlany();
        }

        public static void realizujZamowienieNaKorekte(int trnId, bool zatwierdz)
        {
            // Completes the order given by trnId as a correction, on the shared connection, with
            // zatwierdz passed through.
            new dsDokumentOpt().ralizacjaKorektyZamowienia(false, polacz(), trnId, zatwierdz);
        }

        public static void pobierzIrealizujZamowienieKorekta()
        {
            new dsDokumentOpt().pobierajZamowieniaKorektyIrealizuj(false, polacz());
        }

        /// <summary>
        /// Plan (otwarte zamówienia wg towaru i dnia) w oknie z siatką WysylkiDGV.
        /// </summary>
        public static dsPlanowanie Planuj()
        {
            // PlanView rows arrive in date order, and each one goes through dodaj.
            // Convert.ToDecimal accepts any numeric column type for Ilosc.
            dsPlanowanie plan = new dsPlanowanie();
            using (SqlDataReader r = new SqlCommand("select TwrNazwa, Data, Ilosc from dbo.PlanView order by Data", polacz()).ExecuteReader())
            {
                while (r.Read())
                {
                    plan.dodaj(r.GetString(0), r.GetDateTime(1), Convert.ToDecimal(r.GetValue(2)));
                }
            }
            Program.po.addStep("Plan: towarów " + plan.Towary.Count);
            // The grid gets the plan now but is filled only when the window is shown.
            WysylkiDGV dgv = new WysylkiDGV();
            dgv.Dock = DockStyle.Fill;
            dgv.Plan = plan;
            // Klik w nagłówek dnia zaznacza jego kolumnę, w nagłówek towaru jego wiersz; bez sortowania.
            dgv.ColumnAdded += (s, e) => e.Column.SortMode = DataGridViewColumnSortMode.NotSortable;
            dgv.ColumnHeaderMouseClick += (s, e) =>
            {
                // An empty grid has no cell to move to, so the click is ignored. Otherwise the
                // clicked column is selected in the current row, or row 0 when no cell is current.
                if (dgv.Rows.Count == 0) return;
                dgv.CurrentCell = dgv[e.ColumnIndex, dgv.CurrentCell != null ? dgv.CurrentCell.RowIndex : 0];
                dgv.ZnaczKolumne();
            };
            dgv.RowHeaderMouseClick += (s, e) =>
            {
                // Keeps the current column, or column 0, and moves to the clicked row before
                // selecting it.
                dgv.CurrentCell = dgv[dgv.CurrentCell != null ? dgv.CurrentCell.ColumnIndex : 0, e.RowIndex];
                dgv.ZaznaczWiersz();
            };
            Form okno = new Form();
            okno.Text = "Planowanie";
            okno.Size = new System.Drawing.Size(900, 500);
            okno.Controls.Add(dgv);
            // FillUp runs once the window is shown, and only then is Sumowanie switched on.
            okno.Shown += (s, e) => { dgv.FillUp(); dgv.Sumowanie = true; };
            // Show is not modal, so the plan is returned while the window stays open.
            okno.Show();
            return plan;
        }

        /// <summary>
        /// Invariant culture always writes a dot as the decimal separator: 12.5m gives "12.5".
        /// </summary>
        static string liczba(decimal d)
        {
            return d.ToString(CultureInfo.InvariantCulture);
        }

        static SqlCommand polecenie(string sql, params object[] wartosci)
        {
            SqlCommand cmd = new SqlCommand(sql, polacz());
            for (int i = 0; i < wartosci.Length; i += 2)
            {
                cmd.Parameters.AddWithValue((string)wartosci[i], wartosci[i + 1]);
            }
            return cmd;
        }

        const string cenaTowaru = "ISNULL((select TwC_Wartosc from CDN.TwrCeny where TwC_TwrId = Twr_TwrId and TwC_Numer = @Cena), 0)";

        /// <summary>
        /// Towary do pliku kolektora (pola na pozycjach dow…Idx, jak czyta readKolektor), potem program wysyłania.
        /// Zero w filtrze oznacza brak filtra; cena 0 to cena z ustawienia ImpIdCeny.
        /// </summary>
        public static void EksportTowarow(int grupa, int magazyn, int cena, int kontrahent)
        {
            Properties.Settings u = Properties.Settings.Default;
            SqlCommand cmd = polecenie("select Twr_Kod, Twr_EAN, Twr_Nazwa, " +
                "ISNULL((select SUM(TwI_Ilosc) from CDN.TwrIlosci where TwI_TwrId = Twr_TwrId and (@Mag = 0 or TwI_MagId = @Mag)), 0) as Ilosc, " + cenaTowaru + " as Cena " +
                "from CDN.Towary where (@Grupa = 0 or Twr_TwGGIDNumer = @Grupa) and (@Knt = 0 or Twr_KntId = @Knt) order by Twr_Kod",
                "@Mag", magazyn, "@Cena", cena != 0 ? cena : u.ImpIdCeny, "@Grupa", grupa, "@Knt", kontrahent);
            // Each line has as many fields as the highest configured index plus one. For example,
            // indexes 0, 2, 1 and 3 give 4 fields. Fields no index points to stay empty, and if
            // two settings share an index, the later assignment wins.
            int pola = new[] { u.dowEanIdx, u.dowQuantIdx, u.dowPriceIdx, u.dowNameIdx }.Max() + 1;
            List<string> linie = new List<string>();
            using (SqlDataReader r = cmd.ExecuteReader())
            {
                while (r.Read())
                {
                    string[] p = Enumerable.Repeat("", pola).ToArray();
                    // A product without an EAN, whether null or empty, is written with its code
                    // instead.
                    string ean = r.IsDBNull(1) ? "" : r.GetString(1);
                    decimal c = Convert.ToDecimal(r["Cena"]);
                    p[u.dowEanIdx] = ean != "" ? ean : r.GetString(0);
                    p[u.dowQuantIdx] = liczba(Convert.ToDecimal(r["Ilosc"]));
                    // Both branches use Math.Round's default banker's rounding. For a price of
                    // 12.345, grosze give 1234.5, which rounds to "1234", and the other branch
                    // gives "12.34".
                    p[u.dowPriceIdx] = u.CenaWgroszach ? Math.Round(c * 100).ToString("0") : liczba(Math.Round(c, 2));
                    // A semicolon is the field separator, so semicolons inside names become
                    // commas.
                    p[u.dowNameIdx] = r.GetString(2).Replace(";", ",");
                    linie.Add(string.Join(";", p));
                }
            }
            // The file is overwritten on each export. The upload program is started only when
            // PominKolektor is off.
            File.WriteAllLines(u.uploadFile, linie);
            Program.po.addStep("Eksport do kolektora: towarów " + linie.Count);
            if (!u.PominKolektor)
            {
                dsDokument.uruchomProgram(u.uploadPath, u.uploadFile, true);
            }
        }

        /// <summary>
        /// Towary ważone (jm kg) do pliku wagi: numer, kod, nazwa i cena brutto; potem program wagi, gdy jest ustawiony.
        /// </summary>
        public static void EksportNaWage()
        {
            Properties.Settings u = Properties.Settings.Default;
            // Only products whose unit is exactly "kg" are exported, priced from the ImpIdCeny
            // price number.
            SqlCommand cmd = polecenie("select Twr_TwrId, Twr_Kod, Twr_Nazwa, ISNULL(Twr_Stawka, 0) as Stawka, " + cenaTowaru + " as Cena from CDN.Towary where Twr_JM = @JM order by Twr_TwrId",
                "@Cena", u.ImpIdCeny, "@JM", "kg");
            List<string> linie = new List<string>();
            using (SqlDataReader r = cmd.ExecuteReader())
            {
                while (r.Read())
                {
                    // The net price is grossed up and rounded to 2 places. A net of 10.00 at rate
                    // 23 gives 10 × 123 / 100 = 12.30. A missing rate counts as 0.
                    decimal brutto = Math.Round(Convert.ToDecimal(r["Cena"]) * (100 + Convert.ToDecimal(r["Stawka"])) / 100, 2);
                    linie.Add(r["Twr_TwrId"] + ";" + r["Twr_Kod"] + ";" + ((string)r["Twr_Nazwa"]).Replace(";", ",") + ";" + liczba(brutto));
                }
            }
            File.WriteAllLines(u.WagaFile, linie);
            Program.po.addStep("Eksport na wagę: towarów " + linie.Count);
            // With no scale program path set, only the file is written.
            if (u.WagaPath != "")
            {
                dsDokument.uruchomProgram(u.WagaPath, u.WagaFile, true);
            }
        }

        /// <summary>
        /// Dokument do pliku tekstowego w katalogu: nagłówek (numer, data, kontrahent) i pozycje (EAN lub kod, nazwa, ilość, cena netto lub brutto, stawka).
        /// </summary>
        public static void EksportDokPCM(int trnId, int cena, bool brutto, string katalog, string nazwa)
        {
            string naglowek = null;
            using (SqlDataReader r = polecenie("select TrN_NumerPelny, TrN_DataDok, ISNULL(Knt_Kod, '') as Knt_Kod from CDN.TraNag left join CDN.Kontrahenci on Knt_KntId = TrN_PodId where TrN_TrNID = @TrNId",
                "@TrNId", trnId).ExecuteReader())
            {
                // An unknown document is logged and nothing is written.
                if (!r.Read())
                {
                    Program.po.addStep("Eksport PCM: brak dokumentu " + trnId);
                    return;
                }
                // Header line: full number; date as yyyy-MM-dd; contractor code. The code is empty
                // when the left join finds no contractor.
                naglowek = r.GetString(0) + ";" + r.GetDateTime(1).ToString("yyyy-MM-dd") + ";" + r.GetString(2);
            }
            List<string> linie = new List<string> { naglowek };
            // Prices come from the price list numbered cena, not from the document lines. Unlike
            // EksportTowarow, 0 is not replaced by ImpIdCeny here. Lines follow TrE_Lp.
            using (SqlDataReader r = polecenie("select ISNULL(NULLIF(Twr_EAN, ''), Twr_Kod) as Kod, Twr_Nazwa, TrE_Ilosc, " + cenaTowaru + " as Cena, ISNULL(TrE_Stawka, 0) as Stawka " +
                "from CDN.TraElem join CDN.Towary on Twr_TwrId = TrE_TwrId where TrE_TrNId = @TrNId order by TrE_Lp", "@TrNId", trnId, "@Cena", cena).ExecuteReader())
            {
                while (r.Read())
                {
                    decimal stawka = Convert.ToDecimal(r["Stawka"]);
                    decimal c = Convert.ToDecimal(r["Cena"]);
                    if (brutto)
                    {
                        // Gross = net × (100 + rate) / 100, so 100 at 23 gives 123. Rounding to 2
                        // places happens only when the line is written.
                        c = c * (100 + stawka) / 100;
                    }
                    linie.Add(r["Kod"] + ";" + ((string)r["Twr_Nazwa"]).Replace(";", ",") + ";" + liczba(Convert.ToDecimal(r["TrE_Ilosc"])) + ";" + liczba(Math.Round(c, 2)) + ";" + liczba(stawka));
                }
            }
            // With no name given, the file is named after the document number. The platform's
            // invalid file name characters and the listed ones become '_', so "FA/12/X" gives
            // "FA_12_X.txt".
            if (nazwa == "")
            {
                nazwa = naglowek.Split(';')[0];
                foreach (char z in Path.GetInvalidFileNameChars().Concat("\\/:*?\"<>|"))
                {
                    nazwa = nazwa.Replace(z, '_');
                }
                nazwa = nazwa + ".txt";
            }
            // The folder is created if missing, and an existing file of the same name is
            // overwritten.
            Directory.CreateDirectory(katalog);
            File.WriteAllLines(Path.Combine(katalog, nazwa), linie);
            Program.po.addStep("Eksport PCM: " + Path.Combine(katalog, nazwa));
        }

        /// <summary>
        /// Zlecenia serwisowe ze źródła (tylko wskazane, gdy podano id albo numer), z pominięciem już zaimportowanych.
        /// </summary>
        public static void ZlecenieSerwisowe(int id, string numer)
        {
            // Id 0 and an empty numer switch their filters off, and a null numer is treated as
            // empty. For each source row, the lambda creates one service order, saves it and
            // returns its ID to importujZLogiem.
            dsKsiegowosc.importujZLogiem(polecenie("select * from dbo.SrsZleceniaImpView where (@Id = 0 or SrZ_Id = @Id) and (@Numer = '' or SrZ_Numer = @Numer) order by SrZ_Id", "@Id", id, "@Numer", numer ?? ""),
                dsKsiegowosc.RodzajImportu.ZleceniaSerwisowe, null, (sesja, w) =>
                {
                    IZlecenieSerwisowe z = (IZlecenieSerwisowe)((ZleceniaSerwisowe)sesja.CreateObject("CDN.ZleceniaSerwisowe", null)).AddNew();
                    z.Podmiot = dsKsiegowosc.kontrahent(sesja, w["SrZ_KntKod"]);
                    z.Opis = (string)w["SrZ_Opis"];
                    z.DataDok = (DateTime)w["SrZ_Data"];
                    z.NumerObcy = (string)w["SrZ_Numer"];
                    sesja.Save();
                    return z.ID;
                });
        }

        /// <summary>
        /// Urządzenia serwisowe kontrahentów: istniejące (kontrahent + kod towaru) dostają nową nazwę i datę gwarancji, brakujące są zakładane.
        /// </summary>
        public static void UprawnieniaSerwisowe()
        {
            // Each source row is matched to a device by the contractor's PodmiotID and the product
            // code.
            dsKsiegowosc.importujZLogiem(polecenie("select * from dbo.SrsUprawnieniaView order by SrU_Id"), dsKsiegowosc.RodzajImportu.UprawnieniaSerwisowe, null, (sesja, w) =>
            {
                IPodmiot knt = dsKsiegowosc.kontrahent(sesja, w["SrU_KntKod"]);
                UrzadzeniaSerwisowe kol = (UrzadzeniaSerwisowe)sesja.CreateObject("CDN.UrzadzeniaSerwisowe", null);
                IUrzadzenieSerwisowe u;
                try
                {
                    // The collection indexer throws when no row matches. Any exception from this
                    // lookup leads to a new device for that contractor and code.
                    u = (IUrzadzenieSerwisowe)kol["SrU_PodId = " + knt.PodmiotID + " and SrU_TwrKod = '" + ((string)w["SrU_TwrKod"]).Replace("'", "''") + "'"];
                }
                catch (Exception)
                {
                    u = (IUrzadzenieSerwisowe)kol.AddNew();
                    u.Podmiot = knt;
                    u.TowarKod = (string)w["SrU_TwrKod"];
                }
                // The name and guarantee date are set whether the device was found or created,
                // then saved for each row.
                u.Nazwa = (string)w["SrU_Nazwa"];
                u.DataGwarancji = (DateTime)w["SrU_DataGwarancji"];
                sesja.Save();
                return u.ID;
            });
        }
    }
}
