/*
 * Lets the user trim the header list read from a schema's source before import. The caller sets
 * dsDokument1 and schemat, shows the form, then reads Zapisz and OknaPosrednie.
 */
using System;
using System.Windows.Forms;
using DokumentLibrary;

namespace optimaEdi
{
    /// <summary>
    /// Lista nagłówków ze źródła schematu; usunięte wiersze nie są importowane.
    /// </summary>
    public partial class ImportZdalnyForm : Form
    {
        public dsDokument dsDokument1;
        public dsSchematyImportu.ImportSchematRow schemat;
        public bool Zapisz = false;

        public ImportZdalnyForm()
        {
            InitializeComponent();
        }

        public bool OknaPosrednie
        {
            get { return cbOknaPosrednie.Checked; }
        }

        private void ImportZdalnyForm_Load(object sender, EventArgs e)
        {
            // Connects the shared remoteConn to the schema's source, then fills Naglowki with the
            // schema's header query and condition.
            Text = "Import: " + schemat.Isc_Name;
            dsDokument.PolaczRemoteSql(schemat);
            dsDokument1.getNagFromDataBaseFiltr(dsDokument.remoteConn, schemat.Isc_ImpNagCond, schemat.Isc_ImpNagQuery);
            dgvNaglowki.DataSource = dsDokument1.Naglowki;
        }

        private void bImportuj_Click(object sender, EventArgs e)
        {
            // Usunięte przez użytkownika nagłówki znikają z tabeli, pozostałe zostają niezmienione.
            dsDokument1.Naglowki.AcceptChanges();
            // Read by the caller after Close; only this button sets it to true.
            Zapisz = true;
            Close();
        }

        private void bAnuluj_Click(object sender, EventArgs e)
        {
            Zapisz = false;
            Close();
        }
    }
}
