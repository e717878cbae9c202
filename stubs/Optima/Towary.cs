// Stand-in for the ERP's COM API (not the real program): products, their prices and groups
// (CDN.Towary, CDN.TwrCeny, CDN.TwrEan, CDN.TwrGrupy).
using System.Collections.Generic;
using System.Linq;
using CDNBase;
using CDNHeal;

namespace CDNTwrb1
{
    public class Towary : ICollection
    {
        internal Towary(AdoSession s) : base(s, "CDN.Towary", "Twr_TwrId", r => new ITowar(s, r)) { }
    }

    public class TwrGrupy : ICollection
    {
        internal TwrGrupy(AdoSession s) : base(s, "CDN.TwrGrupy", "TwG_TwGId", r => new ITwrGrupa(r)) { }
    }

    public class ITowar : IR
    {
        readonly AdoSession s;
        internal readonly Row R;
        Row IR.R => R;
        readonly List<string> eans = new List<string>();
        IKontrahent dost;
        ICollection ceny, grupy;

        internal ITowar(AdoSession s, Row r)
        {
            this.s = s; R = r;
            // The supplier is saved first so that its id can go into Twr_KntId.
            r.Before = () => { if (dost != null) { s.SaveRow(dost.R); R["Twr_KntId"] = dost.ID; } };
            r.After = After;
        }

        public int ID => R.Id;
        public string Kod { get => R.S("Twr_Kod"); set => R["Twr_Kod"] = value; }
        public string Nazwa { get => R.S("Twr_Nazwa"); set => R["Twr_Nazwa"] = value; }
        public string Nazwa1 => Nazwa;
        public string EAN => R.S("Twr_EAN");
        public string KodDostawcy { get => R.S("Twr_KodDostawcy"); set => R["Twr_KodDostawcy"] = value; }
        public string JM { get => R.S("Twr_JM"); set => R["Twr_JM"] = value; }
        public decimal Stawka { get => R.D("Twr_Stawka"); set => R["Twr_Stawka"] = value; }
        public decimal StawkaZak { get => R.D("Twr_StawkaZak"); set => R["Twr_StawkaZak"] = value; }
        // The VAT texts ("23.00 %") also set the numeric rates.
        public string StawkaVat
        {
            get => R.S("Twr_StawkaVat");
            set { R["Twr_StawkaVat"] = value; var d = Row.Num(value); if (d != null) R["Twr_Stawka"] = d.Value; }
        }
        public string StawkaVatZak
        {
            get => R.S("Twr_StawkaVatZak");
            set { R["Twr_StawkaVatZak"] = value; var d = Row.Num(value); if (d != null) R["Twr_StawkaZak"] = d.Value; }
        }
        public int IloscMin { get => R.I("Twr_IloscMin"); set => R["Twr_IloscMin"] = value; }
        public int IloscMax { get => R.I("Twr_IloscMax"); set => R["Twr_IloscMax"] = value; }
        public int IloscZam { get => R.I("Twr_IloscZam"); set => R["Twr_IloscZam"] = value; }
        public int TwGGIDNumer { get => R.I("Twr_TwGGIDNumer"); set => R["Twr_TwGGIDNumer"] = value; }
        public int NumerCeny { get => R.I("Twr_NumerCeny"); set => R["Twr_NumerCeny"] = value; }

        public IKontrahent Dostawca
        {
            get => dost ?? (dost = (IKontrahent)new Kontrahenci(s).ById(R.I("Twr_KntId")));
            set => dost = value;
        }

        // The new EAN becomes the main one; a different earlier main EAN is kept in CDN.TwrEan.
        public void UstawEAN(string ean)
        {
            var old = EAN;
            if (old != "" && old != ean && !eans.Contains(old)) eans.Add(old);
            R["Twr_EAN"] = ean;
        }

        // Groups added here are kept in memory only.
        public ICollection Grupy => grupy ?? (grupy = new ICollection(new List<object>(),
            () => new ITwrGrupa(new Row("CDN.TwrGrupy", "TwG_TwGId", true))));

        // A new product gets one price per CDN.DefCeny row; an existing one its CDN.TwrCeny rows.
        public ICollection Ceny
        {
            get
            {
                if (ceny != null) return ceny;
                var names = s.Query("SELECT DfC_Numer, DfC_Nazwa FROM CDN.DefCeny ORDER BY DfC_Numer")
                    .ToDictionary(d => System.Convert.ToInt32(d["DfC_Numer"]), d => System.Convert.ToString(d["DfC_Nazwa"]));
                var src = R.New
                    ? names.Keys.Select(n => new Dictionary<string, object> { { "TwC_Numer", n }, { "TwC_Wartosc", 0m } }).ToList()
                    : s.Query("SELECT * FROM CDN.TwrCeny WHERE TwC_TwrId = @p0 ORDER BY TwC_Numer", ID);
                return ceny = new ICollection(src.Select(d =>
                {
                    names.TryGetValue(System.Convert.ToInt32(d["TwC_Numer"]), out var nm);
                    return (object)new ICena(this, Row.Of("CDN.TwrCeny", "TwC_TwCId", R.New, d), nm ?? "");
                }).ToList(), null);
            }
        }

        void After()
        {
            foreach (var e in eans) s.Exec("INSERT INTO CDN.TwrEan (TwE_TwrId, TwE_EAN) VALUES (@p0, @p1)", ID, e);
            eans.Clear();
            if (ceny != null)
                foreach (ICena c in ceny) { c.R["TwC_TwrId"] = ID; s.SaveRow(c.R); }
        }
    }

    public class ICena : IR
    {
        readonly ITowar t;
        internal readonly Row R;
        Row IR.R => R;
        internal ICena(ITowar t, Row r, string name) { this.t = t; R = r; NazwaCeny = name; }
        public string NazwaCeny { get; }
        public int Numer => R.I("TwC_Numer");
        public decimal WartoscNetto { get => R.D("TwC_Wartosc"); set => R["TwC_Wartosc"] = value; }
        public decimal WartoscBrutto => WartoscNetto * (1 + t.Stawka / 100);
    }

    public class ITwrGrupa : IR
    {
        internal readonly Row R;
        Row IR.R => R;
        internal ITwrGrupa(Row r) { R = r; }
        public int GIDNumer { get => R.I("TwG_GIDNumer"); set => R["TwG_GIDNumer"] = value; }
        public string Kod { get => R.S("TwG_Kod"); set => R["TwG_Kod"] = value; }
        public string Nazwa { get => R.S("TwG_Nazwa"); set => R["TwG_Nazwa"] = value; }
    }
}
