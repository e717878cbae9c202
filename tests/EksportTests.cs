/*
 * Tests for exports, service orders and migration. Most tests build a company with Towary and set
 * Properties.Settings.Default values. They then click a button on the operations window through
 * OperacjeTests, or call dsPobieraniePlikow directly after Program.LogowanieAutomatyczne, and
 * check the files or rows that were written. Transfers to devices run shell scripts under stubs,
 * and the target file is passed in KOLEKTOR_CEL or WAGA_CEL. Settings and environment variables
 * are process-wide and are not restored here, so each test sets every value it relies on.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace optimaEdi.Tests
{
    /// <summary>
    /// Exports to the collector, scale and shop system; service orders and entitlements; product migration.
    /// </summary>
    public class EksportTests
    {
        /// <summary>
        /// The GUID prefix makes each path unique, so tests do not share files. Only the path is
        /// built; nothing is created.
        /// </summary>
        static string Tmp(string nazwa)
        {
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + nazwa);
        }

        /// <summary>
        /// Partner ABC; products MLK (EAN, group 1, supplier ABC, 5 in warehouse 1 and 2 in warehouse 2, price 1 = 2.50, 23%)
        /// and SER (no EAN, kg, price 1 = 10, 5%).
        /// </summary>
        static string Towary()
        {
            // The price and stock rows below refer to MLK as product 1, SER as product 2 and MAG2
            // as warehouse 2, so they depend on the ids these inserts receive.
            string firma = Stanowisko.NowaFirma();
            Stanowisko.Sql(firma, "INSERT INTO CDN.Kontrahenci (Knt_Kod) VALUES ('ABC')");
            Stanowisko.Sql(firma, "INSERT INTO CDN.Magazyny (Mag_Symbol) VALUES ('MAG2')");
            Stanowisko.Sql(firma, "INSERT INTO CDN.Towary (Twr_Kod, Twr_Nazwa, Twr_EAN, Twr_JM, Twr_Stawka, Twr_TwGGIDNumer, Twr_KntId) VALUES ('MLK', 'Mleko', '5901234123457', 'szt', 23, 1, 1), ('SER', 'Ser; żółty', '', 'kg', 5, 0, 0)");
            // The row (1, 2, 4) gives MLK a second price of 4, which the tests that read price 2
            // expect.
            Stanowisko.Sql(firma, "INSERT INTO CDN.TwrCeny (TwC_TwrId, TwC_Numer, TwC_Wartosc) VALUES (1, 1, 2.5), (2, 1, 10), (1, 2, 4)");
            Stanowisko.Sql(firma, "INSERT INTO CDN.TwrIlosci (TwI_TwrId, TwI_MagId, TwI_Ilosc) VALUES (1, 1, 5), (1, 2, 2)");
            return firma;
        }

        [Fact]
        public void EksportKolektor_zapisuje_plik_ktory_readKolektor_odczytuje_i_wysyla_go()
        {
            Towary();
            Properties.Settings.Default.CenaWgroszach = true;
            Properties.Settings.Default.uploadFile = Tmp("kol.txt");
            Properties.Settings.Default.uploadPath = Path.Combine(Stanowisko.Repo, "stubs/kolektor-wyslij.sh");
            string urzadzenie = Tmp("urz.txt");
            Environment.SetEnvironmentVariable("KOLEKTOR_CEL", urzadzenie);
            OperacjeTests.Klik(OperacjeTests.Okno(), "bEksportKolektor");
            // CenaWgroszach turns SER's price of 10 into 1000. The semicolon in "Ser; żółty" comes
            // out as a comma, so the name cannot split the field.
            Assert.Equal("SER;0;1000;Ser, żółty", File.ReadAllLines(urzadzenie)[1]);
            dsDokumentOpt d = new dsDokumentOpt();
            d.readKolektor(urzadzenie, 0, 1, 2, 3, true);
            Assert.Equal("5901234123457", d.Elements[0].EAN);
            // 7 is MLK's stock summed over both warehouses, 5 + 2, read back from the device file.
            Assert.Equal(7m, d.Elements[0].InvoiceQuantity);
            Assert.Equal(2.5m, d.Elements[0].InvoiceUnitNetPrice);
        }

        [Fact]
        public void EksportTowarow_filtry_grupy_magazynu_kontrahenta_i_ceny()
        {
            Towary();
            Program.LogowanieAutomatyczne();
            Properties.Settings.Default.PominKolektor = true;
            Properties.Settings.Default.uploadFile = Tmp("kol.txt");
            Properties.Settings.Default.dowNameIdx = 4;
            dsPobieraniePlikow.EksportTowarow(1, 2, 2, 0);
            // The expected line holds quantity 2 and price 4, which are MLK's stock in MAG2 and
            // its second price. SER does not appear.
            Assert.Equal(new[] { "5901234123457;2;4;;Mleko" }, File.ReadAllLines(Properties.Settings.Default.uploadFile));
            dsPobieraniePlikow.EksportTowarow(0, 0, 0, 1);
            // With the other arguments, the quantity is the total stock of 7 and the price is the
            // first price, 2.5.
            Assert.Equal(new[] { "5901234123457;7;2.5;;Mleko" }, File.ReadAllLines(Properties.Settings.Default.uploadFile));
        }

        [Fact]
        public void EksportWaga_wysyla_towary_wazone_z_cena_brutto()
        {
            Towary();
            Properties.Settings.Default.WagaFile = Tmp("waga.txt");
            string urzadzenie = Tmp("waga-urz.txt");
            Environment.SetEnvironmentVariable("WAGA_CEL", urzadzenie);
            Properties.Settings.Default.WagaPath = Path.Combine(Stanowisko.Repo, "stubs/waga.sh");
            OperacjeTests.Klik(OperacjeTests.Okno(), "bEksportWaga");
            // Only SER, the kg product, is sent. 10.5 is its price of 10 plus 5% VAT.
            Assert.Equal(new[] { "2;SER;Ser, żółty;10.5" }, File.ReadAllLines(urzadzenie));
        }

        static int Dokument(string firma)
        {
            Stanowisko.Sql(firma, "INSERT INTO CDN.TraNag (TrN_TrNID, TrN_TypDokumentu, TrN_PodId, TrN_NumerPelny, TrN_DataDok) VALUES (5, 302, 1, 'FS/1/2026', '2026-12-03')");
            Stanowisko.Sql(firma, "INSERT INTO CDN.TraElem (TrE_TrNId, TrE_Lp, TrE_TwrId, TrE_Ilosc, TrE_Stawka) VALUES (5, 1, 1, 3, 23), (5, 2, 2, 1.5, 5)");
            return 5;
        }

        [Fact]
        public void EksportPCM_zapisuje_dokument_z_numerem_jako_nazwa_pliku_i_cenami_brutto()
        {
            string firma = Towary();
            Properties.Settings.Default.ZrzutKatalog = Tmp("pcm");
            FormOperacje f = OperacjeTests.Okno();
            ((NumericUpDown)f.Controls.Find("nudTrnId", true)[0]).Value = Dokument(firma);
            OperacjeTests.Klik(f, "bEksportPCM");
            // The gross prices are 2.5 × 1.23 = 3.075, written as 3.08, and 10 × 1.05 = 10.5. The
            // file is named after FS/1/2026 with each slash turned into an underscore.
            Assert.Equal(new[] { "FS/1/2026;2026-12-03;ABC", "5901234123457;Mleko;3;3.08;23", "SER;Ser, żółty;1.5;10.5;5" },
                File.ReadAllLines(Path.Combine(Properties.Settings.Default.ZrzutKatalog, "FS_1_2026.txt")));
        }

        [Fact]
        public void EksportDokPCM_netto_do_nazwanego_pliku()
        {
            string firma = Towary();
            Program.LogowanieAutomatyczne();
            string katalog = Tmp("pcm");
            dsPobieraniePlikow.EksportDokPCM(Dokument(firma), 2, false, katalog, "sklep.txt");
            // With price 2 and net pricing, MLK is written at 4 with no VAT added.
            Assert.Equal("5901234123457;Mleko;3;4;23", File.ReadAllLines(Path.Combine(katalog, "sklep.txt"))[1]);
        }

        [Fact]
        public void ZleceniaSerwisowe_zaklada_zlecenia_raz_a_brak_kontrahenta_loguje_jako_blad()
        {
            string firma = Towary();
            Stanowisko.Sql(firma, "INSERT INTO dbo.SrsZleceniaZrodlo (SrZ_Id, SrZ_Numer, SrZ_KntKod, SrZ_Opis, SrZ_Data) VALUES (1, 'Z1', 'ABC', 'Naprawa', '2026-12-01'), (2, 'Z2', 'BRAK', 'Przegląd', '2026-12-02')");
            // The second click must not create Z1 again. Z2 has the unknown partner BRAK, so each
            // click logs one error, which gives the two log rows checked below.
            OperacjeTests.Klik(OperacjeTests.Okno(), "bZleceniaSerwisowe");
            OperacjeTests.Klik(OperacjeTests.Okno(), "bZleceniaSerwisowe");
            Assert.Equal("Naprawa", Stanowisko.Sql(firma, "select SrZ_Opis from CDN.SrsZlecenia where SrZ_NumerObcy = 'Z1' and SrZ_PodId = 1"));
            Assert.Equal(1L, Convert.ToInt64(Stanowisko.Sql(firma, "select count(*) from CDN.SrsZlecenia")));
            Assert.Equal(2L, Convert.ToInt64(Stanowisko.Sql(firma, "select count(*) from dbo.ImportLog where Log_Rodzaj = 3 and Log_Stan = 2")));
            Stanowisko.Sql(firma, "UPDATE dbo.SrsZleceniaZrodlo SET SrZ_KntKod = 'ABC'");
            Stanowisko.Sql(firma, "INSERT INTO dbo.SrsZleceniaZrodlo (SrZ_Id, SrZ_Numer, SrZ_KntKod, SrZ_Data) VALUES (3, 'Z3', 'ABC', '2026-12-03')");
            Program.LogowanieAutomatyczne();
            // Once the partner is fixed, only the named order Z2 is created. Z3 stays in the
            // source, so the count becomes 2, not 3.
            dsPobieraniePlikow.ZlecenieSerwisowe(0, "Z2");
            Assert.Equal(2L, Convert.ToInt64(Stanowisko.Sql(firma, "select count(*) from CDN.SrsZlecenia")));
        }

        [Fact]
        public void UprawnieniaSerwisowe_aktualizuja_istniejace_urzadzenie_i_zakladaja_nowe()
        {
            string firma = Towary();
            Stanowisko.Sql(firma, "INSERT INTO CDN.SrsUrzadzenia (SrU_PodId, SrU_TwrKod, SrU_Nazwa, SrU_DataGwarancji) VALUES (1, 'MLK', 'Stara', '2025-01-01')");
            Stanowisko.Sql(firma, "INSERT INTO dbo.SrsUprawnieniaZrodlo (SrU_Id, SrU_KntKod, SrU_TwrKod, SrU_Nazwa, SrU_DataGwarancji) VALUES (1, 'ABC', 'MLK', 'Nowa', '2027-06-30'), (2, 'ABC', 'SER', 'Krajalnica', '2028-01-31')");
            // The existing MLK device for partner 1 must be updated in place, and SER must get a
            // new one. That gives two devices and one log row per source entry.
            OperacjeTests.Klik(OperacjeTests.Okno(), "bUprawnieniaSerwisowe");
            Assert.Equal(2L, Convert.ToInt64(Stanowisko.Sql(firma, "select count(*) from CDN.SrsUrzadzenia")));
            Assert.Equal("Nowa", Stanowisko.Sql(firma, "select SrU_Nazwa from CDN.SrsUrzadzenia where SrU_TwrKod = 'MLK'"));
            Assert.Equal(new DateTime(2028, 1, 31), Stanowisko.Sql(firma, "select SrU_DataGwarancji from CDN.SrsUrzadzenia where SrU_TwrKod = 'SER' and SrU_PodId = 1"));
            Assert.Equal(2L, Convert.ToInt64(Stanowisko.Sql(firma, "select count(*) from dbo.ImportLog where Log_Rodzaj = 4 and Log_IdOptima > 0")));
        }

        [Fact]
        public void Migracja_zaklada_brakujace_towary_i_pomija_istniejace()
        {
            string firma = Towary();
            string z = Dane.Zrodlo();
            Dane.Schemat(firma, 1, 0, z);
            OperacjeTests.Klik(OperacjeTests.Okno(), "bMigracja");
            MigracjaForm m = Application.OpenForms.OfType<MigracjaForm>().Last();
            // The query is limited to document 1. MLK already exists in the company, so only CHL
            // is added, at its source price of 5.
            m.Controls.Find("tbZapytanie", true)[0].Text = "select Nazwa as Name, Kod as Code, Ean as EAN, Jm as UnitOfMeasure, Cena as InvoiceUnitNetPrice, Stawka as TaxRate from Poz where DokId = 1";
            OperacjeTests.Klik(m, "bMigruj");
            Assert.Equal(new[] { "Istnieje: MLK Mleko", "Dodano: CHL Chleb" }, ((ListBox)m.Controls.Find("lbWynik", true)[0]).Items.Cast<string>());
            Assert.Equal(5.0, Convert.ToDouble(Stanowisko.Sql(firma, "select TwC_Wartosc from CDN.TwrCeny join CDN.Towary on Twr_TwrId = TwC_TwrId where Twr_Kod = 'CHL' and TwC_Numer = 1")));
            Assert.Null(Program.Login);
            m.Close();
        }
    }
}
