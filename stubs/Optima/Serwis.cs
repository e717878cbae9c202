// Stand-in for the ERP's COM API (not the real program): service orders (CDN.SrsZlecenia) and
// the service devices that entitle a partner to service (CDN.SrsUrzadzenia).
using System;
using CDNBase;
using CDNHeal;

namespace CDNSrs
{
    public class ZleceniaSerwisowe : ICollection
    {
        internal ZleceniaSerwisowe(AdoSession s) : base(s, "CDN.SrsZlecenia", "SrZ_SrZId", r => new IZlecenieSerwisowe(s, r)) { }
    }

    public class IZlecenieSerwisowe : IR
    {
        internal readonly Row R;
        Row IR.R => R;
        internal IZlecenieSerwisowe(AdoSession s, Row r)
        {
            R = r;
            // Number: SRW/NR/YYYY, NR = next in the year.
            r.Before = () =>
            {
                if (!r.New) return;
                var y = "/" + DataDok.Year;
                int nr = Convert.ToInt32(s.Scalar("SELECT COUNT(*) + 1 FROM CDN.SrsZlecenia WHERE SrZ_NumerPelny LIKE @p0", "%" + y));
                r["SrZ_NumerPelny"] = "SRW/" + nr + y;
            };
        }
        public int ID => R.Id;
        public string NumerPelny => R.S("SrZ_NumerPelny");
        public IPodmiot Podmiot { set => R["SrZ_PodId"] = value.PodmiotID; }
        public string Opis { get => R.S("SrZ_Opis"); set => R["SrZ_Opis"] = value; }
        public DateTime DataDok { get => R.Dt("SrZ_DataDok"); set => R["SrZ_DataDok"] = value; }
        public string NumerObcy { get => R.S("SrZ_NumerObcy"); set => R["SrZ_NumerObcy"] = value; }
    }

    public class UrzadzeniaSerwisowe : ICollection
    {
        internal UrzadzeniaSerwisowe(AdoSession s) : base(s, "CDN.SrsUrzadzenia", "SrU_SrUId", r => new IUrzadzenieSerwisowe(r)) { }
    }

    public class IUrzadzenieSerwisowe : IR
    {
        internal readonly Row R;
        Row IR.R => R;
        internal IUrzadzenieSerwisowe(Row r) { R = r; }
        public int ID => R.Id;
        public IPodmiot Podmiot { set => R["SrU_PodId"] = value.PodmiotID; }
        public string TowarKod { get => R.S("SrU_TwrKod"); set => R["SrU_TwrKod"] = value; }
        public string Nazwa { get => R.S("SrU_Nazwa"); set => R["SrU_Nazwa"] = value; }
        public DateTime DataGwarancji { get => R.Dt("SrU_DataGwarancji"); set => R["SrU_DataGwarancji"] = value; }
    }
}
