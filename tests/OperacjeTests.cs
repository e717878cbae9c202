/*
 * Runs each FormOperacje job end to end. A test builds a new company with Stanowisko.NowaFirma,
 * often adds a source database and an import scheme through Dane, opens the main window with Okno
 * and presses a button with Klik. Dialogs the job opens are answered through Stanowisko.Kliknij,
 * which is set up before the click with the button to press and an optional callback. Results are
 * checked by SQL against the company and, where document numbers or ids are written back, against
 * the source database. Properties.Settings.Default is one process-wide instance that several tests
 * change.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DokumentLibrary;
using Xunit;

namespace optimaEdi.Tests
{
    /// <summary>
    /// Each job as a click on its FormOperacje button, against both stand-ins.
    /// </summary>
    public class OperacjeTests
    {
        internal static FormOperacje Okno()
        {
            // Show is required: a control's Visible reads false while its form is not shown, and
            // the visibility tests rely on that.
            FormOperacje f = new FormOperacje();
            f.Show();
            return f;
        }

        internal static void Klik(Form f, string przycisk)
        {
            // Bledy is cleared first and must still be empty after the click, so anything recorded
            // there while the job runs fails the test.
            Stanowisko.Bledy = "";
            using (Stanowisko.Kliknij<Form>(null))
            {
                ((Button)f.Controls.Find(przycisk, true)[0]).PerformClick();
            }
            Assert.Equal("", Stanowisko.Bledy);
        }

        /// <summary>
        /// SQL scalars come back boxed. Convert.ToInt64 lets the assertions compare them with long
        /// literals whatever integer type the query returns.
        /// </summary>
        static long Ile(string katalog, string sql, params object[] w)
        {
            return Convert.ToInt64(Stanowisko.Sql(katalog, sql, w));
        }

        [Fact]
        public void Start_otwiera_okno_i_loguje_do_firmy_z_ustawien()
        {
            string firma = Stanowisko.NowaFirma();
            FormOperacje f = Okno();
            // Document operations are visible by default.
            Assert.True(f.Controls.Find("bRemoteImport", true)[0].Visible);
            Program.LogowanieAutomatyczne();
            // After automatic login, the connection is expected to open on the company that
            // NowaFirma just created.
            Assert.True(dsDokumentOpt.PolaczSql(Program.Login));
            Assert.Equal(firma, dsDokument.conn.Database);
            Program.Wylogowanie();
            Assert.Null(Program.Login);
            f.Close();
        }

        [Fact]
        public void CzyKomunalka_ukrywa_operacje_na_dokumentach()
        {
            Stanowisko.NowaFirma();
            // The setting is made before Okno so the window is built with it. Document buttons and
            // the order id field are hidden, while the accounting button stays visible.
            Properties.Settings.Default.CzyKomunalka = true;
            FormOperacje f = Okno();
            Assert.False(f.Controls.Find("bRemoteImport", true)[0].Visible);
            Assert.False(f.Controls.Find("nudTrnId", true)[0].Visible);
            Assert.True(f.Controls.Find("bKsiegowosc", true)[0].Visible);
            f.Close();
        }

        [Fact]
        public void ImportZOdleglejBazy_zapisuje_wybrane_dokumenty_po_podgladzie()
        {
            string firma = Stanowisko.NowaFirma();
            string z = Dane.Zrodlo();
            Dane.Schemat(firma, 1, 1, z);
            // The preview callback deletes header 2, so dokForm saves only document 1. Both hooks
            // are in place before the click that opens either dialog.
            using (Stanowisko.Kliknij<ImportZdalnyForm>("bImportuj", okno => okno.dsDokument1.Naglowki.Select("TrN_TrNID = 2")[0].Delete()))
            using (Stanowisko.Kliknij<dokForm>("bZapisz"))
            {
                Klik(Okno(), "bRemoteImport");
            }
            Assert.Equal(1L, Ile(firma, "select count(*) from CDN.TraNag where TrN_TypDokumentu = 301"));
            Assert.Equal(2L, Ile(firma, "select count(*) from CDN.TraElem"));
            // The seller is added as contractor DOSTA with its NIP.
            Assert.Equal(1L, Ile(firma, "select count(*) from CDN.Kontrahenci where Knt_NIP = '5260001246' and Knt_Kod = 'DOSTA'"));
            // The saved document's full number is written back to source row 1, while the dropped
            // row 2 keeps OptimaId 0.
            Assert.Equal(Stanowisko.Sql(firma, "select TrN_NumerPelny from CDN.TraNag"), Stanowisko.Sql(z, "select OptimaNumer from Dok where Id = 1"));
            Assert.Equal(0L, Ile(z, "select OptimaId from Dok where Id = 2"));
        }

        [Fact]
        public void UruchomSchemat_agregowany_laczy_naglowki_magazynu_w_jeden_dokument()
        {
            string firma = Stanowisko.NowaFirma();
            string z = Dane.Zrodlo();
            // The first scheme aggregates, and its element query gets an extra condition spliced
            // into Dane.Elem's where clause. The second scheme is a plain one.
            Dane.Schemat(firma, 1, 0, z, agreguj: 1, elem: Dane.Elem.Replace("where", "where @CenaId = 1 and"));
            Dane.Schemat(firma, 1, 0, z);
            using (Stanowisko.Kliknij<UruchomSchemat>("bUruchom", us =>
            {
                DataGridView g = (DataGridView)us.Controls.Find("dgvSchematy", true)[0];
                // Sorted by id descending, row 1 holds the lower id: the first, aggregating
                // scheme.
                g.Sort(g.Columns["Isc_Id"], System.ComponentModel.ListSortDirection.Descending);
                g.CurrentCell = g.Rows[1].Cells["Isc_Id"];
            }))
            {
                Klik(Okno(), "bUruchomSchemat");
            }
            // Two source headers become one document with three lines, and both source rows share
            // its Optima id.
            Assert.Equal(1L, Ile(firma, "select count(*) from CDN.TraNag"));
            Assert.Equal(3L, Ile(firma, "select count(*) from CDN.TraElem"));
            Assert.Equal(2L, Ile(z, "select count(*) from Dok where OptimaId = (select max(OptimaId) from Dok)"));
        }

        [Fact]
        public void SzybkiImport_importuje_plany_bez_formularza_i_uruchamia_procedure()
        {
            string firma = Stanowisko.NowaFirma();
            string z = Dane.Zrodlo();
            Stanowisko.Sql(firma, "CREATE TABLE Przeliczenia (Ile INT)");
            Stanowisko.Sql(z, "CREATE TABLE Przeliczenia (Ile INT)");
            // The pre statement inserts one row into Przeliczenia. A count of 1 in both the
            // company and the source database, with two orders imported, shows it ran once in each
            // rather than once per order.
            Dane.Schemat(firma, 1, 2, z, rodzaj: 308000, typDok: 308, pre: "INSERT INTO Przeliczenia VALUES (1)");
            // bImportPlanow works without opening a form, so no Kliknij hook is set.
            Klik(Okno(), "bImportPlanow");
            Assert.Equal(2L, Ile(firma, "select count(*) from CDN.TraNag where TrN_TypDokumentu = 308"));
            Assert.Equal(1L, Ile(firma, "select count(*) from Przeliczenia"));
            Assert.Equal(1L, Ile(z, "select count(*) from Przeliczenia"));
        }

        [Fact]
        public void ImportEDI_zapisuje_fakture_z_pliku_i_odklada_plik()
        {
            string firma = Stanowisko.NowaFirma();
            // A unique folder keeps runs apart. After the import the file must sit under
            // zaimportowane and be gone from the folder itself.
            string katalog = Path.Combine(Path.GetTempPath(), "edi" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(katalog);
            File.WriteAllText(Path.Combine(katalog, "fv.xml"), Edi);
            Dane.Schemat(firma, 11, 4, "", katalog: katalog);
            Klik(Okno(), "bImportEDI");
            // The invoice number becomes the document's foreign number, and the unit KGM is stored
            // as kg.
            Assert.Equal("EDI/77", Stanowisko.Sql(firma, "select TrN_NumerObcy from CDN.TraNag"));
            Assert.Equal(2.0, Stanowisko.Sql(firma, "select TrE_Ilosc from CDN.TraElem"));
            Assert.Equal("kg", Stanowisko.Sql(firma, "select Twr_JM from CDN.Towary"));
            Assert.True(File.Exists(Path.Combine(katalog, "zaimportowane", "fv.xml")));
            Assert.False(File.Exists(Path.Combine(katalog, "fv.xml")));
        }

        /// <summary>
        /// A one-line EDI invoice, also read by RegulyTests.fakturaEDI_i_mapowanie_jednostek.
        /// </summary>
        public const string Edi = @"<Document-Invoice>
  <Invoice-Header><InvoiceNumber>EDI/77</InvoiceNumber><InvoiceDate>2026-12-05</InvoiceDate><SalesDate>2026-12-04</SalesDate><InvoicePaymentDueDate>2026-12-19</InvoicePaymentDueDate></Invoice-Header>
  <Invoice-Parties><Seller><ILN>5909000000001</ILN><TaxID>PL7790001122</TaxID><AccountNumber>11 2222</AccountNumber><Name>Hurtownia EDI</Name>
    <StreetAndNumber>Polna 12/3</StreetAndNumber><CityName>Poznań</CityName><PostalCode>60-001</PostalCode><Country>PL</Country></Seller></Invoice-Parties>
  <Invoice-Lines><Line><Line-Item><EAN>5900000000017</EAN><SupplierItemCode>SER</SupplierItemCode><ItemDescription>Ser żółty</ItemDescription>
    <InvoiceQuantity>2</InvoiceQuantity><UnitOfMeasure>KGM</UnitOfMeasure><InvoiceUnitNetPrice>30.50</InvoiceUnitNetPrice><TaxRate>5</TaxRate><NetAmount>61.00</NetAmount></Line-Item></Line></Invoice-Lines>
</Document-Invoice>";

        [Fact]
        public void ImportKolektor_uruchamia_program_pobierania_i_zapisuje_plik_kolektora()
        {
            string firma = Stanowisko.NowaFirma();
            Dane.Schemat(firma, 100, 5, "");
            string plik = Path.Combine(Path.GetTempPath(), "kol" + Guid.NewGuid().ToString("N"));
            File.WriteAllText(plik + ".src", "5901234123457;3;250;Mleko\n5900000000024;1;1000;Kawa\n");
            // downloadPath names the script under the repository that the job runs. The
            // environment variable passes it the .src file, and downloadFile is the same base path
            // without the suffix.
            Environment.SetEnvironmentVariable("KOLEKTOR_ZRODLO", plik + ".src");
            Properties.Settings.Default.downloadPath = Path.Combine(Stanowisko.Repo, "stubs/kolektor.sh");
            Properties.Settings.Default.downloadFile = plik;
            Properties.Settings.Default.CenaWgroszach = true;
            Klik(Okno(), "bImportKolektor");
            Assert.Equal(2L, Ile(firma, "select count(*) from CDN.TraElem"));
            // With CenaWgroszach on, the price 250 becomes 2.5, so 3 × 2.5 = 7.5 is the expected
            // net value.
            Assert.Equal(7.5, Convert.ToDouble(Stanowisko.Sql(firma, "select TrE_WartoscNetto from CDN.TraElem where TrE_TwrKod = '5901234123457'")));
        }

        [Fact]
        public void Planowanie_pokazuje_zamowienia_wg_towaru_i_dnia()
        {
            string firma = Stanowisko.NowaFirma();
            Stanowisko.Sql(firma, "INSERT INTO CDN.Towary (Twr_Kod, Twr_Nazwa) VALUES ('A', 'Jabłka')");
            // Two orders (308) for tomorrow and the day after, plus a 302 document of 100 that the
            // plan must ignore.
            Stanowisko.Sql(firma, "INSERT INTO CDN.TraNag (TrN_TrNID, TrN_TypDokumentu, TrN_DataDok) VALUES (1, 308, @p0), (2, 308, @p1), (3, 302, @p0)", DateTime.Today.AddDays(1), DateTime.Today.AddDays(2));
            Stanowisko.Sql(firma, "INSERT INTO CDN.TraElem (TrE_TrNId, TrE_Lp, TrE_TwrId, TrE_Ilosc) VALUES (1, 1, 1, 4), (2, 1, 1, 6), (3, 1, 1, 100)");
            Klik(Okno(), "bPlanowanie");
            // The plan opens as its own form titled Planowanie. Last picks the newest one in case
            // an earlier test left one open.
            WysylkiDGV dgv = Application.OpenForms.Cast<Form>().Last(o => o.Text == "Planowanie").Controls.OfType<WysylkiDGV>().Single();
            Assert.Equal(1, dgv.Rows.Count);
            string jutro = DateTime.Today.AddDays(1).ToShortDateString();
            Assert.Equal(4m, dgv.getCell(jutro, "Jabłka").Value);
            Assert.True(dgv.Sumowanie);
            // The header click handlers are protected, so they are invoked by reflection with a
            // left click. An index of -1 addresses the header row or the header column.
            Action<string, int, int> naglowek = (metoda, kolumna, wiersz) => typeof(DataGridView).GetMethod(metoda, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(dgv, new object[] { new DataGridViewCellMouseEventArgs(kolumna, wiersz, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)) });
            naglowek("OnColumnHeaderMouseClick", dgv.Columns[jutro].Index, -1);
            // The column header for tomorrow shows a sum of 4.
            Assert.EndsWith("|\n4", dgv.Columns[jutro].HeaderText);
            naglowek("OnRowHeaderMouseClick", -1, 0);
            // The row header shows 4 + 6 = 10, without the 100 from the 302 document.
            Assert.EndsWith("|\n10", (string)dgv.Rows[0].HeaderCell.Value);
        }

        [Fact]
        public void Ustawienia_zapisuje_zmienione_wartosci()
        {
            Stanowisko.NowaFirma();
            using (Stanowisko.Kliknij<UstawieniaForm>("bZapisz", o => Properties.Settings.Default.ZrzutKatalog = "zrzut-test"))
            {
                Klik(Okno(), "bUstawienia");
            }
            Properties.Settings nastepnyStart = new Properties.Settings();
            // A fresh Settings instance reads what was saved, which proves that bZapisz persisted
            // the value. Reset restores the defaults for the tests that follow.
            Assert.Equal("zrzut-test", nastepnyStart.ZrzutKatalog);
            Assert.Equal("ADMIN", nastepnyStart.Operator);
            Properties.Settings.Default.Reset();
        }
    }
}
