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
