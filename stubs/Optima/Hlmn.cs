// Stand-in for the ERP's COM API (not the real program): trade/warehouse documents with their
// lines, corrections, numbering (CDN.TraNag, CDN.TraElem) and warehouses (CDN.Magazyny).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using CDNBase;
using CDNHeal;
using CDNKH;
using OP_KASBOLib;

namespace CDNHlmn
{
    public class DokumentyHaMag : ICollection
    {
        internal DokumentyHaMag(AdoSession s) : base(s, "CDN.TraNag", "TrN_TrNID", r => new IDokumentHaMag(s, r)) { }
    }

    public class Magazyny : ICollection
    {
        internal Magazyny(AdoSession s) : base(s, "CDN.Magazyny", "Mag_MagId", r => new Magazyn(r)) { }
    }

    public class Magazyn : IR
    {
        internal readonly Row R;
        Row IR.R => R;
        internal Magazyn(Row r) { R = r; }
        public int ID => R.Id;
        public string Symbol => R.S("Mag_Symbol");
    }

    public class IDokumentHaMag : IR
    {
        readonly AdoSession s;
        internal readonly Row R;
        Row IR.R => R;
        readonly List<object> el = new List<object>();
        readonly INumerator num = new INumerator();
        IPodmiot pod;
        FormaPlatnosci fp;
        Magazyn mag;
        int filled;

        internal IDokumentHaMag(AdoSession s, Row r)
        {
            this.s = s; R = r;
            r.Before = Before;
            r.After = () => { foreach (IElementHaMag e in el) { e.R["TrE_TrNId"] = ID; s.SaveRow(e.R); } };
            Elementy = new ICollection(el, () => new IElementHaMag(s, new Row("CDN.TraElem", "TrE_TrEID", true)
                { ["TrE_Lp"] = el.Count == 0 ? 1 : el.Cast<IElementHaMag>().Max(e => e.Lp) + 1 }));
        }

        public int ID => R.Id;
        public int Rodzaj { get => R.I("TrN_Rodzaj"); set => R["TrN_Rodzaj"] = value; }
        public int TypDokumentu { get => R.I("TrN_TypDokumentu"); set => R["TrN_TypDokumentu"] = value; }
        public int Korekta { get => R.I("TrN_Korekta"); set { R["TrN_Korekta"] = value; Fill(); } }
        public int OryginalID { get => R.I("TrN_ZwrId"); set { R["TrN_ZwrId"] = value; Fill(); } }
        public int Bufor { get => R.I("TrN_Bufor"); set => R["TrN_Bufor"] = value; }
        public string KategoriaOpis { get => R.S("TrN_Opis"); set => R["TrN_Opis"] = value; }
        public string NumerObcy { get => R.S("TrN_NumerObcy"); set => R["TrN_NumerObcy"] = value; }
        public string NumerPelny => R.S("TrN_NumerPelny");
        public DateTime DataDok { get => R.Dt("TrN_DataDok"); set => R["TrN_DataDok"] = value; }
        public DateTime DataSprzedazy { get => R.Dt("TrN_DataWys"); set => R["TrN_DataWys"] = value; }
        public DateTime Termin { get => R.Dt("TrN_Termin"); set => R["TrN_Termin"] = value; }
        public IPodmiot Podmiot
        {
            get => pod ?? (pod = (IPodmiot)new Kontrahenci(s).ById(R.I("TrN_PodId")));
            set => pod = value;
        }
        // The one set, else the partner's, else the first payment form.
        public FormaPlatnosci FormaPlatnosci
        {
            get => fp ?? (FormaPlatnosci)new FormyPlatnosci(s).ById(R.I("TrN_FPlId"))
                ?? (Podmiot as IKontrahent)?.FormaPlatnosci ?? (FormaPlatnosci)new FormyPlatnosci(s)[0];
            set { fp = value; R["TrN_FPlId"] = value?.ID; }
        }
        public Magazyn MagazynZrodlowy
        {
            get => mag ?? (Magazyn)new Magazyny(s).ById(R.I("TrN_MagZrdId"));
            set { mag = value; R["TrN_MagZrdId"] = value?.ID; }
        }
        public object Numerator => num;
        public PlatnoscDokumentu PlatnoscDokumentu { get; } = new PlatnoscDokumentu();
        public ICollection Elementy { get; }

        public void PrzeliczAgregaty(int tryb)
        {
            decimal sum = 0;
            foreach (IElementHaMag e in el) { e.Calc(); sum += e.WartoscNetto; }
            R["TrN_RazemNetto"] = sum;
        }

