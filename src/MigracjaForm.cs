using System;
using System.Windows.Forms;

namespace optimaEdi
{
    public partial class MigracjaForm : Form
    {
        public MigracjaForm()
        {
            throw new NotImplementedException("Migracja danych: issue 5");
        }
    }
}
