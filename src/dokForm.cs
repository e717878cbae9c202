using System;
using System.Windows.Forms;
using DokumentLibrary;

namespace optimaEdi
{
    /// <summary>
    /// Podgląd dokumentu przed zapisem do Optimy: nagłówek i pozycje, Zapisz albo Anuluj.
    /// </summary>
    public partial class dokForm : Form
    {
        public dsDokument dsDokument1;
        public bool zapisz = false;

        public dokForm()
        {
            InitializeComponent();
        }

        private void dokForm_Load(object sender, EventArgs e)
        {
            lNaglowek.Text = "Numer: " + dsDokument1.InvoiceNumber + "   Data: " + dsDokument1.InvoiceDate.ToShortDateString()
                + "   Magazyn: " + dsDokument1.InvoiceMag + Environment.NewLine
                + "Sprzedawca: " + dsDokument1.SellerName + "   NIP: " + dsDokument1.SellerTaxID + "   ILN: " + dsDokument1.SellerILN;
            dgvPozycje.DataSource = dsDokument1.Elements;
        }

        private void bZapisz_Click(object sender, EventArgs e)
        {
            zapisz = true;
            Close();
        }

        private void bAnuluj_Click(object sender, EventArgs e)
        {
            zapisz = false;
            Close();
        }
    }
}
