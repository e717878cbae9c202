/*
 * Starts one local SQL server process for the whole test run and points the program at it through
 * the OPTIMA_SQL variable. NowaFirma builds a new numbered catalog by running two SQL scripts
 * through a second server process, then clears the program's saved company settings and
 * connections. Sql runs parameterised scalar queries against a catalog. Kliknij polls the open
 * WinForms windows to press dialog buttons and to collect message box text into Bledy.
 */
using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using DokumentLibrary;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace optimaEdi.Tests
{
    /// <summary>
    /// The SQL stand-in on a free loopback port with a fresh data folder, one catalog per test.
    /// </summary>
    public static class Stanowisko
    {
        /// <summary>
        /// Four folders up from the test binary's folder; every script and server path is built
        /// from it.
        /// </summary>
        public static readonly string Repo = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
        /// <summary>
        /// A new GUID per run keeps each run's server data apart.
        /// </summary>
        static readonly string Dane = Path.Combine(Path.GetTempPath(), "optimaEdi-" + Guid.NewGuid().ToString("N"));
        static int port;
        static int licznik;

        static Stanowisko()
        {
            Directory.CreateDirectory(Dane);
            // Port 0 lets the OS pick a free port, which is read back and handed to the server.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            Process p = Serwer("--port " + port + " --data \"" + Dane + "\"");
            // Blocks until the server reports it is ready.
            while (!p.StandardOutput.ReadLine().Contains("listening")) { }
            // Kills the server on either unload or process exit, whichever fires.
            AppDomain.CurrentDomain.DomainUnload += (s, e) => p.Kill();
            AppDomain.CurrentDomain.ProcessExit += (s, e) => p.Kill();
            // Uses the host,port form of a SQL Server data source.
            Environment.SetEnvironmentVariable("OPTIMA_SQL", "127.0.0.1," + port);
            Program.po = new PostepOperacji();
        }

        static Process Serwer(string argumenty)
        {
            ProcessStartInfo psi = new ProcessStartInfo("dotnet", "\"" + Path.Combine(Repo, "stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll") + "\" " + argumenty);
            psi.UseShellExecute = false;
            // Redirection lets callers wait for the ready line or read the output to the end.
            psi.RedirectStandardOutput = true;
            return Process.Start(psi);
        }

        public static string Polaczenie(string katalog)
        {
            return "Data Source=127.0.0.1," + port + ";Initial Catalog=" + katalog + ";User Id=sa;Password=x";
        }

        /// <summary>
        /// A new company database (Optima's schema and the program's own objects) that the program logs into.
        /// </summary>
        public static string NowaFirma()
        {
            // The counter is incremented first, so the first catalog is Firma1.
            string firma = "Firma" + (++licznik);
            // Each script runs in its own server process with --run on the same data folder, and
            // the two run in this order.
            Skrypt(firma, "stubs/Optima/cdn.sql");
            Skrypt(firma, "src/sql/optimaEdi.sql");
            Properties.Settings.Default.Reset();
            Properties.Settings.Default.Firma = firma;
            // Clears the static login and both connection fields after the company setting is
            // changed.
            Program.Login = null;
            dsDokument.conn = null;
            dsDokument.remoteConn = null;
            return firma;
        }

        public static void Skrypt(string katalog, string plik)
        {
            Process p = Serwer("--data \"" + Dane + "\" --run " + katalog + " \"" + Path.Combine(Repo, plik) + "\"");
            // Output is drained before WaitForExit, so the child cannot stall on a full pipe.
            p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            Assert.Equal(0, p.ExitCode);
        }

        public static object Sql(string katalog, string sql, params object[] wartosci)
        {
            using (SqlConnection c = new SqlConnection(Polaczenie(katalog)))
            {
                c.Open();
                SqlCommand cmd = new SqlCommand(sql, c);
                for (int i = 0; i < wartosci.Length; i++)
                {
                    // Values bind by position as @p0, @p1 and so on, so Sql(k, "select @p0+@p1",
                    // 2, 3) adds 2 and 3.
                    cmd.Parameters.AddWithValue("@p" + i, wartosci[i]);
                }
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// Clicks the named button of each dialog of type T that opens (after zanim) while the job runs.
        /// A message box fails the test after it is closed.
        /// </summary>
        public static Timer Kliknij<T>(string przycisk, Action<T> zanim = null) where T : Form
        {
            Timer t = new Timer();
            // A WinForms timer ticks on the UI thread, so it only fires while a message loop runs.
            t.Interval = 200;
            t.Tick += (s, e) =>
            {
                // Works on a copy, because closing a form changes OpenForms.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (f.GetType().Name == "MessageBoxForm")
                    {
                        // The text is read through reflection from a non-public field.
                        Bledy += f.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(f) + "\n";
                        f.Close();
                    }
                    T okno = f as T;
                    // The Tag marks a window as handled, so each dialog is clicked only once; with
                    // a null button name, only message boxes are handled.
                    if (przycisk != null && okno != null && okno.Visible && okno.Tag == null)
                    {
                        okno.Tag = "obsluzone";
                        if (zanim != null) zanim(okno);
                        ((Button)okno.Controls.Find(przycisk, true)[0]).PerformClick();
                    }
                }
            };
            t.Start();
            // Returned so the caller can stop it.
            return t;
        }

        /// <summary>
        /// Gathers message box texts, one per line.
        /// </summary>
        public static string Bledy = "";
    }
}
