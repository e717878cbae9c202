namespace optimaEdi
{
    partial class MigracjaForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.cbZrodlo = new System.Windows.Forms.ComboBox();
            this.tbZapytanie = new System.Windows.Forms.TextBox();
            this.bMigruj = new System.Windows.Forms.Button();
            this.lbWynik = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // cbZrodlo
            // 
            this.cbZrodlo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbZrodlo.Location = new System.Drawing.Point(12, 12);
            this.cbZrodlo.Name = "cbZrodlo";
            this.cbZrodlo.Size = new System.Drawing.Size(460, 21);
            this.cbZrodlo.TabIndex = 0;
            // 
            // tbZapytanie
            // 
            this.tbZapytanie.Location = new System.Drawing.Point(12, 39);
            this.tbZapytanie.Multiline = true;
            this.tbZapytanie.Name = "tbZapytanie";
            this.tbZapytanie.Size = new System.Drawing.Size(460, 80);
            this.tbZapytanie.TabIndex = 1;
            this.tbZapytanie.Text = "select Nazwa as Name, Kod as Code, Ean as EAN, Jm as UnitOfMeasure, Cena as InvoiceUnitNetPrice, Stawka as TaxRate from Towary";
            // 
            // bMigruj
            // 
            this.bMigruj.Location = new System.Drawing.Point(372, 125);
            this.bMigruj.Name = "bMigruj";
            this.bMigruj.Size = new System.Drawing.Size(100, 28);
            this.bMigruj.TabIndex = 2;
            this.bMigruj.Text = "Migruj";
            this.bMigruj.Click += new System.EventHandler(this.bMigruj_Click);
            // 
            // lbWynik
            // 
            this.lbWynik.Location = new System.Drawing.Point(12, 159);
            this.lbWynik.Name = "lbWynik";
            this.lbWynik.Size = new System.Drawing.Size(460, 200);
            this.lbWynik.TabIndex = 3;
            // 
            // MigracjaForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(484, 371);
            this.Controls.Add(this.cbZrodlo);
            this.Controls.Add(this.tbZapytanie);
            this.Controls.Add(this.bMigruj);
            this.Controls.Add(this.lbWynik);
            this.Name = "MigracjaForm";
            this.Text = "Migracja danych";
            this.Load += new System.EventHandler(this.MigracjaForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ComboBox cbZrodlo;
        private System.Windows.Forms.TextBox tbZapytanie;
        private System.Windows.Forms.Button bMigruj;
        private System.Windows.Forms.ListBox lbWynik;
    }
}
