using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using DokumentLibrary;

namespace optimaEdi
{
    /// <summary>
    /// Operacje uruchamiane przyciskami okna operacji.
    /// </summary>
    class dsPobieraniePlikow
    {
        private static SqlConnection polacz()
        {
            if (dsDokument.conn == null || dsDokument.conn.State != ConnectionState.Open)
            {
                dsDokumentOpt.PolaczSql(Program.Login);
            }
            return dsDokument.conn;
        }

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
            dsSchematyImportu.ImportSchematRow[] schematy = dsSchematyImportu.getSchematy(domyslny, polacz());
            return (schematy != null && schematy.Length > 0) ? schematy[0] : null;
        }

        /// <summary>
        /// Importuje każdy plik XML faktury z katalogu schematu; zaimportowane pliki przenosi do podkatalogu.
        /// </summary>
        public void ProcesujAutomat(dsSchematyImportu.ImportSchematRow schemat, bool ekranPosredni)
        {
            string zrobione = Path.Combine(schemat.Isc_Katalog, "zaimportowane");
            Directory.CreateDirectory(zrobione);
            foreach (string plik in Directory.GetFiles(schemat.Isc_Katalog, "*.xml"))
            {
                Program.po.addMainStep("Importuje plik " + plik);
                dsDokumentOpt dok = wczytajEdi(plik);
                dok.sprawdzJednoski();
                bool zrob = true;
                if (ekranPosredni)
                {
                    dokForm ddt = new dokForm();
                    ddt.dsDokument1 = dok;
                    ddt.ShowDialog();
                    zrob = ddt.zapisz;
                }
                if (zrob && dok.saveToOptima(false, schemat).Id != 0)
                {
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
            Func<XmlNode, string, string> tekst = (w, nazwa) =>
            {
                XmlNode n = w.SelectSingleNode(nazwa);
                return n == null ? "" : n.InnerText.Trim();
            };
            Func<XmlNode, string, decimal> liczba = (w, nazwa) =>
            {
                string s = tekst(w, nazwa).Replace(",", ".");
                return s == "" ? 0 : decimal.Parse(s, CultureInfo.InvariantCulture);
            };
            Func<string, DateTime, DateTime> data = (nazwa, domyslna) =>
            {
                string s = tekst(xml, "//Invoice-Header/" + nazwa);
                return s == "" ? domyslna : DateTime.Parse(s, CultureInfo.InvariantCulture);
            };
            dok.InvoiceNumber = tekst(xml, "//Invoice-Header/InvoiceNumber");
            dok.InvoiceDate = data("InvoiceDate", DateTime.Today);
            dok.SalesDate = data("SalesDate", dok.InvoiceDate);
            dok.InvoicePaymentDueDate = data("InvoicePaymentDueDate", dok.InvoiceDate);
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
            new dsPobieraniePlikow().ProcesujAutomat(dsDokumentOpt.getSchematEDI(), false);
        }

        public static void DokumentZKolektora()
        {
            new dsDokumentOpt().ImportKolektor(dsDokumentOpt.getSchematKolektor(), false);
        }

        public static void SzybkiImportPlanow()
        {
            dsDokumentOpt.importPlany();
        }

        public static void realizujZamowienieNaKorekte(int trnId, bool zatwierdz)
        {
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
            dsPlanowanie plan = new dsPlanowanie();
            using (SqlDataReader r = new SqlCommand("select TwrNazwa, Data, Ilosc from dbo.PlanView order by Data", polacz()).ExecuteReader())
            {
                while (r.Read())
                {
                    plan.dodaj(r.GetString(0), r.GetDateTime(1), Convert.ToDecimal(r.GetValue(2)));
                }
            }
            Program.po.addStep("Plan: towarów " + plan.Towary.Count);
            WysylkiDGV dgv = new WysylkiDGV();
            dgv.Dock = DockStyle.Fill;
            dgv.Plan = plan;
            Form okno = new Form();
            okno.Text = "Planowanie";
            okno.Size = new System.Drawing.Size(900, 500);
            okno.Controls.Add(dgv);
            okno.Shown += (s, e) => { dgv.FillUp(); dgv.Sumowanie = true; };
            okno.Show();
            return plan;
        }

        public static void EksportTowarow(int grupa, int magazyn, int cena, int kontrahent)
        {
            throw new NotImplementedException("Eksport do kolektora: issue 5");
        }

        public static void EksportNaWage()
        {
            throw new NotImplementedException("Eksport na wagę: issue 5");
        }

        public static void EksportDokPCM(int trnId, int cena, bool brutto, string katalog, string nazwa)
        {
            throw new NotImplementedException("Eksport PCM: issue 5");
        }

        public static void ZlecenieSerwisowe(int id, string numer)
        {
            throw new NotImplementedException("Zlecenia serwisowe: issue 5");
        }

        public static void UprawnieniaSerwisowe()
        {
            throw new NotImplementedException("Uprawnienia serwisowe: issue 5");
        }
    }
}
