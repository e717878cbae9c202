/*
 * Exercises the rules beneath the import jobs directly, without the main window: contractor lookup
 * and creation in dsDokumentOpt.getKnt, product creation on save, collector and EDI file parsing,
 * unit mapping, scheme selection and the WysylkiDGV plan grid. Tests that reach Optima log in with
 * Program.LogowanieAutomatyczne first and take a session from Program.Login. The parsing tests
 * work on temporary files only. Siatka builds a shown grid from a three-entry plan, and two tests
 * share it.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DokumentLibrary;
using Xunit;

namespace optimaEdi.Tests
{
    /// <summary>
    /// The rules the import jobs rest on.
    /// </summary>
    public class RegulyTests
    {
        [Fact]
        public void getKnt_szuka_po_id_ILN_kodzie_i_NIP_a_dopiero_potem_zaklada()
        {
            string firma = Stanowisko.NowaFirma();
            // The rows get ids 1 to 4 in insert order, so SellerId 3 is the NIP row. NIEAKT's ILN
            // belongs only to an inactive contractor.
            Stanowisko.Sql(firma, "INSERT INTO CDN.Kontrahenci (Knt_Kod, Knt_GLN, Knt_NIP) VALUES ('ILN', '5900000000001', ''), ('KOD', '', ''), ('NIP', '', '1112223344'), ('NIEAKT', '5900000000009', '')");
            Stanowisko.Sql(firma, "UPDATE CDN.Kontrahenci SET Knt_Nieaktywny = 1 WHERE Knt_Kod = 'NIEAKT'");
            Program.LogowanieAutomatyczne();
            CDNBase.AdoSession s = Program.Login.CreateSession();
            Func<Action<dsDokumentOpt>, string> akronim = ustaw =>
            {
                dsDokumentOpt d = new dsDokumentOpt();
                ustaw(d);
                return d.getKnt(s).Akronim;
            };
            // An explicit id wins over the code.
            Assert.Equal("NIP", akronim(d => { d.SellerId = 3; d.SellerCode = "KOD"; }));
            // A matching ILN wins over the code.
            Assert.Equal("ILN", akronim(d => { d.SellerILN = "5900000000001"; d.SellerCode = "KOD"; }));
            // The inactive contractor's ILN is passed over, so the code decides.
            Assert.Equal("KOD", akronim(d => { d.SellerILN = "5900000000009"; d.SellerCode = "KOD"; }));
            // The tax id matches once the PL prefix and the dashes are dropped: PL111-222-33-44
            // finds 1112223344.
            Assert.Equal("NIP", akronim(d => d.SellerTaxID = "PL111-222-33-44"));
            // With no match, a contractor is created with the tax id as its code and DE as its NIP
            // country. The test expects Knt_FPlId 2.
            Assert.Equal("DE999", akronim(d => { d.SellerTaxID = "DE999"; d.SellerName = "Lieferant"; }));
            Assert.Equal("DE", Stanowisko.Sql(firma, "select Knt_NipKraj from CDN.Kontrahenci where Knt_Kod = 'DE999'"));
            Assert.Equal(2L, Convert.ToInt64(Stanowisko.Sql(firma, "select Knt_FPlId from CDN.Kontrahenci where Knt_Kod = 'DE999'")));
            // A document with no seller data finds nothing and returns null.
            Assert.Null(new dsDokumentOpt().getKnt(s));
        }

        [Fact]
        public void nowy_towar_dostaje_EAN_kod_grupe_ilosci_i_cene_zakupu()
        {
            string firma = Stanowisko.NowaFirma();
            Properties.Settings.Default.GrupaDomyslnaTwrImport = "OGOLNA";
            Properties.Settings.Default.IloscMinimalna = 25;
            Properties.Settings.Default.EANasCode = true;
            Program.LogowanieAutomatyczne();
            dsDokumentOpt d = new dsDokumentOpt();
            d.SellerCode = "DOSTA";
            d.Elements.AddElementsRow("Kawa", "KAW", "5900000000024", "szt", "", 40, 12.5m, 500, 23, 0, "", 0);
            Assert.NotEqual(0, d.saveToOptima(false, 301000, 301, 0, "", 0, false, 0).Id);
            // With EANasCode on, the EAN becomes the product code, and the supplier's code goes to
            // Twr_KodDostawcy.
            Assert.Equal("5900000000024", Stanowisko.Sql(firma, "select Twr_Kod from CDN.Towary"));
            Assert.Equal("KAW", Stanowisko.Sql(firma, "select Twr_KodDostawcy from CDN.Towary"));
            Assert.Equal(10L, Convert.ToInt64(Stanowisko.Sql(firma, "select Twr_IloscMin from CDN.Towary")));
            // The new product is put in group number 1, and 12.5 is stored as the price named
            // Zakupu.
            Assert.Equal(1L, Convert.ToInt64(Stanowisko.Sql(firma, "select Twr_TwGGIDNumer from CDN.Towary")));
            Assert.Equal(12.5, Convert.ToDouble(Stanowisko.Sql(firma, "select TwC_Wartosc from CDN.TwrCeny join CDN.DefCeny on DfC_Numer = TwC_Numer where DfC_Nazwa = 'Zakupu'")));
            // The code the product got in Optima is written back to the element row.
            Assert.Equal("5900000000024", d.Elements[0].OptimaKod);
            dsDokument.ElementsRow herbata = d.Elements.AddElementsRow("Herbata", "HRB", "", "szt", "", 1, 1, 1, 23, 0, "", 0);
            // getTowar is private and static, so it is reached by reflection. A product with no
            // EAN is created in the default group taken from the setting.
            CDNTwrb1.ITowar towar = (CDNTwrb1.ITowar)typeof(dsDokumentOpt).GetMethod("getTowar", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .Invoke(null, new object[] { herbata, Program.Login.CreateSession(), null });
            Assert.Equal("OGOLNA", ((CDNTwrb1.ITwrGrupa)towar.Grupy[0]).Kod);
        }

        [Fact]
        public void readKolektor_dzieli_ceny_w_groszach_i_pomija_puste_linie()
        {
            string plik = Path.GetTempFileName();
            // The empty middle line is skipped, and 1,5 is read with a comma as the decimal
            // separator.
            File.WriteAllText(plik, "Mleko;5901234123457;3;250\n\nKawa;5900000000024;1,5;1000\n");
            dsDokumentOpt d = new dsDokumentOpt();
            // The arguments name the columns: 0 for the name, then EAN, quantity and price (1, 2,
            // 3), plus a flag that divides prices by 100. So 250 / 100 = 2.5, and Kawa's net value
            // is 1.5 × 1000 / 100 = 15.
            d.readKolektor(plik, 1, 2, 3, 0, true);
            Assert.Equal(2, d.Elements.Count);
            Assert.Equal(2.5m, d.Elements[0].InvoiceUnitNetPrice);
            Assert.Equal(15m, d.Elements[1].NetAmount);
            Assert.Equal("Kawa", d.Elements[1].Name);
            d.readKolektor(plik, 1, 2, 3, 0, false);
            // Read again without the division, the first element's price is the raw 250. Since
            // Elements[0] changes, the second read replaces the earlier rows rather than appending
            // to them.
            Assert.Equal(250m, d.Elements[0].InvoiceUnitNetPrice);
        }

        [Fact]
        public void fakturaEDI_i_mapowanie_jednostek()
        {
            string plik = Path.GetTempFileName();
            File.WriteAllText(plik, OperacjeTests.Edi);
            dsDokumentOpt d = dsPobieraniePlikow.wczytajEdi(plik);
            Assert.Equal("EDI/77", d.InvoiceNumber);
            Assert.Equal(new DateTime(2026, 12, 19), d.InvoicePaymentDueDate);
            Assert.Equal("PL7790001122", d.SellerTaxID);
            Assert.Equal("Polna 12/3", d.SellerStreetAndNumber);
            Assert.Equal(30.50m, d.Elements[0].InvoiceUnitNetPrice);
            d.Elements.AddElementsRow("X", "X", "", "PCE", "", 1, 1, 1, 0, 0, "", 0);
            d.Elements.AddElementsRow("Y", "Y", "", "litr", "KGM", 1, 1, 1, 0, 0, "", 0);
            // KGM maps to kg and PCE to szt, while litr stays as given. An empty pack unit takes
            // the line's unit (szt), and a pack unit of KGM becomes kg.
            d.sprawdzJednoski();
            Assert.Equal(new[] { "kg", "szt", "litr" }, d.Elements.Cast<dsDokument.ElementsRow>().Select(e => e.UnitOfMeasure));
            Assert.Equal(new[] { "kg", "szt", "kg" }, d.Elements.Cast<dsDokument.ElementsRow>().Select(e => e.PackItemUnitOfMeasure));
        }

        [Fact]
        public void schemat_wg_id_z_ustawien_albo_wg_domyslnego()
        {
            string firma = Stanowisko.NowaFirma();
            // Dane.Schemat returns each scheme's id. With no EDISchemat set yet, the EDI lookup
            // falls back to the scheme made with 11 and 4.
            int edi = Dane.Schemat(firma, 11, 4, "");
            int inny = Dane.Schemat(firma, 12, 0, "");
            Program.LogowanieAutomatyczne();
            Assert.Equal(edi, dsDokumentOpt.getSchematEDI().Isc_Id);
            // An id in EDISchemat takes precedence over the default, even for a scheme made with
            // other values.
            Properties.Settings.Default.EDISchemat = inny;
            Assert.Equal(inny, dsDokumentOpt.getSchematEDI().Isc_Id);
            // No collector scheme exists and id 999 is unknown, so both lookups return null.
            Assert.Null(dsDokumentOpt.getSchematKolektor());
            Assert.Null(dsPobieraniePlikow.getSchemat(999));
        }

        static WysylkiDGV Siatka()
        {
            dsPlanowanie plan = new dsPlanowanie();
            // Jabłka, czerwone has 4 yesterday; Gruszki has 2.6 yesterday and 3 today.
            plan.dodaj("Jabłka, czerwone", DateTime.Today.AddDays(-1), 4);
            plan.dodaj("Gruszki", DateTime.Today.AddDays(-1), 2.6m);
            plan.dodaj("Gruszki", DateTime.Today, 3);
            Form f = new Form();
            WysylkiDGV dgv = new WysylkiDGV();
            f.Controls.Add(dgv);
            f.Show();
            dgv.Plan = plan;
            dgv.FillUp();
            dgv.Sumowanie = true;
            return dgv;
        }

        [Fact]
        public void WysylkiDGV_FillUp_buduje_dni_do_dzis_i_wiersze_towarow()
        {
            WysylkiDGV dgv = Siatka();
            // One column per day, from the earliest plan day up to today, and one row per product.
            Assert.Equal(2, dgv.Columns.Count);
            Assert.Equal(2, dgv.Rows.Count);
            // Gruszki's 2.6 for yesterday is shown as 3.
            Assert.Equal(3m, dgv.getCell(DateTime.Today.AddDays(-1).ToShortDateString(), "Gruszki").Value);
            Assert.Null(dgv.getCell(DateTime.Today.ToShortDateString(), "Jabłka, czerwone").Value);
            // getCellFiltr turns a cell into a filter for the plan table that matches exactly that
            // cell's one row, with quantity 4.
            Assert.Equal(4m, dgv.Plan.Plan.Select(dgv.getCellFiltr(dgv.getCell(DateTime.Today.AddDays(-1).ToShortDateString(), "Jabłka, czerwone")))
                .Cast<dsPlanowanie.PlanRow>().Single().Ilosc);
            // Rebuilt from a plan without the selected day, the selection falls back to the first column.
            dgv.CurrentCell = dgv.getCell(DateTime.Today.AddDays(-1).ToShortDateString(), "Gruszki");
            dgv.Plan = new dsPlanowanie();
            dgv.Plan.dodaj("Gruszki", DateTime.Today.AddDays(1), 1);
            dgv.FillUp();
            // After FillUp, Obliczenia is off and row 0, column 0 is selected.
            Assert.False(dgv.Obliczenia);
            Assert.True(dgv.Rows[0].Cells[0].Selected);
        }

        [Fact]
        public void WysylkiDGV_sumy_zaznaczenia_w_naglowkach_wiersza_i_kolumny()
        {
            WysylkiDGV dgv = Siatka();
            DataGridViewCell gruszkiWczoraj = dgv.getCell(DateTime.Today.AddDays(-1).ToShortDateString(), "Gruszki");
            dgv.ClearSelection();
            dgv.CurrentCell = gruszkiWczoraj;
            dgv.ZaznaczWiersz();
            // ZaznaczWiersz appends the row's sum to its header after a |\n separator: 6 for
            // Gruszki's two days.
            Assert.Equal("Gruszki|\n6", dgv.Rows[gruszkiWczoraj.RowIndex].HeaderCell.Value);
            dgv.ClearSelection();
            dgv.CurrentCell = gruszkiWczoraj;
            dgv.ZnaczKolumne();
            // ZnaczKolumne does the same for the column: yesterday totals 7 together with Jabłka's
            // 4.
            Assert.EndsWith("|\n7", dgv.Columns[gruszkiWczoraj.ColumnIndex].HeaderText);
            // The Jabłka row header also carries its sum, 4, and the comma in the name is shown as
            // a period.
            Assert.Equal("Jabłka. czerwone|\n4", dgv.Rows[dgv.getCell(DateTime.Today.ToShortDateString(), "Jabłka, czerwone").RowIndex].HeaderCell.Value);
            dgv.Sumowanie = false;
            // Switching Sumowanie off restores the plain product names in the headers.
            Assert.Equal("Gruszki", dgv.Rows[gruszkiWczoraj.RowIndex].HeaderCell.Value);
        }
    }
}
