-- Stand-in for the ERP's COM API (not the real program): the ERP's own tables (schema CDN)
-- that the stand-in reads and writes, with a few seed rows. GO separates the statements.
CREATE TABLE CDN.Towary (
    Twr_TwrId INT IDENTITY(1,1) PRIMARY KEY,
    Twr_Kod NVARCHAR(50), Twr_Nazwa NVARCHAR(255), Twr_EAN NVARCHAR(40), Twr_KodDostawcy NVARCHAR(50),
    Twr_JM NVARCHAR(20), Twr_Stawka DECIMAL(5,2), Twr_StawkaZak DECIMAL(5,2),
    Twr_StawkaVat NVARCHAR(20), Twr_StawkaVatZak NVARCHAR(20),
    Twr_IloscMin INT, Twr_IloscMax INT, Twr_IloscZam INT, Twr_TwGGIDNumer INT, Twr_KntId INT, Twr_NumerCeny INT)
GO
CREATE TABLE CDN.TwrEan (TwE_TwEId INT IDENTITY(1,1) PRIMARY KEY, TwE_TwrId INT, TwE_EAN NVARCHAR(40))
GO
CREATE TABLE CDN.DefCeny (DfC_DfCId INT IDENTITY(1,1) PRIMARY KEY, DfC_Numer INT, DfC_Nazwa NVARCHAR(50))
GO
CREATE TABLE CDN.TwrCeny (TwC_TwCId INT IDENTITY(1,1) PRIMARY KEY, TwC_TwrId INT, TwC_Numer INT, TwC_Wartosc DECIMAL(18,4))
GO
CREATE TABLE CDN.TwrGrupy (TwG_TwGId INT IDENTITY(1,1) PRIMARY KEY, TwG_GIDNumer INT, TwG_Kod NVARCHAR(50), TwG_Nazwa NVARCHAR(255))
GO
CREATE TABLE CDN.TwrIlosci (TwI_TwIId INT IDENTITY(1,1) PRIMARY KEY, TwI_TwrId INT, TwI_MagId INT, TwI_Ilosc FLOAT)
GO
CREATE TABLE CDN.Kontrahenci (
    Knt_KntId INT IDENTITY(1,1) PRIMARY KEY,
    Knt_Kod NVARCHAR(50), Knt_Nazwa1 NVARCHAR(255), Knt_NIP NVARCHAR(20), Knt_NipE NVARCHAR(25), Knt_NipKraj NVARCHAR(5),
    Knt_GLN NVARCHAR(20), Knt_Nieaktywny INT DEFAULT 0, Knt_RachunekNr NVARCHAR(50), Knt_FPlId INT,
    Knt_Ulica NVARCHAR(100), Knt_NrDomu NVARCHAR(20), Knt_NrLokalu NVARCHAR(20), Knt_KodPocztowy NVARCHAR(10),
    Knt_Miasto NVARCHAR(60), Knt_Kraj NVARCHAR(60))
GO
CREATE TABLE CDN.FormyPlatnosci (FPl_FPlId INT IDENTITY(1,1) PRIMARY KEY, FPl_Nazwa NVARCHAR(50), FPl_Typ INT, FPl_Termin INT)
GO
CREATE TABLE CDN.Magazyny (Mag_MagId INT IDENTITY(1,1) PRIMARY KEY, Mag_Symbol NVARCHAR(20), Mag_Nazwa NVARCHAR(100))
GO
CREATE TABLE CDN.DokDefinicje (DDf_DDfID INT IDENTITY(1,1) PRIMARY KEY, DDf_Symbol NVARCHAR(20), DDf_Klasa INT, DDf_Nazwa NVARCHAR(100))
GO
CREATE TABLE CDN.Grupy (Gru_GruId INT IDENTITY(1,1) PRIMARY KEY, Gru_Typ INT, Gru_Nazwa NVARCHAR(50), Gru_Opis NVARCHAR(255))
GO
CREATE TABLE CDN.TraNag (
    TrN_TrNID INT IDENTITY(1,1) PRIMARY KEY,
    TrN_Rodzaj INT, TrN_TypDokumentu INT, TrN_Korekta INT DEFAULT 0, TrN_ZwrId INT DEFAULT 0, TrN_Bufor INT DEFAULT 0,
    TrN_Anulowany INT DEFAULT 0, TrN_PodId INT, TrN_MagZrdId INT, TrN_FPlId INT, TrN_DDfId INT, TrN_NumerNr INT,
    TrN_NumerPelny NVARCHAR(60), TrN_NumerObcy NVARCHAR(60), TrN_DataDok DATETIME, TrN_DataWys DATETIME,
    TrN_Termin DATETIME, TrN_Opis NVARCHAR(255), TrN_RazemNetto DECIMAL(18,2))
GO
CREATE TABLE CDN.TraElem (
    TrE_TrEID INT IDENTITY(1,1) PRIMARY KEY,
    TrE_TrNId INT, TrE_Lp INT, TrE_TwrId INT, TrE_TwrKod NVARCHAR(50), TrE_TwrNazwa NVARCHAR(255),
    TrE_Ilosc FLOAT, TrE_Cena DECIMAL(18,4), TrE_WartoscNetto DECIMAL(18,2), TrE_Stawka DECIMAL(5,2))
