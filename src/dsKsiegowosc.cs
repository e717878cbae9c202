using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using CDNBase;
using CDNHeal;
using CDNKH;
using DokumentLibrary;

namespace optimaEdi
{
    public partial class dsKsiegowosc
    {
        public static int liczbaPaczek = 0;
        public static List<string> bledyNumery = new List<string>();

        public enum RodzajImportu
        {
            Dekrety = 1,
            RejestryVat = 2,
            ZleceniaSerwisowe = 3,
            UprawnieniaSerwisowe = 4
        }

        public enum StanImportu
        {
            zaimportowany = 1,
            blad = 2
        }

        /// <summary>
        /// Numer nowej sesji importu w dzienniku importów.
        /// </summary>
        public static int nowaSesja()
        {
            return Convert.ToInt32(new SqlCommand("select ISNULL(MAX(Log_SesId), 0) + 1 from dbo.ImportLog", dsDokument.conn).ExecuteScalar());
        }

        /// <summary>
        /// Dekrety do importu (albo te z błędem), ich pozycje (zagregowane wg kont) oraz listy rejestrów i kategorii z ilościami.
        /// </summary>
        public void getDek(SqlConnection conn, bool bledne, bool agreguj)
        {
            DekElem.Clear();
            DekNag.Clear();
            Rejestry.Clear();
            Kategorie.Clear();
            string nag = bledne
                ? "select * from dbo.DekNagZrodlo where exists (select 1 from dbo.ImportLog where Log_Rodzaj = 1 and Log_Stan = 2 and Log_IdZrodla = DeN_DeNId)"
                : "select * from dbo.DekNagImpView";
            string elem = agreguj
                ? "select min(DeE_DeEId) as DeE_DeEId, DeE_DeNId, DeE_KontoWn, DeE_KontoMa, sum(DeE_Kwota) as DeE_Kwota, min(DeE_Opis) as DeE_Opis from dbo.DekElemZrodlo group by DeE_DeNId, DeE_KontoWn, DeE_KontoMa"
                : "select DeE_DeEId, DeE_DeNId, DeE_KontoWn, DeE_KontoMa, DeE_Kwota, DeE_Opis from dbo.DekElemZrodlo";
            new SqlDataAdapter(nag + " order by DeN_DataDok, DeN_DeNId", conn).Fill(DekNag);
            new SqlDataAdapter("select * from (" + elem + ") e where DeE_DeNId in (select DeN_DeNId from (" + nag + ") n) order by DeE_DeEId", conn).Fill(DekElem);
            foreach (IGrouping<string, DekNagRow> g in DekNag.Cast<DekNagRow>().GroupBy(r => r.DeN_Dziennik))
            {
                Rejestry.AddRejestryRow(g.Key, g.Count());
            }
            foreach (IGrouping<string, DekNagRow> g in DekNag.Cast<DekNagRow>().GroupBy(r => r.DeN_Kategoria))
            {
                Kategorie.AddKategorieRow(g.Key, g.Key, g.Count());
            }
        }

