/*
 * Hosts an operations panel: most buttons run one import, export or setup step inside a session
 * opened by Program.LogowanieAutomatyczne and closed by Program.Wylogowanie, with progress and
 * errors reported through Program.po.addStep. The session is static state on Program, so each
 * handler opens and closes it around its own call and no session is kept between clicks. The Load
 * handler hides a group of buttons when the CzyKomunalka setting is on. ImportDekPorcjami repeats
 * the login, import and logout cycle until a database view reports no rows left, reading that
 * count over dsDokument.conn. The settings and migration buttons open other forms without touching
 * the session.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DokumentLibrary;
using System.Data.SqlClient;

namespace  optimaEdi
{
    public partial class FormOperacje : Form
    {
        public FormOperacje()
        {
            // InitializeComponent attaches the Click handlers below by name, so renaming a handler
            // means updating the designer wiring as well.
            InitializeComponent();
        }
        /// <summary>
        /// Every import and export handler follows the same pattern: log in, run one operation, log
        /// out in finally. Logout therefore happens even when the operation throws; the exception is
        /// logged to the progress window.
        /// </summary>
        private void bPlanowanie_Click(object sender, EventArgs e)
        {
            try
            {
                Program.po.addStep("Procesuje pliki!. logowanie Optima");
                Program.LogowanieAutomatyczne();
                dsPobieraniePlikow.Planuj();

            }
            catch (Exception blad)
            {
                Program.po.addStep("wystąpił błąd" + blad);
            }
            finally
            {
                Program.po.addStep("Wylogowanie optima");
                Program.Wylogowanie();
            }
        }

        private void bImportKolektor_Click(object sender, EventArgs e)
        {
            try
            {
                Program.po.addStep("Procesuje pliki!. logowanie Optima");
                Program.LogowanieAutomatyczne();
                dsPobieraniePlikow.DokumentZKolektora();
            }
            catch (Exception blad)
            {
                Program.po.addStep("wystąpił błąd" + blad);
            }
            finally
            {
                Program.po.addStep("Wylogowanie optima");
                Program.Wylogowanie();
            }
        }

        private void bEksportKolektor_Click(object sender, EventArgs e)
        {
            try
            {
                Program.po.addStep("Procesuje pliki!. logowanie Optima");
                Program.LogowanieAutomatyczne();
                // All four arguments are passed as zero; this button offers no way to choose other
                // values.
                dsPobieraniePlikow.EksportTowarow(0,0,0,0);
            }
            catch (Exception blad)
            {
                Program.po.addStep("wystąpił błąd" + blad);
            }
            finally
            {
                Program.po.addStep("Wylogowanie optima");
                Program.Wylogowanie();
            }
        }

        private void bEksportPCM_Click(object sender, EventArgs e)
        {
            try
            {
                Program.po.addStep("Procesuje pliki!. logowanie Optima");
                Program.LogowanieAutomatyczne();
                // The NumericUpDown value is a decimal and the int cast drops any fraction, so a
                // value of 12 becomes the id 12. The price import id and dump folder come from
                // application settings, and the last argument is an empty string.
                dsPobieraniePlikow.EksportDokPCM((int)nudTrnId.Value, Properties.Settings.Default.ImpIdCeny, true, Properties.Settings.Default.ZrzutKatalog,"");
            }
            catch (Exception blad)
            {
                Program.po.addStep("wystąpił błąd" + blad);
            }
            finally
            {
                Program.po.addStep("Wylogowanie optima");
                Program.Wylogowanie();
            }
        }

        private void bRemoteImport_Click(object sender, EventArgs e)
        {
            try
            {
                Program.po.addStep("Procesuje pliki!. logowanie Optima");
                Program.LogowanieAutomatyczne();
                // The default import schema is fetched only after login, so that lookup runs while
                // the session is open; the row is then passed to importujZodleglejBazy with both
                // flags set to true.
                dsSchematyImportu.ImportSchematRow sc = dsDokumentOpt.getSchematDomyslny();
                dsDokumentOpt.importujZodleglejBazy(sc, true, true);
            }
            catch (Exception blad)
            {
                Program.po.addStep("wystąpił błąd" + blad);
            }
            finally
            {
                Program.po.addStep("Wylogowanie optima");
                Program.Wylogowanie();
            }
        }

        private void bZleceniaSerwisowe_Click(object sender, EventArgs e)
        {
            try
            {
                Program.po.addStep("Procesuje pliki!. logowanie Optima");
                Program.LogowanieAutomatyczne();
                // Zero and an empty string are passed, so this button offers no way to pick a
                // single order.
                dsPobieraniePlikow.ZlecenieSerwisowe(0, "");
            }
            catch (Exception blad)
            {
                Program.po.addStep("wystąpił błąd" + blad);
            }
            finally
            {
                Program.po.addStep("Wylogowanie optima");
                Program.Wylogowanie();
            }
        }

        private void bUprawnieniaSerwisowe_Click(object sender, EventArgs e)
        {
            try
            {
                Program.po.addStep("Procesuje pliki!. logowanie Optima");
                Program.LogowanieAutomatyczne();
                dsPobieraniePlikow.UprawnieniaSerwisowe();
            }
            catch (Exception blad)
            {
                Program.po.addStep("wystąpił błąd" + blad);
            }
            finally
            {
                Program.po.addStep("Wylogowanie optima");
                Program.Wylogowanie();
            }
        }

        private void bUstawienia_Click(object sender, EventArgs e)
        {
            // The settings dialog is modal and runs with no login or logout around it.
            UstawieniaForm s = new UstawieniaForm();
            s.ShowDialog();
        }

        private void bKsiegowosc_Click(object sender, EventArgs e)
        {
            try
            {
                Program.po.addStep("Procesuje pliki!. logowanie Optima");
                // From here on Program.po no longer stays above other windows, and this handler
                // does not set it back to true.
                Program.po.TopMost = false;
                Program.LogowanieAutomatyczne();
                dsKsiegowosc ks = new dsKsiegowosc();
                ks.importujDekrety();
            }
            catch (Exception blad)
            {
                Program.po.addStep("wystąpił błąd" + blad);
            }
            finally
            {
                Program.po.addStep("Wylogowanie optima");
                Program.Wylogowanie();
            }
        }

        private void bImportVat_Click(object sender, EventArgs e)
        {
            try
            {
                Program.po.addStep("Procesuje pliki!. logowanie Optima");
                Program.LogowanieAutomatyczne();
                dsKsiegowosc ks = new dsKsiegowosc();
                ks.importujRejestryVat();
            }
            catch (Exception blad)
            {
                Program.po.addStep("wystąpił błąd" + blad);
            }
            finally
            {
                Program.po.addStep("Wylogowanie optima");
                Program.Wylogowanie();
            }
        }

        private void bMapowanie_Click(object sender, EventArgs e)
        {
            try
            {
                Program.po.addStep("Procesuje pliki!. logowanie Optima");
                Program.LogowanieAutomatyczne();
                // ShowDialog blocks until the mapping form closes, so the session stays open for
                // as long as the user works in that form and logout happens only afterwards.
                SymbolMapForm sym = new SymbolMapForm();
                sym.ShowDialog();
            }
            catch (Exception blad)
            {
                Program.po.addStep("wystąpił błąd" + blad);
            }
            finally
            {
                Program.po.addStep("Wylogowanie optima");
                Program.Wylogowanie();
            }
        }

        private void bImpDek2_Click(object sender, EventArgs e)
        {
            // The work lives in a public static method, so this loop runs without a form instance.
            ImportDekPorcjami();
        }
        /// <summary>
        /// Imports postings in batches of 10, with a fresh login and logout per batch, until
        /// dbo.DekNagImpView is empty. The loop also ends when the count cannot be read: the
        /// connection is null or closed, or the count query throws.
        /// </summary>
        public static void ImportDekPorcjami()
        {
            // The shared batch counter is reset before each run and goes up only after
            // importujDekrety returns without throwing. For example, three clean batches followed
            // by one that throws leave it at 3.
            dsKsiegowosc.liczbaPaczek = 0;
            while(true ) {
            try
            {
                // Called at the top of every pass, before the login for that batch.
                PostepOperacji.Refresh();
                Program.po.addStep("Procesuje pliki!. logowanie Optima");
                Program.po.TopMost = false;
                Program.LogowanieAutomatyczne();
                dsKsiegowosc ks = new dsKsiegowosc();
                ks.importujDekrety(10);
                // An exception in a batch does not end the loop; it is logged, logout still runs,
                // and the count check below decides whether another pass follows.
                dsKsiegowosc.liczbaPaczek++;
            }
            catch (Exception e)
            {
                Program.po.addStep("wystąpił błąd" + e);
            }
            finally
            {
                Program.po.addStep("Wylogowanie optima");
                Program.Wylogowanie();
            }
            if(dsDokument.conn !=null  && dsDokument.conn.State ==ConnectionState.Open)
            {
            // The using statement disposes the command at the end of every pass; the connection
            // itself is not disposed here and is reused on the next pass.
            using (SqlCommand cm = new SqlCommand("select  count(*) from dbo.DekNagImpView ",dsDokument.conn))
            try
            {
            // ExecuteScalar returns an object, so the count goes through ToString and int.Parse. A
            // null or non-numeric result throws and ends the loop below.
            if(int.Parse(cm.ExecuteScalar().ToString())==0)break;
            }
            catch (Exception)
            {break;}
            
            }
            else break;
            // A full collection plus a wait for pending finalizers runs after each pass that did
            // not break out, so objects left by the finished batch, such as its dsKsiegowosc
            // instance, can be reclaimed before the next login.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Opens a SQL connection with Program.Login after the ERP login and passes 47 to
        /// usunDekretOptima.
        /// </summary>
        private void bUsunImporty_Click(object sender, EventArgs e)
        {
            try
            {
                Program.po.addStep("Procesuje pliki!. logowanie Optima");
                // As in the bookkeeping import, Program.po stops staying on top before the login
                // starts.
                Program.po.TopMost = false;
                Program.LogowanieAutomatyczne();
                dsDokumentOpt.PolaczSql(Program.Login);
                dsKsiegowosc ks = new dsKsiegowosc();
                ks.usunDekretOptima(47);
            }
            catch (Exception blad)
            {
                Program.po.addStep("wystąpił błąd" + blad);
            }
            finally
            {
                Program.po.addStep("Wylogowanie optima");
                Program.Wylogowanie();
            }
        }

        private void FormOperacje_Load(object sender, EventArgs e)
        {
            // When the setting is on, nine controls are hidden. Hidden controls take no room in a
            // FlowLayoutPanel, so the remaining buttons move up to fill the gaps.
            if (Properties.Settings.Default.CzyKomunalka)
            {
                bPlanowanie.Visible = false;
                bImportKolektor.Visible = false;
                bEksportKolektor.Visible = false;
                bEksportPCM.Visible = false;
                // The transaction id box is hidden together with the PCM export, while
                // bZamowieniaNaKorekte, which also reads nudTrnId, stays visible.
                nudTrnId.Visible = false;
                bRemoteImport.Visible = false;
                bZleceniaSerwisowe.Visible = false;
                bUprawnieniaSerwisowe.Visible = false;
                bUsunImporty.Visible = false;
            }
        }

        private void bMigracja_Click(object sender, EventArgs e)
        {
            MigracjaForm mf = new MigracjaForm();
            // Show returns at once, so the migration form runs alongside this one rather than as a
            // dialog.
            mf.Show();
        }

        private void bImportEDI_Click(object sender, EventArgs e)
        {
            try
            {
                Program.po.addStep("Procesuje pliki!. logowanie Optima");
                Program.LogowanieAutomatyczne();
                dsPobieraniePlikow.ImportEdi();
            }
            catch (Exception blad)
            {
                Program.po.addStep("wystąpił błąd" + blad);
            }
            finally
            {
                Program.po.addStep("Wylogowanie optima");
                Program.Wylogowanie();
            }
        }

        private void bImportPlanow_Click(object sender, EventArgs e)
        {
            try
            {
                Program.po.addStep("Procesuje pliki!. logowanie Optima");
                Program.LogowanieAutomatyczne();
                // This handler is wired to the button labelled as the fast import from the remote
                // database.
                dsPobieraniePlikow.SzybkiImportPlanow();
            }
            catch (Exception blad)
            {
                Program.po.addStep("wystąpił błąd" + blad);
            }
            finally
            {
                Program.po.addStep("Wylogowanie optima");
                Program.Wylogowanie();
            }
        }

        private void bEksportWaga_Click(object sender, EventArgs e)
        {
            try
            {
                Program.po.addStep("Procesuje pliki!. logowanie Optima");
                Program.LogowanieAutomatyczne();
                dsPobieraniePlikow.EksportNaWage();
            }
            catch (Exception blad)
            {
                Program.po.addStep("wystąpił błąd" + blad);
            }
            finally
            {
                Program.po.addStep("Wylogowanie optima");
                Program.Wylogowanie();
            }
        }

        /// <summary>
        /// Takes its transaction id from nudTrnId.
        /// </summary>
        private void bZamowieniaNaKorekte_Click(object sender, EventArgs e)
        {
            try
            {
                Program.po.addStep("Procesuje pliki!. logowanie Optima");
                Program.LogowanieAutomatyczne();
                // The same numeric box feeds both this call and the PCM export; the second
                // argument is passed as false.
                dsPobieraniePlikow.realizujZamowienieNaKorekte((int)this.nudTrnId.Value , false );
            }
            catch (Exception blad)
            {
                Program.po.addStep("wystąpił błąd" + blad);
            }
            finally
            {
                Program.po.addStep("Wylogowanie optima");
                Program.Wylogowanie();
            }

        }

        private void bImportZamKorekta_Click(object sender, EventArgs e)
        {
            try
            {
                Program.po.addStep("Procesuje pliki!. logowanie Optima");
                Program.LogowanieAutomatyczne();
                // Unlike bZamowieniaNaKorekte, this call takes no id from the form.
                dsPobieraniePlikow.pobierzIrealizujZamowienieKorekta();
            }
            catch (Exception blad)
            {
                Program.po.addStep("wystąpił błąd" + blad);
            }
            finally
            {
                Program.po.addStep("Wylogowanie optima");
                Program.Wylogowanie();
            }
        }

        private void button3_Click(object sender, EventArgs e)
        {


        }

        private void bUruchomSchemat_Click(object sender, EventArgs e)
        {
            try
            {
                // No login happens in this handler; the schema runner is called directly, and the
                // finally block below still calls Program.Wylogowanie once it returns or throws.
                UruchomSchemat.UruchomSchematZFormularza();                
            }
            catch (Exception blad)
            {
                Program.po.addStep("wystąpił błąd" + blad);
            }
            finally
            {
                Program.po.addStep("Wylogowanie optima");
                Program.Wylogowanie();
            }
        }
    }
}
