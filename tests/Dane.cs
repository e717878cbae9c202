/*
 * Test data for imports. Zrodlo creates a new source database on each call, with a Dok header
 * table and a Poz line table. Schemat adds a row to dbo.ImportSchemat in a company database and
 * points that row at such a source. The three query constants are the default header, element and
 * after-import queries stored in that row.
 */
using System;

namespace optimaEdi.Tests
{
    /// <summary>
    /// Source databases and import schemes that the tests import from.
    /// </summary>
    public static class Dane
    {
        public const string Nag = "select Id as TrN_TrNID, Mag as MAG_Symbol, Numer as InvoiceNumber, Data as InvoiceDate, Nip as SellerTaxID, Nazwa as SellerName, Kod as SellerCode from Dok where OptimaId = 0 COND";
        public const string Elem = "select Nazwa as Name, Kod as Code, Ean as EAN, Jm as UnitOfMeasure, Ilosc as InvoiceQuantity, Cena as InvoiceUnitNetPrice, Wartosc as NetAmount, Stawka as TaxRate from Poz where DokId in COND";
        public const string Po = "update Dok set OptimaId = @Id, OptimaNumer = @Numer where Id = @TrNId";
        /// <summary>
        /// A static counter, so each Zrodlo call in the process gets a new database name: Zrodlo1,
        /// then Zrodlo2, and so on.
        /// </summary>
        static int licznik;

        /// <summary>
        /// Two supplier invoices in warehouse MAGAZYN: FV/1 with two lines, FV/2 with one.
        /// </summary>
        public static string Zrodlo()
        {
            string z = "Zrodlo" + (++licznik);
            Stanowisko.Sql(z, "CREATE TABLE Dok (Id INT PRIMARY KEY, Numer NVARCHAR(30), Data DATETIME, Mag NVARCHAR(20), Nip NVARCHAR(20), Nazwa NVARCHAR(60), Kod NVARCHAR(20), OptimaId INT DEFAULT 0, OptimaNumer NVARCHAR(60))");
            Stanowisko.Sql(z, "CREATE TABLE Poz (DokId INT, Nazwa NVARCHAR(60), Kod NVARCHAR(20), Ean NVARCHAR(20), Jm NVARCHAR(10), Ilosc DECIMAL(18,4), Cena DECIMAL(18,4), Wartosc DECIMAL(18,2), Stawka DECIMAL(5,2))");
            Stanowisko.Sql(z, "INSERT INTO Dok (Id, Numer, Data, Mag, Nip, Nazwa, Kod) VALUES (1, 'FV/1', '2026-12-01', 'MAGAZYN', '526-000-12-46', 'Dostawca A', 'DOSTA'), (2, 'FV/2', '2026-12-02', 'MAGAZYN', '526-000-12-46', 'Dostawca A', 'DOSTA')");
            // Each line's Wartosc is quantity times price, for example 10 × 2.5 = 25 and 4 × 5 =
            // 20. Chleb has an empty EAN.
            Stanowisko.Sql(z, "INSERT INTO Poz VALUES (1, 'Mleko', 'MLK', '5901234123457', 'szt', 10, 2.5, 25, 23), (1, 'Chleb', 'CHL', '', 'szt', 4, 5, 20, 8), (2, 'Mleko', 'MLK', '5901234123457', 'szt', 2, 2.5, 5, 23)");
            return z;
        }

        public static int Schemat(string firma, int typ, int domyslny, string zrodlo, int agreguj = 0, string katalog = "", int rodzaj = 301000, int typDok = 301, string pre = "", string nag = Nag, string elem = Elem)
        {
            return Convert.ToInt32(Stanowisko.Sql(firma, "INSERT INTO dbo.ImportSchemat (Isc_Name, Isc_Typ, Isc_Default, Isc_Agregate, Isc_ConnectionString, Isc_Katalog, Isc_PreQuery, Isc_ImpNagQuery, Isc_ImpElemQuery, Isc_AfterQuery, Isc_ImpRodzaj, Isc_ImpTyp) " +
                "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11); SELECT SCOPE_IDENTITY()",
                zrodlo, typ, domyslny, agreguj, zrodlo == "" ? "" : Stanowisko.Polaczenie(zrodlo), katalog, pre, nag, elem, Po, rodzaj, typDok));
        }
    }
}