        public void dodajImportDoLoga(RodzajImportu rodzaj, int idZrodla, int idOptima, int sesId, StanImportu stan)
        {
            SqlCommand cmd = new SqlCommand("insert into dbo.ImportLog (Log_Rodzaj, Log_IdZrodla, Log_IdOptima, Log_SesId, Log_Stan, Log_Data) values (@Rodzaj, @IdZrodla, @IdOptima, @SesId, @Stan, GETDATE())", dsDokument.conn);
            cmd.Parameters.AddWithValue("@Rodzaj", (int)rodzaj);
            cmd.Parameters.AddWithValue("@IdZrodla", idZrodla);
            cmd.Parameters.AddWithValue("@IdOptima", idOptima);
            cmd.Parameters.AddWithValue("@SesId", sesId);
            cmd.Parameters.AddWithValue("@Stan", (int)stan);
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Symbol rejestru w Optimie dla symbolu źródła wg dbo.SymbolMap; bez mapowania zostaje symbol źródła.
        /// </summary>
        public static string mapujSymbol(RodzajImportu rodzaj, string symbol)
        {
            SqlCommand cmd = new SqlCommand("select Sym_Optima from dbo.SymbolMap where Sym_Rodzaj = @Rodzaj and Sym_Zrodlo = @Zrodlo", dsDokument.conn);
            cmd.Parameters.AddWithValue("@Rodzaj", (int)rodzaj);
            cmd.Parameters.AddWithValue("@Zrodlo", symbol);
            object wynik = cmd.ExecuteScalar();
            return (wynik == null || wynik is DBNull) ? symbol : (string)wynik;
        }

        public void importujDekrety()
        {
            dsDokumentOpt.PolaczSql(Program.Login);
            infoBox ib = new infoBox();
            ib.SesId = nowaSesja();
            ib.dsKsiegowosc1.getDek(dsDokument.conn, false, false);
            ib.ileDokumentow = ib.dsKsiegowosc1.DekNag.Count;
            string rejestr = "", rodzaj = "";
            DateTime od = DateTime.MinValue, @do = DateTime.MaxValue;
            // Wybór rejestru i kategorii odczytany przy zamykaniu okna, póki siatki trzymają zaznaczenie.
            ib.FormClosing += (s, e) => { rejestr = ib.Rejestr; rodzaj = ib.Rodzaj; od = ib.DataOd; @do = ib.DataDo; };
            ib.ShowDialog();
            if (!ib.Importuj)
            {
                Program.po.addStep("Import dekretów przerwany");
                return;
            }
            dsKsiegowosc ds = ib.dsKsiegowosc1;
            if (ib.Agreguj)
            {
                ds.getDek(dsDokument.conn, false, true);
            }
            List<DekNagRow> wybrane = ds.DekNag.Cast<DekNagRow>().Where(r =>
                (rejestr == "" || r.DeN_Dziennik == rejestr)
                && (rejestr != "" || rodzaj == "" || r.DeN_Kategoria == rodzaj)
                && r.DeN_DataDok.Date >= od.Date && r.DeN_DataDok.Date <= @do.Date).ToList();
            ds.importuj(wybrane, ib.Paczka, ib.SesId);
        }

        public void importujDekrety(int ile)
        {
            dsDokumentOpt.PolaczSql(Program.Login);
            getDek(dsDokument.conn, false, false);
            importuj(DekNag.Cast<DekNagRow>().Take(ile).ToList(), 0, nowaSesja());
        }

        /// <summary>
        /// Zakłada dekrety w Optimie; sesja zapisywana po każdym dekrecie (paczka 0) albo co paczkę dekretów.
        /// </summary>
        void importuj(List<DekNagRow> dekrety, int paczka, int sesId)
        {
            Program.po.addMainStep("Import dekretów: " + dekrety.Count + ", sesja importu " + sesId);
            AdoSession sesja = Program.Login.CreateSession();
            Dictionary<DekNagRow, IDekret> wSesji = new Dictionary<DekNagRow, IDekret>();
            foreach (DekNagRow dn in dekrety)
            {
                IDekret d = (IDekret)((Dekrety)sesja.CreateObject("CDN.Dekrety", null)).AddNew();
                d.Dziennik = mapujSymbol(RodzajImportu.Dekrety, dn.DeN_Dziennik);
                d.Dokument = dn.DeN_Dokument;
                d.NrDowodu = dn.DeN_NrDowodu;
                d.DataDok = dn.DeN_DataDok;
                d.DataOpe = dn.IsDeN_DataOpeNull() ? dn.DeN_DataDok : dn.DeN_DataOpe;
                foreach (DekElemRow de in DekElem.Select("DeE_DeNId = " + dn.DeN_DeNId))
                {
                    IDekretElement e = (IDekretElement)d.Elementy.AddNew();
                    e.KontoWn = de.DeE_KontoWn;
                    e.KontoMa = de.DeE_KontoMa;
                    e.Kwota = de.DeE_Kwota;
                    e.Opis = de.DeE_Opis;
                }
                wSesji.Add(dn, d);
                if (paczka == 0 || wSesji.Count >= paczka)
                {
                    zapisz(sesja, wSesji, sesId);
                    sesja = Program.Login.CreateSession();
                }
            }
            if (wSesji.Count > 0)
            {
                zapisz(sesja, wSesji, sesId);
            }
        }

        /// <summary>
        /// Zapis sesji; każdy dekret trafia do dziennika importów jako zaimportowany (z ID Optimy) albo błędny.
        /// </summary>
        void zapisz(AdoSession sesja, Dictionary<DekNagRow, IDekret> wSesji, int sesId)
        {
            try
            {
                sesja.Save();
            }
            catch (Exception e)
            {
                Program.po.addStep("Błąd zapisu dekretów: " + e.Message);
            }
            foreach (KeyValuePair<DekNagRow, IDekret> p in wSesji)
            {
                if (p.Value.ID != 0)
                {
                    dodajImportDoLoga(RodzajImportu.Dekrety, p.Key.DeN_DeNId, p.Value.ID, sesId, StanImportu.zaimportowany);
                }
                else
                {
                    dodajImportDoLoga(RodzajImportu.Dekrety, p.Key.DeN_DeNId, 0, sesId, StanImportu.blad);
                    bledyNumery.Add(p.Key.DeN_NrDowodu);
                }
            }
            wSesji.Clear();
        }

        /// <summary>
        /// Zapisy rejestrów VAT ze źródła jako rejestry VAT Optimy, każdy w swojej sesji.
        /// </summary>
        public void importujRejestryVat()
        {
            dsDokumentOpt.PolaczSql(Program.Login);
            DataTable elem = new DataTable();
            new SqlDataAdapter("select * from dbo.VatElemZrodlo where VaE_VaNId in (select VaN_VaNId from dbo.VatNagImpView)", dsDokument.conn).Fill(elem);
            importujZLogiem(new SqlCommand("select * from dbo.VatNagImpView order by VaN_VaNId", dsDokument.conn), RodzajImportu.RejestryVat, "VaN_Dokument", (sesja, n) =>
            {
                IRejestrVat r = (IRejestrVat)((RejestryVat)sesja.CreateObject("CDN.RejestryVAT", null)).AddNew();
                r.Rejestr = mapujSymbol(RodzajImportu.RejestryVat, (string)n["VaN_Rejestr"]);
                r.Typ = Convert.ToInt32(n["VaN_Typ"]);
                r.Dokument = (string)n["VaN_Dokument"];
                r.DataZap = (DateTime)n["VaN_DataZap"];
                r.Podmiot = kontrahent(sesja, n["VaN_KntKod"]);
                foreach (DataRow e in elem.Select("VaE_VaNId = " + n["VaN_VaNId"]))
                {
                    IElementVat ev = (IElementVat)r.Elementy.AddNew();
                    ev.Stawka = Convert.ToDecimal(e["VaE_Stawka"]);
                    ev.Netto = Convert.ToDecimal(e["VaE_Netto"]);
                    ev.VAT = Convert.ToDecimal(e["VaE_VAT"]);
                }
                sesja.Save();
                return r.ID;
            });
        }

        internal static IPodmiot kontrahent(AdoSession sesja, object kod)
        {
            CDNBase.ICollection kol = (CDNBase.ICollection)sesja.CreateObject("CDN.Kontrahenci", null);
            return (IPodmiot)kol["Knt_Kod = '" + ((string)kod).Replace("'", "''") + "'"];
        }

        /// <summary>
        /// Każdy wiersz źródła zapisany w osobnej sesji Optimy i odnotowany w dzienniku importów (ID z Optimy albo błąd);
        /// przy błędzie wartość kolumny numeru (gdy podana) trafia do bledyNumery.
        /// </summary>
        internal static void importujZLogiem(SqlCommand zrodlo, RodzajImportu rodzaj, string numer, Func<AdoSession, DataRow, int> zapisz)
        {
            DataTable wiersze = new DataTable();
            new SqlDataAdapter(zrodlo).Fill(wiersze);
            dsKsiegowosc log = new dsKsiegowosc();
            int sesId = nowaSesja();
            Program.po.addMainStep("Import " + rodzaj + ": " + wiersze.Rows.Count);
            foreach (DataRow w in wiersze.Rows)
            {
                int id = 0;
                try
                {
                    id = zapisz(Program.Login.CreateSession(), w);
                }
                catch (Exception e)
                {
                    Program.po.addStep("Błąd importu " + rodzaj + " " + w[0] + ": " + e.Message);
                    if (numer != null)
                    {
                        bledyNumery.Add((string)w[numer]);
                    }
                }
                log.dodajImportDoLoga(rodzaj, Convert.ToInt32(w[0]), id, sesId, id != 0 ? StanImportu.zaimportowany : StanImportu.blad);
            }
        }

        /// <summary>
        /// Usuwa z Optimy dekrety zaimportowane w sesji importu i ich wpisy w dzienniku importów.
        /// </summary>
        public void usunDekretOptima(int sesId)
        {
            List<int> dekrety = new List<int>();
            SqlCommand cmd = new SqlCommand("select Log_IdOptima from dbo.ImportLog where Log_Rodzaj = 1 and Log_SesId = @SesId and Log_IdOptima <> 0", dsDokument.conn);
            cmd.Parameters.AddWithValue("@SesId", sesId);
            using (SqlDataReader r = cmd.ExecuteReader())
            {
                while (r.Read())
                {
                    dekrety.Add(Convert.ToInt32(r[0]));
                }
            }
            Dekrety kol = (Dekrety)Program.Login.CreateSession().CreateObject("CDN.Dekrety", null);
            foreach (int id in dekrety)
            {
                kol.Delete("DeN_DeNID = " + id);
            }
            cmd = new SqlCommand("delete from dbo.ImportLog where Log_Rodzaj = 1 and Log_SesId = @SesId", dsDokument.conn);
            cmd.Parameters.AddWithValue("@SesId", sesId);
            Program.po.addStep("Usunięto dekretów " + dekrety.Count + ", wpisów dziennika importów " + cmd.ExecuteNonQuery());
        }
    }
}
