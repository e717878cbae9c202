// Stand-in for the ERP's COM API (not the real program): partners, configuration groups,
// payment forms, document definitions (CDN.Kontrahenci, CDN.Grupy, CDN.FormyPlatnosci, CDN.DokDefinicje).
using CDNBase;
using CDNKonfig;
using OP_KASBOLib;

namespace CDNHeal
{
    public interface IPodmiot { int PodmiotID { get; } }

    public class Kontrahenci : ICollection
    {
        internal Kontrahenci(AdoSession s) : base(s, "CDN.Kontrahenci", "Knt_KntId", r => new IKontrahent(s, r)) { }
    }

    public class IKontrahent : IPodmiot, IR
    {
        readonly AdoSession s;
        internal readonly Row R;
        Row IR.R => R;
        FormaPlatnosci fp;
        internal IKontrahent(AdoSession s, Row r) { this.s = s; R = r; }

        public int ID => R.Id;
        int IPodmiot.PodmiotID => ID;
        public string Akronim { get => R.S("Knt_Kod"); set => R["Knt_Kod"] = value; }
        public string Nazwa1 { get => R.S("Knt_Nazwa1"); set => R["Knt_Nazwa1"] = value; }
        public string NazwaPelna => Nazwa1;
        public string GLN { get => R.S("Knt_GLN"); set => R["Knt_GLN"] = value; }
        public string RachunekNr { get => R.S("Knt_RachunekNr"); set => R["Knt_RachunekNr"] = value; }
        public FormaPlatnosci FormaPlatnosci
        {
            get => fp ?? (fp = (FormaPlatnosci)new FormyPlatnosci(s).ById(R.I("Knt_FPlId")));
            set { fp = value; R["Knt_FPlId"] = value?.ID; }
        }
        public IAdres Adres => new IAdres(R);
        public INumerNIP NumerNIP => new INumerNIP(R);
    }

    // The address is kept in the partner's own row.
    public class IAdres
    {
        readonly Row r;
        internal IAdres(Row r) { this.r = r; }
        public string Ulica { get => r.S("Knt_Ulica"); set => r["Knt_Ulica"] = value; }
        public string NrDomu { get => r.S("Knt_NrDomu"); set => r["Knt_NrDomu"] = value; }
        public string NrLokalu { get => r.S("Knt_NrLokalu"); set => r["Knt_NrLokalu"] = value; }
        public string KodPocztowy { get => r.S("Knt_KodPocztowy"); set => r["Knt_KodPocztowy"] = value; }
        public string Miasto { get => r.S("Knt_Miasto"); set => r["Knt_Miasto"] = value; }
        public string Kraj { get => r.S("Knt_Kraj"); set => r["Knt_Kraj"] = value; }
    }

    public class INumerNIP
    {
        readonly Row r;
        internal INumerNIP(Row r) { this.r = r; }
        public void UstawNIP(string kraj, string nip, int typ)
        {
            r["Knt_NipKraj"] = kraj; r["Knt_NIP"] = nip; r["Knt_NipE"] = kraj + nip;
        }
    }

    public class CfgGrupy : ICollection
    {
        internal CfgGrupy(AdoSession s) : base(s, "CDN.Grupy", "Gru_GruId", r => new CfgGrupa(r)) { }
    }

    public class CfgGrupa : IR
    {
        internal readonly Row R;
        Row IR.R => R;
        internal CfgGrupa(Row r) { R = r; }
        public int Typ { get => R.I("Gru_Typ"); set => R["Gru_Typ"] = value; }
        public string Nazwa { get => R.S("Gru_Nazwa"); set => R["Gru_Nazwa"] = value; }
        public string Opis { get => R.S("Gru_Opis"); set => R["Gru_Opis"] = value; }
    }
}

namespace OP_KASBOLib
{
    public class FormyPlatnosci : ICollection
    {
        internal FormyPlatnosci(AdoSession s) : base(s, "CDN.FormyPlatnosci", "FPl_FPlId", r => new FormaPlatnosci(r)) { }
    }

    public class FormaPlatnosci : IR
    {
        internal readonly Row R;
        Row IR.R => R;
        internal FormaPlatnosci(Row r) { R = r; }
        public int ID => R.Id;
        public string Nazwa => R.S("FPl_Nazwa");
        public int Typ => R.I("FPl_Typ");
        public int Termin => R.I("FPl_Termin");
    }

    // A document's numerator: the definition whose symbol the document number gets.
    public class INumerator
    {
        internal INumerator() { }
        public DefinicjaDokumentu DefinicjaDokumentu { get; set; }
    }
}

namespace CDNKonfig
{
    public class DefinicjeDokumentow : ICollection
    {
        internal DefinicjeDokumentow(AdoSession s) : base(s, "CDN.DokDefinicje", "DDf_DDfID", r => new DefinicjaDokumentu(r)) { }
    }

    public class DefinicjaDokumentu : IR
    {
        internal readonly Row R;
        Row IR.R => R;
        internal DefinicjaDokumentu(Row r) { R = r; }
        public int ID => R.Id;
        public string Symbol => R.S("DDf_Symbol");
        public int Klasa => R.I("DDf_Klasa");
    }
}

namespace CDNKH
{
    // Payment settings of a document; the stand-in keeps them in memory only.
    public class PlatnoscDokumentu
    {
        internal PlatnoscDokumentu() { }
        public int BlokadaGeneracjiPlatnosciPrzyZapisie { get; set; } = 1;
        public int RozliczeniaAutomatyczne { get; set; }
        public void PrzegenerujKwotyDoZaplaty() { }
    }
}
