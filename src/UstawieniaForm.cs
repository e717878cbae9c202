using System;
using System.Windows.Forms;

namespace optimaEdi
{
    /// <summary>
    /// Edycja ustawień programu; Zapisz zapisuje je dla użytkownika, Anuluj wczytuje zapisane.
    /// </summary>
    public partial class UstawieniaForm : Form
    {
        public UstawieniaForm()
        {
            InitializeComponent();
            pgUstawienia.SelectedObject = Properties.Settings.Default;
        }

        private void bZapisz_Click(object sender, EventArgs e)
        {
            // mono zapisuje nieprzypisane ustawienie jako puste, więc każde dostaje swoją wartość
            foreach (System.Configuration.SettingsProperty p in Properties.Settings.Default.Properties)
            {
                Properties.Settings.Default[p.Name] = Properties.Settings.Default[p.Name];
            }
            Properties.Settings.Default.Save();
            Close();
        }

        private void bAnuluj_Click(object sender, EventArgs e)
        {
            Properties.Settings.Default.Reload();
            Close();
        }
    }
}
