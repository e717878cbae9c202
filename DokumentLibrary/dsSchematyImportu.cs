using System;
using System.Data;
using System.Data.SqlClient;

namespace DokumentLibrary
{
    public partial class dsSchematyImportu
    {
        /// <summary>
        /// Wartości kolumny Isc_Default: który schemat jest domyślny dla danej operacji.
        /// </summary>
        public enum SchematDomyslny
        {
            Domyslny = 1,
            Plany = 2,
            ZamowieniaKorekty = 3,
            EDI = 4,
            Kolektor = 5
        }

        /// <summary>
        /// Schematy z dbo.ImportSchemat o podanym Isc_Default; null gdy nie udało się ich odczytać lub nie ma żadnego.
        /// </summary>
        public static ImportSchematRow[] getSchematy(SchematDomyslny domyslny, SqlConnection conn)
        {
            dsSchematyImportu ds = new dsSchematyImportu();
            try
            {
                SqlDataAdapter da = new SqlDataAdapter("select * from dbo.ImportSchemat where Isc_Default = @Def order by Isc_Id", conn);
                da.SelectCommand.Parameters.AddWithValue("@Def", (int)domyslny);
                da.Fill(ds.ImportSchemat);
            }
            catch (Exception)
            {
                return null;
            }
            return ds.ImportSchemat.Count > 0 ? (ImportSchematRow[])ds.ImportSchemat.Select() : null;
        }
    }
}
