/*
 * Progress window: each step is appended with a time stamp and the list scrolls to it; main steps
 * also go to the top label.
 */
using System;
using System.Windows.Forms;

namespace optimaEdi
{
    /// <summary>
    /// Okno postępu operacji: lista kroków, kroki główne pogrubione.
    /// </summary>
    public partial class PostepOperacji : Form
    {
        private string ostatniKrok = "";

        public PostepOperacji()
        {
            InitializeComponent();
        }

        public void addStep(string krok)
        {
            ostatniKrok = krok;
            lbKroki.Items.Add(DateTime.Now.ToLongTimeString() + " " + krok);
            lbKroki.TopIndex = lbKroki.Items.Count - 1;
        }

        public void addMainStep(string krok)
        {
            lGlowny.Text = krok;
            addStep(krok);
        }

        /// <summary>
        /// Hides Control.Refresh; it repaints the shared window if one exists and pumps messages,
        /// so the window updates during long work on the UI thread.
        /// </summary>
        public static new void Refresh()
        {
            if (Program.po != null)
            {
                ((Control)Program.po).Refresh();
            }
            Application.DoEvents();
        }

        public override string ToString()
        {
            return ostatniKrok;
        }
    }
}
