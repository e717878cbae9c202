-- Obiekty programu w bazie firmy Optimy (po schemacie CDN).
CREATE TABLE dbo.ImportSchemat (
    Isc_Id INT IDENTITY(1,1) PRIMARY KEY,
    Isc_Name NVARCHAR(100) NOT NULL DEFAULT '',
    Isc_Typ INT NOT NULL DEFAULT 1,
    Isc_Default INT NOT NULL DEFAULT 0,
    Isc_Agregate INT NOT NULL DEFAULT 0,
    Isc_ConnectionString NVARCHAR(500) NOT NULL DEFAULT '',
    Isc_Katalog NVARCHAR(500) NOT NULL DEFAULT '',
    Isc_PreQuery NVARCHAR(4000) NOT NULL DEFAULT '',
    Isc_ImpNagQuery NVARCHAR(4000) NOT NULL DEFAULT '',
    Isc_ImpNagCond NVARCHAR(1000) NOT NULL DEFAULT '',
    Isc_ImpElemQuery NVARCHAR(4000) NOT NULL DEFAULT '',
    Isc_AfterQuery NVARCHAR(4000) NOT NULL DEFAULT '',
    Isc_ImpRodzaj INT NOT NULL DEFAULT 301000,
    Isc_ImpTyp INT NOT NULL DEFAULT 301,
    Isc_ImpKnt INT NOT NULL DEFAULT 0,
    Isc_ImpMag NVARCHAR(20) NOT NULL DEFAULT '',
    Isc_ImpDDF INT NOT NULL DEFAULT 0,
    Isc_ImpDokCheckIn INT NOT NULL DEFAULT 0,
    Isc_ImpFpId INT NOT NULL DEFAULT 0,
    Isc_ImpPrice INT NOT NULL DEFAULT 1,
    Isc_ImpChangePriceProc DECIMAL(9,2) NOT NULL DEFAULT 0
)
GO
CREATE TABLE CDN.KorektyZamowien (
    Kzm_Id INT IDENTITY(1,1) PRIMARY KEY,
    Kzm_TrNId INT NOT NULL,
    Kzm_TrEId INT NOT NULL,
    Kzm_KorId INT NOT NULL,
    Kzm_KorEId INT NULL,
    Kzm_Ilosc FLOAT NOT NULL
)
GO
-- Plan: otwarte zamówienia od odbiorców wg towaru i dnia.
CREATE VIEW dbo.PlanView AS
SELECT Twr_Nazwa AS TwrNazwa, TrN_DataDok AS Data, TrE_Ilosc AS Ilosc
FROM CDN.TraNag JOIN CDN.TraElem ON TrE_TrNId = TrN_TrNID JOIN CDN.Towary ON Twr_TwrId = TrE_TwrId
WHERE TrN_TypDokumentu = 308 AND TrN_Anulowany = 0
GO
-- Dziennik importów: co (rodzaj, id źródła) zaimportowano do Optimy, w której sesji i z jakim skutkiem.
CREATE TABLE dbo.ImportLog (
    Log_Id INT IDENTITY(1,1) PRIMARY KEY,
    Log_Rodzaj INT NOT NULL,
    Log_IdZrodla INT NOT NULL,
    Log_IdOptima INT NOT NULL DEFAULT 0,
    Log_SesId INT NOT NULL,
    Log_Stan INT NOT NULL,
    Log_Data DATETIME NULL
)
GO
-- Mapowanie symboli rejestrów źródła na symbole Optimy (Sym_Rodzaj jak RodzajImportu).
CREATE TABLE dbo.SymbolMap (
    Sym_Id INT IDENTITY(1,1) PRIMARY KEY,
    Sym_Rodzaj INT NOT NULL DEFAULT 1,
    Sym_Zrodlo NVARCHAR(30) NOT NULL,
    Sym_Optima NVARCHAR(30) NOT NULL
)
GO
-- Dekrety źródłowe (nagłówki i pozycje).
CREATE TABLE dbo.DekNagZrodlo (
    DeN_DeNId INT PRIMARY KEY,
    DeN_OObId INT NULL,
    DeN_Dziennik NVARCHAR(30) NOT NULL,
    DeN_Storno INT NOT NULL DEFAULT 0,
    DeN_NrDowodu NVARCHAR(60) NOT NULL DEFAULT '',
    DeN_Miesiac INT NULL,
    DeN_DataDok DATETIME NOT NULL,
    DeN_DataOpe DATETIME NULL,
    DeN_DataWys DATETIME NULL,
    DeN_IdentKsieg NVARCHAR(60) NOT NULL DEFAULT '',
    DeN_Dokument NVARCHAR(60) NOT NULL DEFAULT '',
    DeN_Kategoria NVARCHAR(30) NOT NULL DEFAULT '',
    DeN_Rok INT NULL,
    DeN_TS_Zal DATETIME NULL,
    DeN_TS_Mod DATETIME NULL
)
GO
CREATE TABLE dbo.DekElemZrodlo (
    DeE_DeEId INT IDENTITY(1,1) PRIMARY KEY,
    DeE_DeNId INT NOT NULL,
    DeE_KontoWn NVARCHAR(30) NOT NULL DEFAULT '',
    DeE_KontoMa NVARCHAR(30) NOT NULL DEFAULT '',
    DeE_Kwota DECIMAL(18,2) NOT NULL,
    DeE_Opis NVARCHAR(255) NOT NULL DEFAULT ''
)
GO
-- Dekrety źródłowe, których jeszcze nie ma w dzienniku importów (ani zaimportowanych, ani błędnych).
CREATE VIEW dbo.DekNagImpView AS
SELECT * FROM dbo.DekNagZrodlo
WHERE NOT EXISTS (SELECT 1 FROM dbo.ImportLog WHERE Log_Rodzaj = 1 AND Log_IdZrodla = DeN_DeNId)
GO
-- Rejestry VAT źródłowe: nagłówki i pozycje wg stawek.
CREATE TABLE dbo.VatNagZrodlo (
    VaN_VaNId INT PRIMARY KEY,
    VaN_Rejestr NVARCHAR(30) NOT NULL,
    VaN_Typ INT NOT NULL DEFAULT 1,
    VaN_Dokument NVARCHAR(60) NOT NULL DEFAULT '',
    VaN_DataZap DATETIME NOT NULL,
    VaN_KntKod NVARCHAR(30) NOT NULL DEFAULT ''
)
GO
CREATE TABLE dbo.VatElemZrodlo (
    VaE_VaEId INT IDENTITY(1,1) PRIMARY KEY,
    VaE_VaNId INT NOT NULL,
    VaE_Stawka DECIMAL(5,2) NOT NULL,
    VaE_Netto DECIMAL(18,2) NOT NULL,
    VaE_VAT DECIMAL(18,2) NOT NULL
)
GO
CREATE VIEW dbo.VatNagImpView AS
SELECT * FROM dbo.VatNagZrodlo
WHERE NOT EXISTS (SELECT 1 FROM dbo.ImportLog WHERE Log_Rodzaj = 2 AND Log_IdZrodla = VaN_VaNId)
GO
-- Zlecenia serwisowe źródła; widok pomija już zapisane w dzienniku importów.
CREATE TABLE dbo.SrsZleceniaZrodlo (
    SrZ_Id INT PRIMARY KEY,
    SrZ_Numer NVARCHAR(60) NOT NULL DEFAULT '',
    SrZ_KntKod NVARCHAR(30) NOT NULL,
    SrZ_Opis NVARCHAR(1000) NOT NULL DEFAULT '',
    SrZ_Data DATETIME NOT NULL
)
GO
CREATE VIEW dbo.SrsZleceniaImpView AS
SELECT * FROM dbo.SrsZleceniaZrodlo
WHERE NOT EXISTS (SELECT 1 FROM dbo.ImportLog WHERE Log_Rodzaj = 3 AND Log_Stan = 1 AND Log_IdZrodla = SrZ_Id)
GO
-- Uprawnienia serwisowe źródła: urządzenie (towar) kontrahenta z datą końca gwarancji.
CREATE TABLE dbo.SrsUprawnieniaZrodlo (
    SrU_Id INT PRIMARY KEY,
    SrU_KntKod NVARCHAR(30) NOT NULL,
    SrU_TwrKod NVARCHAR(50) NOT NULL,
    SrU_Nazwa NVARCHAR(255) NOT NULL DEFAULT '',
    SrU_DataGwarancji DATETIME NOT NULL
)
GO
CREATE VIEW dbo.SrsUprawnieniaView AS
SELECT * FROM dbo.SrsUprawnieniaZrodlo
GO
