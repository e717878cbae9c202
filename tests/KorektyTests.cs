/*
 * Checks that orders are turned into corrections of earlier sales invoices. Faktury builds a fresh
 * company with two invoices for the same partner. Each test then places orders, either directly or
 * through an import scheme, and clicks the matching FormOperacje button. Results are read back
 * with SQL: each correction header points at the invoice it corrects through TrN_ZwrId, and
 * CDN.KorektyZamowien records how much of each order was corrected.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace optimaEdi.Tests
{
    /// <summary>
    /// Order corrections realised as sales-invoice corrections (302001), newest invoice first.
    /// </summary>
    public class KorektyTests
    {
        /// <summary>
        /// Partner DOSTA, products MLK and CHL, sales invoices FS/1 (older: 5 MLK) and FS/2 (newer: 3 MLK, 4 CHL).
        /// </summary>
        static string Faktury()
        {
            // Each call makes a new company. The TraElem rows refer to the products by ids 1 and
            // 2, which is the order they are inserted in here (MLK first, CHL second).
            string firma = Stanowisko.NowaFirma();
            Stanowisko.Sql(firma, "INSERT INTO CDN.Kontrahenci (Knt_Kod, Knt_Nazwa1, Knt_NIP) VALUES ('DOSTA', 'Dostawca A', '5260001246')");
            Stanowisko.Sql(firma, "INSERT INTO CDN.Towary (Twr_Kod, Twr_Nazwa, Twr_EAN) VALUES ('MLK', 'Mleko', '5901234123457'), ('CHL', 'Chleb', '')");
            Stanowisko.Sql(firma, "INSERT INTO CDN.TraNag (TrN_TrNID, TrN_Rodzaj, TrN_TypDokumentu, TrN_PodId, TrN_MagZrdId, TrN_NumerPelny, TrN_DataDok) VALUES " +
                "(10, 302000, 302, 1, 1, 'FS/1/2026', '2026-11-01'), (11, 302000, 302, 1, 1, 'FS/2/2026', '2026-11-10')");
            Stanowisko.Sql(firma, "INSERT INTO CDN.TraElem (TrE_TrNId, TrE_Lp, TrE_TwrId, TrE_TwrKod, TrE_Ilosc, TrE_Cena, TrE_WartoscNetto, TrE_Stawka) VALUES " +
                "(10, 1, 1, 'MLK', 5, 2, 10, 23), (11, 1, 1, 'MLK', 3, 2, 6, 23), (11, 2, 2, 'CHL', 4, 5, 20, 8)");
            return firma;
        }

        [Fact]
        public void ZamowieniaNaKorekte_rozklada_brak_na_kolejne_starsze_faktury()
        {
            string firma = Faktury();
            // Order 20 asks for 6 MLK. Taking the newest invoice first, FS/2 (id 11) gives up all
            // 3 of its MLK, and the remaining 3 come from FS/1 (id 10), which holds 5. Both
            // corrections therefore sum to -3.
            Stanowisko.Sql(firma, "INSERT INTO CDN.TraNag (TrN_TrNID, TrN_Rodzaj, TrN_TypDokumentu, TrN_PodId, TrN_MagZrdId, TrN_NumerPelny, TrN_DataDok) VALUES (20, 308000, 308, 1, 1, 'RO/1/2026', '2026-12-01')");
            Stanowisko.Sql(firma, "INSERT INTO CDN.TraElem (TrE_TrNId, TrE_Lp, TrE_TwrId, TrE_TwrKod, TrE_Ilosc) VALUES (20, 1, 1, 'MLK', 6)");
            FormOperacje f = OperacjeTests.Okno();
            ((NumericUpDown)f.Controls.Find("nudTrnId", true)[0]).Value = 20;
            OperacjeTests.Klik(f, "bZamowieniaNaKorekte");
            Assert.Equal(-3.0, Stanowisko.Sql(firma, "select sum(TrE_Ilosc) from CDN.TraElem join CDN.TraNag on TrN_TrNID = TrE_TrNId where TrN_ZwrId = 11"));
            Assert.Equal(-3.0, Stanowisko.Sql(firma, "select sum(TrE_Ilosc) from CDN.TraElem join CDN.TraNag on TrN_TrNID = TrE_TrNId where TrN_ZwrId = 10"));
            // The correction of FS/2 has one line only: CHL, which the order does not mention, is
            // left out rather than corrected by zero.
            Assert.Equal(1L, Convert.ToInt64(Stanowisko.Sql(firma, "select count(*) from CDN.TraElem join CDN.TraNag on TrN_TrNID = TrE_TrNId where TrN_ZwrId = 11")));
            // The full 6 is recorded against order 20, spread over both corrections.
            Assert.Equal(6.0, Stanowisko.Sql(firma, "select sum(Kzm_Ilosc) from CDN.KorektyZamowien where Kzm_TrNId = 20"));
            Assert.Equal(302001L, Convert.ToInt64(Stanowisko.Sql(firma, "select max(TrN_Rodzaj) from CDN.TraNag where TrN_ZwrId = 10")));
        }

        [Fact]
        public void ImportZamowienNaKorekte_importuje_zamowienia_i_koryguje_do_wyczerpania_faktur()
        {
            string firma = Faktury();
            // With no scheme flagged and none in the settings there is nothing to import.
            Program.LogowanieAutomatyczne();
            dsPobieraniePlikow.pobierzIrealizujZamowienieKorekta();
            string z = Dane.Zrodlo();
            // The scheme reads orders of kind 308000/308 from Dane's source database and is stored
            // in the setting the import job reads.
            Properties.Settings.Default.ZamowieniaKorektySchemat = Dane.Schemat(firma, 1, 0, z, rodzaj: 308000, typDok: 308);
            OperacjeTests.Klik(OperacjeTests.Okno(), "bImportZamKorekta");
            // The import brings in two orders.
            Assert.Equal(2L, Convert.ToInt64(Stanowisko.Sql(firma, "select count(*) from CDN.TraNag where TrN_TypDokumentu = 308")));
            // Corrected quantities per product equal the invoiced totals, 5 + 3 = 8 MLK and 4 CHL.
            // This matches the test's name: corrections stop once the invoices are used up.
            Assert.Equal(8.0, Stanowisko.Sql(firma, "select sum(Kzm_Ilosc) from CDN.KorektyZamowien join CDN.TraElem on TrE_TrEID = Kzm_TrEId where TrE_TwrId = 1"));
            Assert.Equal(4.0, Stanowisko.Sql(firma, "select sum(Kzm_Ilosc) from CDN.KorektyZamowien join CDN.TraElem on TrE_TrEID = Kzm_TrEId where TrE_TwrId = 2"));
        }
    }
}
