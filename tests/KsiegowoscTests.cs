/*
 * Drives the accounting import through the infoBox dialog that the bKsiegowosc button opens.
 * Dekrety seeds three source journal entries and a symbol map. ImportZOkna hooks the dialog so a
 * test can set its filters before bImportuj is pressed, and assertions then read the CDN tables
 * and dbo.ImportLog. ImportLog is the state shared between runs: a source id logged there drops
 * out of dbo.DekNagImpView, so a second import in the same test only sees what the first left, and
 * removing a session's entries makes its documents importable again. The static
 * dsKsiegowosc.bledyNumery collects the numbers of failed documents.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace optimaEdi.Tests
{
    /// <summary>
    /// Journal entries and VAT registers from the source tables into Optima, logged in dbo.ImportLog.
    /// </summary>
    public class KsiegowoscTests
    {
        /// <summary>
        /// D3 (register XXX, unknown to Optima, earliest), D1 (register Z mapped to ZAK, two lines), D2 (SPR).
        /// </summary>
        static string Dekrety()
        {
            string firma = Stanowisko.NowaFirma();
            // bledyNumery is static. Without clearing it, numbers from an earlier test would stay
            // in the list the assertions compare against.
            dsKsiegowosc.bledyNumery.Clear();
            // Kind 1 maps journal registers and kind 2 maps VAT registers: Z becomes ZAK in the
            // journal tests, and RZ becomes ZAKUP in the VAT test.
            Stanowisko.Sql(firma, "INSERT INTO dbo.SymbolMap (Sym_Rodzaj, Sym_Zrodlo, Sym_Optima) VALUES (1, 'Z', 'ZAK'), (2, 'RZ', 'ZAKUP')");
            // SPR has no mapping and is imported under its own name; XXX is not mapped either and
            // fails. D3 has the earliest date, so it comes first when documents are put into
            // packets.
            Stanowisko.Sql(firma, "INSERT INTO dbo.DekNagZrodlo (DeN_DeNId, DeN_Dziennik, DeN_Kategoria, DeN_NrDowodu, DeN_DataDok) VALUES " +
                "(1, 'Z', 'ZAKUP', 'D1', '2026-11-05'), (2, 'SPR', 'SPRZEDAZ', 'D2', '2026-12-05'), (3, 'XXX', 'INNE', 'D3', '2026-10-01')");
            Stanowisko.Sql(firma, "INSERT INTO dbo.DekElemZrodlo (DeE_DeNId, DeE_KontoWn, DeE_KontoMa, DeE_Kwota) VALUES (1, '401', '202', 100), (1, '401', '202', 50), (2, '201', '700', 80), (3, '1', '2', 1)");
            return firma;
        }

        static object Sql(string firma, string sql)
        {
            return Stanowisko.Sql(firma, sql);
        }

        /// <summary>
        /// Kliknij is given bImportuj and ustaw for the infoBox that the bKsiegowosc click opens,
        /// and the using scope covers the whole click. A null ustaw, as UsunImporty passes, imports
        /// with the dialog's defaults.
        /// </summary>
        static void ImportZOkna(Action<infoBox> ustaw)
        {
            using (Stanowisko.Kliknij<infoBox>("bImportuj", ustaw))
            {
                OperacjeTests.Klik(OperacjeTests.Okno(), "bKsiegowosc");
            }
        }

        /// <summary>
        /// Controls.Find with true searches nested containers, so the checkbox is found wherever it
        /// sits in the dialog.
        /// </summary>
        static void Zaznacz(infoBox ib, string pole, bool wartosc)
        {
            ((CheckBox)ib.Controls.Find(pole, true)[0]).Checked = wartosc;
        }

        [Fact]
        public void ImportDekrety_zaklada_dekrety_z_mapowanym_rejestrem_a_bledne_loguje()
        {
            string firma = Dekrety();
            // The dialog lists three distinct registers, Z, SPR and XXX, one for each source
            // header.
            ImportZOkna(ib => Assert.Equal(3, ib.dsKsiegowosc1.Rejestry.Count));
            Assert.Equal("ZAK", Sql(firma, "select DeN_Dziennik from CDN.DekretyNag where DeN_NrDowodu = 'D1'"));
            Assert.Equal(2L, Convert.ToInt64(Sql(firma, "select count(*) from CDN.DekretyElem join CDN.DekretyNag on DeN_DeNID = DeE_DeNId where DeN_NrDowodu = 'D1'")));
            // D1 and D2 succeed with state 1 and an Optima id. D3 is logged with state 2 under its
            // source id 3. Because all three are logged, the view ends up empty.
            Assert.Equal(2L, Convert.ToInt64(Sql(firma, "select count(*) from dbo.ImportLog where Log_Stan = 1 and Log_IdOptima > 0")));
            Assert.Equal(3L, Convert.ToInt64(Sql(firma, "select Log_IdZrodla from dbo.ImportLog where Log_Stan = 2")));
            Assert.Equal(new[] { "D3" }, dsKsiegowosc.bledyNumery);
            Assert.Equal(0L, Convert.ToInt64(Sql(firma, "select count(*) from dbo.DekNagImpView")));
        }

        [Fact]
        public void infoBox_filtr_rejestru_i_dat_oraz_agregacja_pozycji()
        {
            string firma = Dekrety();
            ImportZOkna(ib =>
            {
                // The register filter is turned on with row 1 of the register grid selected, which
                // the assertion shows is register Z, so only D1 qualifies.
                Zaznacz(ib, "cbRejestrImport", true);
                DataGridView rejestry = (DataGridView)ib.Controls.Find("dgvRejestr", true)[0];
                rejestry.ClearSelection();
                rejestry.Rows[1].Selected = true;
                Assert.Equal("Z", ib.Rejestr);
                // Aggregation merges D1's two lines on accounts 401/202, 100 + 50, into a single
                // line of 150.
                Zaznacz(ib, "cbAgreguj", true);
            });
            Assert.Equal(150.0, Convert.ToDouble(Sql(firma, "select DeE_Kwota from CDN.DekretyElem")));
            // Only D1 is logged, so D2 and D3 stay in the view for the second run.
            Assert.Equal(1L, Convert.ToInt64(Sql(firma, "select count(*) from dbo.ImportLog")));
            ImportZOkna(ib =>
            {
                // After the category filter is toggled on and off, the register filter must be
                // unchecked, so this run filters by dates alone.
                Zaznacz(ib, "cbKategoriaImport", true);
                Zaznacz(ib, "cbKategoriaImport", false);
                Assert.False(((CheckBox)ib.Controls.Find("cbRejestrImport", true)[0]).Checked);
                // The date range covers only D2's date. D3 falls before it and D1 is already
                // logged, so D2 adds the one new header and log entry.
                Zaznacz(ib, "cbDaty", true);
                ((DateTimePicker)ib.Controls.Find("dtpOd", true)[0]).Value = new DateTime(2026, 12, 1);
                ((DateTimePicker)ib.Controls.Find("dtpDo", true)[0]).Value = new DateTime(2026, 12, 31);
            });
            Assert.Equal("SPR", Sql(firma, "select DeN_Dziennik from CDN.DekretyNag where DeN_DeNID = 2"));
            Assert.Equal(2L, Convert.ToInt64(Sql(firma, "select count(*) from dbo.ImportLog")));
        }

        [Fact]
        public void paczka_zapisuje_sesje_raz_na_paczke_a_blad_psuje_cala_paczke()
        {
            string firma = Dekrety();
            ImportZOkna(ib =>
            {
                ((RadioButton)ib.Controls.Find("rbPaczkami", true)[0]).Checked = true;
                ib.Paczka = 2;
            });
            Assert.Equal(new[] { "D3", "D1" }, dsKsiegowosc.bledyNumery);
            Assert.Equal("D2", Sql(firma, "select DeN_NrDowodu from CDN.DekretyNag"));
        }

        [Fact]
        public void Pomin_loguje_zaznaczone_jako_obsluzone_bez_importu()
        {
            string firma = Dekrety();
            // Row 0 of the header grid is selected and skipped. It is logged as handled with
            // Optima id 0, and nothing is written to CDN.DekretyNag.
            using (Stanowisko.Kliknij<infoBox>("bPominImport", ib => ((DataGridView)ib.Controls.Find("dgvDekNag", true)[0]).Rows[0].Selected = true))
            {
                OperacjeTests.Klik(OperacjeTests.Okno(), "bKsiegowosc");
            }
            Assert.Equal(0L, Convert.ToInt64(Sql(firma, "select count(*) from CDN.DekretyNag")));
            Assert.Equal(1L, Convert.ToInt64(Sql(firma, "select count(*) from dbo.ImportLog where Log_Stan = 1 and Log_IdOptima = 0")));
        }

        [Fact]
        public void ImportCiagly_importuje_porcjami_po_10_az_widok_jest_pusty()
        {
            string firma = Dekrety();
            // Ten more headers, ids 10 to 19, make 13 source documents in all. Portions of ten
            // give two packets, 10 + 3.
            for (int i = 10; i < 20; i++)
            {
                Stanowisko.Sql(firma, "INSERT INTO dbo.DekNagZrodlo (DeN_DeNId, DeN_Dziennik, DeN_NrDowodu, DeN_DataDok) VALUES (@p0, 'PK', 'P' + @p0, '2026-12-01')", i);
            }
            OperacjeTests.Klik(OperacjeTests.Okno(), "bImpDek2");
            Assert.Equal(2, dsKsiegowosc.liczbaPaczek);
            // All 13 source documents are logged, but D3 still fails, which leaves 12 journal
            // headers.
            Assert.Equal(12L, Convert.ToInt64(Sql(firma, "select count(*) from CDN.DekretyNag")));
            Assert.Equal(13L, Convert.ToInt64(Sql(firma, "select count(*) from dbo.ImportLog")));
            // Without the view the count cannot be read and the loop ends; the timer only rescues a loop that does not.
            Stanowisko.Sql(firma, "DROP VIEW dbo.DekNagImpView");
            bool widokOdtworzony = false;
            // This is a Windows Forms timer, so Tick runs on the UI thread only while messages are
            // pumped during the click. The using block disposes the timer afterwards, and the
            // handler stops it first so the view is recreated at most once.
            using (Timer t = new Timer { Interval = 3000 })
            {
                t.Tick += (s, e) => { t.Stop(); widokOdtworzony = true; Sql(firma, "CREATE VIEW dbo.DekNagImpView AS SELECT * FROM dbo.DekNagZrodlo WHERE NOT EXISTS (SELECT 1 FROM dbo.ImportLog WHERE Log_IdZrodla = DeN_DeNId)"); };
                t.Start();
                OperacjeTests.Klik(OperacjeTests.Okno(), "bImpDek2");
            }
            // False means the loop stopped on its own once the view was gone.
            Assert.False(widokOdtworzony);
        }

        [Fact]
        public void UsunImporty_usuwa_dekrety_sesji_47_i_ich_wpisy()
        {
            string firma = Dekrety();
            // A log row of another kind in session 46 makes the next import session 47 (max + 1,
            // as the assertion shows). This row must survive the deletion.
            Stanowisko.Sql(firma, "INSERT INTO dbo.ImportLog (Log_Rodzaj, Log_IdZrodla, Log_SesId, Log_Stan) VALUES (3, 99, 46, 1)");
            ImportZOkna(null);
            Assert.Equal(47L, Convert.ToInt64(Sql(firma, "select max(Log_SesId) from dbo.ImportLog")));
            // bUsunImporty removes session 47: its journal headers and lines, and its log rows,
            // including D3's error row. All three source documents reappear in the view, and only
            // the session 46 row is left.
            OperacjeTests.Klik(OperacjeTests.Okno(), "bUsunImporty");
            Assert.Equal(0L, Convert.ToInt64(Sql(firma, "select count(*) from CDN.DekretyNag")));
            Assert.Equal(0L, Convert.ToInt64(Sql(firma, "select count(*) from CDN.DekretyElem")));
            Assert.Equal(3L, Convert.ToInt64(Sql(firma, "select count(*) from dbo.DekNagImpView")));
            Assert.Equal(1L, Convert.ToInt64(Sql(firma, "select count(*) from dbo.ImportLog")));
        }

        [Fact]
        public void ImportVat_zaklada_rejestry_z_kontrahentem_i_stawkami()
        {
            string firma = Dekrety();
            // ABC is the only contractor in the company, and the VAT header is expected to point
            // at id 1.
            Stanowisko.Sql(firma, "INSERT INTO CDN.Kontrahenci (Knt_Kod) VALUES ('ABC')");
            // Document 2 names contractor BRAK, which does not exist. It fails and is logged with
            // kind 2 and state 2 under source id 2.
            Stanowisko.Sql(firma, "INSERT INTO dbo.VatNagZrodlo (VaN_VaNId, VaN_Rejestr, VaN_Dokument, VaN_DataZap, VaN_KntKod) VALUES (1, 'RZ', 'FZ/1', '2026-12-01', 'ABC'), (2, 'RZ', 'FZ/2', '2026-12-01', 'BRAK')");
            Stanowisko.Sql(firma, "INSERT INTO dbo.VatElemZrodlo (VaE_VaNId, VaE_Stawka, VaE_Netto, VaE_VAT) VALUES (1, 23, 100, 23), (1, 8, 50, 4), (2, 23, 10, 2.3)");
            OperacjeTests.Klik(OperacjeTests.Okno(), "bImportVat");
            // RZ is translated to ZAKUP through the kind 2 mapping.
            Assert.Equal("ZAKUP", Sql(firma, "select VaN_Rejestr from CDN.VatNag"));
            Assert.Equal(1L, Convert.ToInt64(Sql(firma, "select VaN_PodId from CDN.VatNag")));
            // Only document 1's rates are written: 23 + 4 = 27 of VAT.
            Assert.Equal(27.0, Convert.ToDouble(Sql(firma, "select sum(VaT_VAT) from CDN.VatTab")));
            Assert.Equal(2L, Convert.ToInt64(Sql(firma, "select Log_IdZrodla from dbo.ImportLog where Log_Rodzaj = 2 and Log_Stan = 2")));
        }

        [Fact]
        public void Mapowanie_zapisuje_nowy_symbol_w_SymbolMap()
        {
            string firma = Dekrety();
            using (Stanowisko.Kliknij<SymbolMapForm>("bZapisz", f =>
            {
                // The grid's DataSource is the dsKsiegowosc dataset, so the new row is added
                // through the form's BindingContext for that dataset's SymbolMap member.
                dsKsiegowosc ds = (dsKsiegowosc)((DataGridView)f.Controls.Find("dgvMapowanie", true)[0]).DataSource;
                f.BindingContext[ds, "SymbolMap"].AddNew();
                System.Data.DataRowView nowy = (System.Data.DataRowView)f.BindingContext[ds, "SymbolMap"].Current;
                nowy["Sym_Zrodlo"] = "XXX";
                nowy["Sym_Optima"] = "PK";
                // SymbolMap[0] is the Z row from the setup. Editing it in place checks that
                // changes to existing rows are saved alongside the new one.
                ds.SymbolMap[0].Sym_Optima = "ZAKUPY";
            }))
            {
                OperacjeTests.Klik(OperacjeTests.Okno(), "bMapowanie");
            }
            Assert.Equal("PK", Sql(firma, "select Sym_Optima from dbo.SymbolMap where Sym_Zrodlo = 'XXX'"));
            // The new row gets kind 1 even though the callback never sets Sym_Rodzaj.
            Assert.Equal(1, Convert.ToInt32(Sql(firma, "select Sym_Rodzaj from dbo.SymbolMap where Sym_Zrodlo = 'XXX'")));
            Assert.Equal("ZAKUPY", Sql(firma, "select Sym_Optima from dbo.SymbolMap where Sym_Zrodlo = 'Z'"));
        }
    }
}
