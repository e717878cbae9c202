using System;
using System.Windows.Forms;

namespace optimaEdi
{
    public partial class SymbolMapForm : Form
    {
        public SymbolMapForm()
        {
            throw new NotImplementedException("Mapowanie rejestrów: issue 4");
        }
    }
}
