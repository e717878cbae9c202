// Stand-in for the ERP's COM API (not the real program): journal entries (CDN.DekretyNag,
// CDN.DekretyElem) and VAT register entries (CDN.VatNag, CDN.VatTab).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using CDNBase;
using CDNHeal;

namespace CDNKH
{
    public class Dekrety : ICollection
    {
        readonly AdoSession s;
        internal Dekrety(AdoSession s) : base(s, "CDN.DekretyNag", "DeN_DeNID", r => new IDekret(s, r)) { this.s = s; }

        // Deleting entries deletes their lines too.
        public override void Delete(object filter)
        {
            s.Exec("DELETE FROM CDN.DekretyElem WHERE DeE_DeNId IN (SELECT DeN_DeNID FROM CDN.DekretyNag WHERE " + filter + ")");
            base.Delete(filter);
        }
    }

    // A header with lines saved after it; the register (journal) must exist in CDN.Dzienniki.
    public abstract class Naglowek : IR
    {
        internal readonly Row R;
        Row IR.R => R;
        readonly List<object> el = new List<object>();
        internal Naglowek(AdoSession s, Row r, string slownik, string pole, string tabEl, string kluczEl, string fk, Func<Row, object> wrap)
        {
            R = r;
            r.Before = () =>
            {
                if (s.Scalar("SELECT COUNT(*) FROM " + slownik + " WHERE " + pole + " = @p0", Symbol) is object n && Convert.ToInt32(n) == 0)
                    throw new COMException("Optima: brak rejestru " + Symbol);
            };
            r.After = () => { foreach (IR e in el) { e.R[fk] = ID; s.SaveRow(e.R); } };
            Elementy = new ICollection(el, () => wrap(new Row(tabEl, kluczEl, true)));
        }
        internal abstract string Symbol { get; }
        public int ID => R.Id;
        public ICollection Elementy { get; }
    }

    public class IDekret : Naglowek
    {
        internal IDekret(AdoSession s, Row r) : base(s, r, "CDN.Dzienniki", "Dzi_Symbol", "CDN.DekretyElem", "DeE_DeEID", "DeE_DeNId", e => new IDekretElement(e)) { }
        internal override string Symbol => Dziennik;
        public string Dziennik { get => R.S("DeN_Dziennik"); set => R["DeN_Dziennik"] = value; }
        public string Dokument { get => R.S("DeN_Dokument"); set => R["DeN_Dokument"] = value; }
        public string NrDowodu { get => R.S("DeN_NrDowodu"); set => R["DeN_NrDowodu"] = value; }
        public DateTime DataDok { get => R.Dt("DeN_DataDok"); set => R["DeN_DataDok"] = value; }
        public DateTime DataOpe { get => R.Dt("DeN_DataOpe"); set => R["DeN_DataOpe"] = value; }
    }

    public class IDekretElement : IR
    {
        internal readonly Row R;
        Row IR.R => R;
        internal IDekretElement(Row r) { R = r; }
        public string KontoWn { get => R.S("DeE_KontoWn"); set => R["DeE_KontoWn"] = value; }
        public string KontoMa { get => R.S("DeE_KontoMa"); set => R["DeE_KontoMa"] = value; }
        public decimal Kwota { get => R.D("DeE_Kwota"); set => R["DeE_Kwota"] = value; }
        public string Opis { get => R.S("DeE_Opis"); set => R["DeE_Opis"] = value; }
    }

    public class RejestryVat : ICollection
    {
        internal RejestryVat(AdoSession s) : base(s, "CDN.VatNag", "VaN_VaNID", r => new IRejestrVat(s, r)) { }
    }

    public class IRejestrVat : Naglowek
    {
        internal IRejestrVat(AdoSession s, Row r) : base(s, r, "CDN.VatRejestry", "VRj_Symbol", "CDN.VatTab", "VaT_VaTID", "VaT_VaNId", e => new IElementVat(e)) { }
        internal override string Symbol => Rejestr;
        public string Rejestr { get => R.S("VaN_Rejestr"); set => R["VaN_Rejestr"] = value; }
        public int Typ { get => R.I("VaN_Typ"); set => R["VaN_Typ"] = value; }
        public string Dokument { get => R.S("VaN_Dokument"); set => R["VaN_Dokument"] = value; }
        public DateTime DataZap { get => R.Dt("VaN_DataZap"); set => R["VaN_DataZap"] = value; }
        public IPodmiot Podmiot { set => R["VaN_PodId"] = value.PodmiotID; }
    }

    public class IElementVat : IR
    {
        internal readonly Row R;
        Row IR.R => R;
        internal IElementVat(Row r) { R = r; }
        public decimal Stawka { get => R.D("VaT_Stawka"); set => R["VaT_Stawka"] = value; }
        public decimal Netto { get => R.D("VaT_Netto"); set => R["VaT_Netto"] = value; }
        public decimal VAT { get => R.D("VaT_VAT"); set => R["VaT_VAT"] = value; }
    }
}
