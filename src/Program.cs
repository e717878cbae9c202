/*
 * Starts the app with the progress window shown beside the main form, and keeps one shared Optima
 * login that is reused until Wylogowanie clears it.
 */
using System;
using System.Windows.Forms;


namespace optimaEdi
{
    static class Program
    {
        public static PostepOperacji po;
        public static CDNBase.ILogin Login;

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Created before Run so that other code can log steps through Program.po from the
            // start.
            po = new PostepOperacji();
            po.Show();
            Application.Run(new FormOperacje());
        }

        /// <summary>
        /// Logowanie do Optimy operatorem, hasłem i firmą z ustawień.
        /// </summary>
        public static void LogowanieAutomatyczne()
        {
            // Logs in only once; later calls reuse Login until Wylogowanie sets it to null.
            if (Login == null)
            {
                po.addStep("Logowanie do firmy " + Properties.Settings.Default.Firma);
                Login = new CDNBase.Application().Login(Properties.Settings.Default.Operator, Properties.Settings.Default.Haslo, Properties.Settings.Default.Firma);
            }
        }

        /// <summary>
        /// Wylogowanie z Optimy; połączenie SQL (dsDokument.conn) zostaje otwarte.
        /// </summary>
        public static void Wylogowanie()
        {
            Login = null;
        }
    }
}
