/*
 * Migrates items from a chosen schema source into Optima. Load lists the schemas with Isc_Typ 1,
 * and the button logs in, opens that schema's source and lists each message returned by
 * dsMigracja.migruj.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using DokumentLibrary;

namespace optimaEdi
{
    /// <summary>
    /// Migracja towarów ze źródła schematu importu (połączenie schematu i zapytanie o towary) do Optimy.
    /// </summary>
    public partial class MigracjaForm : Form
    {
        private dsSchematyImportu dsSchematy = new dsSchematyImportu();

        public MigracjaForm()
        {
            InitializeComponent();
        }

        private void MigracjaForm_Load(object sender, EventArgs e)
        {
            Program.LogowanieAutomatyczne();
            // Must run before the query below, which reads through dsDokument.conn.
            dsDokumentOpt.PolaczSql(Program.Login);
            new SqlDataAdapter("select * from dbo.ImportSchemat where Isc_Typ = 1 order by Isc_Id", dsDokument.conn).Fill(dsSchematy.ImportSchemat);
            Program.Wylogowanie();
            cbZrodlo.DataSource = dsSchematy.ImportSchemat;
            cbZrodlo.DisplayMember = "Isc_Name";
        }

        private void bMigruj_Click(object sender, EventArgs e)
        {
            lbWynik.Items.Clear();
            try
            {
                Program.po.addStep("Migracja danych. logowanie Optima");
                Program.LogowanieAutomatyczne();
                // SelectedIndex indexes the bound table directly, so the combo must stay bound to
                // dsSchematy.ImportSchemat in the same order.
                dsDokument.PolaczRemoteSql(dsSchematy.ImportSchemat[cbZrodlo.SelectedIndex]);
                foreach (string w in new dsMigracja().migruj(dsDokument.remoteConn, tbZapytanie.Text))
                {
                    lbWynik.Items.Add(w);
                }
            }
            catch (Exception blad)
            {
                // Errors go into the list instead of a dialog; the finally block still logs out.
                lbWynik.Items.Add("Błąd: " + blad.Message);
            }
            finally
            {
                Program.po.addStep("Wylogowanie optima");
                Program.Wylogowanie();
            }
        }
    }
}