GO
INSERT INTO CDN.DefCeny (DfC_Numer, DfC_Nazwa) VALUES (1, 'Zakupu')
GO
INSERT INTO CDN.DefCeny (DfC_Numer, DfC_Nazwa) VALUES (2, 'Detaliczna')
GO
INSERT INTO CDN.DefCeny (DfC_Numer, DfC_Nazwa) VALUES (3, 'Hurtowa')
GO
INSERT INTO CDN.TwrGrupy (TwG_GIDNumer, TwG_Kod, TwG_Nazwa) VALUES (1, 'OGOLNA', 'Grupa ogólna')
GO
INSERT INTO CDN.FormyPlatnosci (FPl_Nazwa, FPl_Typ, FPl_Termin) VALUES ('gotówka', 1, 0)
GO
INSERT INTO CDN.FormyPlatnosci (FPl_Nazwa, FPl_Typ, FPl_Termin) VALUES ('przelew', 2, 14)
GO
INSERT INTO CDN.Magazyny (Mag_Symbol, Mag_Nazwa) VALUES ('MAGAZYN', 'Magazyn główny')
GO
INSERT INTO CDN.DokDefinicje (DDf_Symbol, DDf_Klasa, DDf_Nazwa) VALUES ('FZ', 301, 'Faktura zakupu')
GO
INSERT INTO CDN.DokDefinicje (DDf_Symbol, DDf_Klasa, DDf_Nazwa) VALUES ('FS', 302, 'Faktura sprzedaży')
GO
INSERT INTO CDN.DokDefinicje (DDf_Symbol, DDf_Klasa, DDf_Nazwa) VALUES ('PZ', 307, 'Przyjęcie zewnętrzne')
GO
INSERT INTO CDN.DokDefinicje (DDf_Symbol, DDf_Klasa, DDf_Nazwa) VALUES ('WZ', 306, 'Wydanie zewnętrzne')
GO
INSERT INTO CDN.DokDefinicje (DDf_Symbol, DDf_Klasa, DDf_Nazwa) VALUES ('RO', 308, 'Rezerwacja odbiorcy')
GO
INSERT INTO CDN.DokDefinicje (DDf_Symbol, DDf_Klasa, DDf_Nazwa) VALUES ('ZD', 309, 'Zamówienie u dostawcy')
GO
INSERT INTO CDN.DokDefinicje (DDf_Symbol, DDf_Klasa, DDf_Nazwa) VALUES ('PW', 303, 'Przychód wewnętrzny')
GO
INSERT INTO CDN.Grupy (Gru_Typ, Gru_Nazwa, Gru_Opis) VALUES (32, 'szt', 'sztuki')
GO
INSERT INTO CDN.Grupy (Gru_Typ, Gru_Nazwa, Gru_Opis) VALUES (32, 'kg', 'kilogramy')
GO
CREATE TABLE CDN.Dzienniki (Dzi_DziId INT IDENTITY(1,1) PRIMARY KEY, Dzi_Symbol NVARCHAR(30) NOT NULL)
GO
INSERT INTO CDN.Dzienniki (Dzi_Symbol) VALUES ('ZAK'), ('SPR'), ('BANK'), ('KASA'), ('PK')
GO
CREATE TABLE CDN.DekretyNag (DeN_DeNID INT IDENTITY(1,1) PRIMARY KEY, DeN_Dziennik NVARCHAR(30), DeN_Dokument NVARCHAR(60), DeN_NrDowodu NVARCHAR(60), DeN_DataDok DATETIME, DeN_DataOpe DATETIME)
GO
CREATE TABLE CDN.DekretyElem (DeE_DeEID INT IDENTITY(1,1) PRIMARY KEY, DeE_DeNId INT, DeE_KontoWn NVARCHAR(30), DeE_KontoMa NVARCHAR(30), DeE_Kwota DECIMAL(18,2), DeE_Opis NVARCHAR(255))
GO
CREATE TABLE CDN.VatRejestry (VRj_VRjId INT IDENTITY(1,1) PRIMARY KEY, VRj_Symbol NVARCHAR(30) NOT NULL)
GO
INSERT INTO CDN.VatRejestry (VRj_Symbol) VALUES ('ZAKUP'), ('SPRZEDAZ')
GO
CREATE TABLE CDN.VatNag (VaN_VaNID INT IDENTITY(1,1) PRIMARY KEY, VaN_Rejestr NVARCHAR(30), VaN_Typ INT, VaN_Dokument NVARCHAR(60), VaN_DataZap DATETIME, VaN_PodId INT)
GO
CREATE TABLE CDN.VatTab (VaT_VaTID INT IDENTITY(1,1) PRIMARY KEY, VaT_VaNId INT, VaT_Stawka DECIMAL(5,2), VaT_Netto DECIMAL(18,2), VaT_VAT DECIMAL(18,2))
GO
CREATE TABLE CDN.SrsZlecenia (SrZ_SrZId INT IDENTITY(1,1) PRIMARY KEY, SrZ_PodId INT, SrZ_Opis NVARCHAR(1000), SrZ_DataDok DATETIME, SrZ_NumerObcy NVARCHAR(60), SrZ_NumerPelny NVARCHAR(60))
GO
CREATE TABLE CDN.SrsUrzadzenia (SrU_SrUId INT IDENTITY(1,1) PRIMARY KEY, SrU_PodId INT, SrU_TwrKod NVARCHAR(50), SrU_Nazwa NVARCHAR(255), SrU_DataGwarancji DATETIME)
GO
