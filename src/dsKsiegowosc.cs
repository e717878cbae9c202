using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace optimaEdi
{
    public partial class dsKsiegowosc
    {
        public static int kkk = 0;
        public static List<string> bledyNumery = new List<string>();

        public enum RodzajImportu
        {
            Dekrety = 1,
            RejestryVat = 2,
            ZleceniaSerwisowe = 3,
            UprawnieniaSerwisowe = 4
        }

        public enum StanImportu
        {
            zaimportowany = 1,
            blad = 2
        }

        public void getDek(SqlConnection conn, bool bledne, bool agreguj)
        {
            throw new NotImplementedException("Dekrety: issue 4");
        }

        public void dodajImportDoLoga(RodzajImportu rodzaj, int idZrodla, int idOptima, int sesId, StanImportu stan)
        {
            throw new NotImplementedException("Dekrety: issue 4");
        }

        public void importujDekrety()
        {
            throw new NotImplementedException("Dekrety: issue 4");
        }

        public void importujDekrety(int ile)
        {
            throw new NotImplementedException("Dekrety: issue 4");
        }

        public void importujRejestryVat()
        {
            throw new NotImplementedException("Rejestry VAT: issue 4");
        }

        public void usunDekretOptima(int sesId)
        {
            throw new NotImplementedException("Usuwanie dekretów: issue 4");
        }
    }
}
