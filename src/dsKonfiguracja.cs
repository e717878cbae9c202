using System;
using System.IO;

namespace optimaEdi
{
    public partial class dsKonfiguracja
    {
        /// <summary>
        /// Symbol magazynu domyślnego Optimy.
        /// </summary>
        public static string MagDef = "MAGAZYN";

        public static string getPath()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "konfiguracja.xml");
        }

        /// <summary>
        /// Konfiguracja z pliku XML; null gdy pliku nie ma lub nie da się go odczytać.
        /// </summary>
        public static dsKonfiguracja Deserializuj(string sciezka)
        {
            try
            {
                dsKonfiguracja cfg = new dsKonfiguracja();
                cfg.ReadXml(sciezka);
                return cfg;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Jednostka miary Optimy dla jednostki źródłowej; bez mapowania zostaje źródłowa.
        /// </summary>
        public string getJM(string jm)
        {
            foreach (JednostkiRow r in Jednostki)
            {
                if (string.Equals(r.Zrodlowa, jm.Trim(), StringComparison.OrdinalIgnoreCase))
                {
                    return r.Optima;
                }
            }
            return jm;
        }
    }
}
