using System;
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
    }
}
