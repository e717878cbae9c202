using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using CDNBase;
using CDNTwrb1;

namespace optimaEdi
{
    class dsMigracja : dsDokumentOpt
    {
        /// <summary>
        /// Grupa towarowa Optimy o podanym kodzie; null gdy jej nie ma.
        /// </summary>
        public static ITwrGrupa getGrupaTwr(AdoSession Sesja, string kod)
        {
            try
            {
                TwrGrupy grupy = (TwrGrupy)Sesja.CreateObject("CDN.TwrGrupy", null);
                return (ITwrGrupa)grupy["TwG_Kod = '" + kod.Replace("'", "''") + "'"];
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Towary z zapytania źródła (kolumny jak Elements: Name, Code, EAN, UnitOfMeasure, InvoiceUnitNetPrice, TaxRate)
        /// zakładane w Optimie przez getTowar; istniejące są pomijane.
        /// </summary>
        public List<string> migruj(SqlConnection zrodlo, string zapytanie)
        {
            List<string> wynik = new List<string>();
            Elements.Clear();
            new SqlDataAdapter(zapytanie, zrodlo).Fill(Elements);
            AdoSession Sesja = Program.Login.CreateSession();
            Towary towary = (Towary)Sesja.CreateObject("CDN.Towary", null);
            foreach (ElementsRow e in Elements)
            {
                int przed = towary.Count;
                getTowar(e, Sesja, null);
                wynik.Add((towary.Count > przed ? "Dodano: " : "Istnieje: ") + e.OptimaKod + " " + e.Name);
            }
            return wynik;
        }
    }
}