        // A correction of an existing document holds the original's lines, each with minus the
        // quantity still left to correct, and takes the original's partner and warehouse.
        void Fill()
        {
            int id = OryginalID;
            if (Korekta == 0 || id == 0 || id == filled) return;
            var h = s.Query("SELECT TrN_PodId, TrN_MagZrdId FROM CDN.TraNag WHERE TrN_TrNID = @p0", id).FirstOrDefault()
                ?? throw new COMException("Optima: brak dokumentu " + id);
            filled = id; pod = null; mag = null; el.Clear();
            R["TrN_PodId"] = h["TrN_PodId"];
            R["TrN_MagZrdId"] = h["TrN_MagZrdId"];
            var done = s.Query("SELECT TrE_Lp, TrE_Ilosc FROM CDN.TraElem WHERE TrE_TrNId IN "
                    + "(SELECT TrN_TrNID FROM CDN.TraNag WHERE TrN_ZwrId = @p0)", id)
                .GroupBy(d => Convert.ToInt32(d["TrE_Lp"])).ToDictionary(g => g.Key, g => g.Sum(d => Convert.ToDouble(d["TrE_Ilosc"] ?? 0d)));
            foreach (var o in s.Query("SELECT TrE_Lp, TrE_TwrId, TrE_TwrKod, TrE_TwrNazwa, TrE_Cena, TrE_Stawka, TrE_Ilosc "
                + "FROM CDN.TraElem WHERE TrE_TrNId = @p0 ORDER BY TrE_Lp", id))
            {
                double q = Convert.ToDouble(o["TrE_Ilosc"] ?? 0d);
                o.Remove("TrE_Ilosc");
                done.TryGetValue(Convert.ToInt32(o["TrE_Lp"]), out var k);
                var e = new IElementHaMag(s, Row.Of("CDN.TraElem", "TrE_TrEID", true, o)) { ByPrice = true };
                e.Ilosc = -(q + k);
                el.Add(e);
            }
        }

        void Before()
        {
            if (pod != null) { if (pod is IR x) s.SaveRow(x.R); R["TrN_PodId"] = pod.PodmiotID; }
            if (R.New && R["TrN_FPlId"] == null) R["TrN_FPlId"] = FormaPlatnosci?.ID;
            if (R.New || el.Count > 0) PrzeliczAgregaty(0);
            if (!R.New) return;
            // Number: SYMBOL/NR/YYYY, NR = next for this document type and year.
            if (R["TrN_DataDok"] == null) R["TrN_DataDok"] = DateTime.Today;
            var d = num.DefinicjaDokumentu;
            var dd = d != null ? null : s.Query("SELECT DDf_DDfID, DDf_Symbol FROM CDN.DokDefinicje WHERE DDf_Klasa = @p0 "
                + "ORDER BY DDf_DDfID", TypDokumentu).FirstOrDefault();
            R["TrN_DDfId"] = d != null ? d.ID : dd?["DDf_DDfID"];
            var sym = d?.Symbol ?? (dd == null ? TypDokumentu.ToString() : Convert.ToString(dd["DDf_Symbol"]));
            var y = "/" + DataDok.Year;
            int nr = Convert.ToInt32(s.Scalar("SELECT ISNULL(MAX(TrN_NumerNr), 0) + 1 FROM CDN.TraNag "
                + "WHERE TrN_TypDokumentu = @p0 AND TrN_NumerPelny LIKE @p1", TypDokumentu, "%" + y));
            R["TrN_NumerNr"] = nr;
            R["TrN_NumerPelny"] = sym + "/" + nr + y;
        }
    }

    public class IElementHaMag : IR
    {
        readonly AdoSession s;
        internal readonly Row R;
        Row IR.R => R;
        internal bool ByPrice;
        internal IElementHaMag(AdoSession s, Row r) { this.s = s; R = r; }

        public int Lp => R.I("TrE_Lp");
        public int TowarID { get => R.I("TrE_TwrId"); set => R["TrE_TwrId"] = value; }
        // Setting the code looks the product up and takes its id, name and VAT rate.
        public string TowarKod
        {
            get => R.S("TrE_TwrKod");
            set
            {
                var t = s.Query("SELECT Twr_TwrId, Twr_Nazwa, Twr_Stawka FROM CDN.Towary WHERE Twr_Kod = @p0", value).FirstOrDefault()
                    ?? throw new COMException("Optima: brak towaru o kodzie " + value);
                R["TrE_TwrKod"] = value;
                R["TrE_TwrId"] = t["Twr_TwrId"];
                R["TrE_TwrNazwa"] = t["Twr_Nazwa"];
                if (R["TrE_Stawka"] == null) R["TrE_Stawka"] = t["Twr_Stawka"];
            }
        }
        public double Ilosc { get => R.F("TrE_Ilosc"); set => R["TrE_Ilosc"] = value; }
        public decimal WartoscNetto { get => R.D("TrE_WartoscNetto"); set { R["TrE_WartoscNetto"] = value; ByPrice = false; } }
        public decimal Stawka { get => R.D("TrE_Stawka"); set => R["TrE_Stawka"] = value; }
        public decimal CenaWWD { get => R.D("TrE_Cena"); set { R["TrE_Cena"] = value; ByPrice = true; } }

        // Price from the net value, or (a set price, correction lines) the net value from the price.
        internal void Calc()
        {
            if (ByPrice) R["TrE_WartoscNetto"] = Math.Round(CenaWWD * (decimal)Ilosc, 2);
            else if (Ilosc != 0) R["TrE_Cena"] = Math.Round(WartoscNetto / (decimal)Ilosc, 4);
        }
    }
}
