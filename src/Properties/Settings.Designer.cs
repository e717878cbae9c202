namespace optimaEdi.Properties {

    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "11.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {

        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default {
            get { return defaultInstance; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool CzyKomunalka {
            get { return ((bool)(this["CzyKomunalka"])); }
            set { this["CzyKomunalka"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int ImpIdCeny {
            get { return ((int)(this["ImpIdCeny"])); }
            set { this["ImpIdCeny"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("zrzut")]
        public string ZrzutKatalog {
            get { return ((string)(this["ZrzutKatalog"])); }
            set { this["ZrzutKatalog"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ZamowieniaKorektySchemat {
            get { return ((int)(this["ZamowieniaKorektySchemat"])); }
            set { this["ZamowieniaKorektySchemat"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool EANasCode {
            get { return ((bool)(this["EANasCode"])); }
            set { this["EANasCode"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int IloscMinimalna {
            get { return ((int)(this["IloscMinimalna"])); }
            set { this["IloscMinimalna"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int IloscMaksymalna {
            get { return ((int)(this["IloscMaksymalna"])); }
            set { this["IloscMaksymalna"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ZamawiajPo {
            get { return ((int)(this["ZamawiajPo"])); }
            set { this["ZamawiajPo"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string GrupaDomyslnaTwrImport {
            get { return ((string)(this["GrupaDomyslnaTwrImport"])); }
            set { this["GrupaDomyslnaTwrImport"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int PlanSchemat {
            get { return ((int)(this["PlanSchemat"])); }
            set { this["PlanSchemat"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int EDISchemat {
            get { return ((int)(this["EDISchemat"])); }
            set { this["EDISchemat"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DomyślnySchematImportu {
            get { return ((int)(this["DomyślnySchematImportu"])); }
            set { this["DomyślnySchematImportu"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int KolektorSchemat {
            get { return ((int)(this["KolektorSchemat"])); }
            set { this["KolektorSchemat"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool PominKolektor {
            get { return ((bool)(this["PominKolektor"])); }
            set { this["PominKolektor"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("stubs/kolektor.sh")]
        public string downloadPath {
            get { return ((string)(this["downloadPath"])); }
            set { this["downloadPath"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("kolektor.txt")]
        public string downloadFile {
            get { return ((string)(this["downloadFile"])); }
            set { this["downloadFile"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int dowEanIdx {
            get { return ((int)(this["dowEanIdx"])); }
            set { this["dowEanIdx"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int dowQuantIdx {
            get { return ((int)(this["dowQuantIdx"])); }
            set { this["dowQuantIdx"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        public int dowPriceIdx {
            get { return ((int)(this["dowPriceIdx"])); }
            set { this["dowPriceIdx"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int dowNameIdx {
            get { return ((int)(this["dowNameIdx"])); }
            set { this["dowNameIdx"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool CenaWgroszach {
            get { return ((bool)(this["CenaWgroszach"])); }
            set { this["CenaWgroszach"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("ADMIN")]
        public string Operator {
            get { return ((string)(this["Operator"])); }
            set { this["Operator"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Haslo {
            get { return ((string)(this["Haslo"])); }
            set { this["Haslo"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Firma")]
        public string Firma {
            get { return ((string)(this["Firma"])); }
            set { this["Firma"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("stubs/kolektor-wyslij.sh")]
        public string uploadPath {
            get { return ((string)(this["uploadPath"])); }
            set { this["uploadPath"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("kolektor-wyslij.txt")]
        public string uploadFile {
            get { return ((string)(this["uploadFile"])); }
            set { this["uploadFile"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("stubs/waga.sh")]
        public string WagaPath {
            get { return ((string)(this["WagaPath"])); }
            set { this["WagaPath"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("waga.txt")]
        public string WagaFile {
            get { return ((string)(this["WagaFile"])); }
            set { this["WagaFile"] = value; }
        }
    }
}
