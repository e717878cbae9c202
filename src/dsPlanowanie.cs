/*
 * Collects planned quantities per product and day. dodaj widens the pierwszyDzien–ostatniDzien
 * range, which starts at today, and adds the quantity into the nested Towary table under the
 * date's short string. It also appends a row to Plan. updatePlany runs any SQL statement given,
 * unless it is null or blank.
 */
using System;
using System.Collections;
using System.Data.SqlClient;

namespace optimaEdi
{
    public partial class dsPlanowanie
    {
        public DateTime pierwszyDzien = DateTime.Today;
        public DateTime ostatniDzien = DateTime.Today;
        /// <summary>
        /// Nazwa towaru → (data ToShortDateString → ilość decimal).
        /// </summary>
        public Hashtable Towary = new Hashtable();

        public static void updatePlany(SqlConnection conn, string query)
        {
            if (query != null && query.Trim() != "")
            {
                new SqlCommand(query, conn).ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Dodaje ilość towaru na dzień do planu i tabeli Plan.
        /// </summary>
        public void dodaj(string towar, DateTime dzien, decimal ilosc)
        {
            if (dzien < pierwszyDzien) pierwszyDzien = dzien.Date;
            if (dzien > ostatniDzien) ostatniDzien = dzien.Date;
            Hashtable dni = (Hashtable)Towary[towar];
            if (dni == null)
            {
                dni = new Hashtable();
                Towary.Add(towar, dni);
            }
            string data = dzien.ToShortDateString();
            // A repeated product and day adds up: 2 then 3 gives 5 in Towary, while Plan gets two
            // separate rows. The key comes from ToShortDateString, so it follows the current
            // culture's date format.
            dni[data] = (dni.ContainsKey(data) ? (decimal)dni[data] : 0) + ilosc;
            Plan.AddPlanRow(towar, data, ilosc);
        }
    }
}
