using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using DokumentLibrary;

namespace optimaEdi
{
    /// <summary>
    /// Wybór schematu z dbo.ImportSchemat i jego uruchomienie.
    /// </summary>
    public partial class UruchomSchemat : Form
    {
        private dsSchematyImportu dsSchematy = new dsSchematyImportu();

        public UruchomSchemat()
        {
            InitializeComponent();
        }

        public static void UruchomSchematZFormularza()
        {
            Program.po.addStep("Uruchom schemat. logowanie Optima");
            Program.LogowanieAutomatyczne();
            dsDokumentOpt.PolaczSql(Program.Login);
            UruchomSchemat us = new UruchomSchemat();
            new SqlDataAdapter("select * from dbo.ImportSchemat order by Isc_Id", dsDokument.conn).Fill(us.dsSchematy.ImportSchemat);
            us.dgvSchematy.DataSource = us.dsSchematy.ImportSchemat;
            us.ShowDialog();
        }

        private void bUruchom_Click(object sender, EventArgs e)
        {
            if (dgvSchematy.CurrentRow == null)
            {
                return;
            }
            dsSchematyImportu.ImportSchematRow schemat = (dsSchematyImportu.ImportSchematRow)((System.Data.DataRowView)dgvSchematy.CurrentRow.DataBoundItem).Row;
            Program.po.addMainStep("Uruchamiam schemat " + schemat.Isc_Name);
            new dsDokumentOpt().importSchemat(schemat, cbPokazForm.Checked, cbEkranPosredni.Checked);
            Close();
        }
    }
}
