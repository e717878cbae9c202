namespace optimaEdi
{
    partial class ImportZdalnyForm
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
            this.dgvNaglowki = new System.Windows.Forms.DataGridView();
            this.cbOknaPosrednie = new System.Windows.Forms.CheckBox();
            this.bImportuj = new System.Windows.Forms.Button();
            this.bAnuluj = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgvNaglowki)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvNaglowki
            // 
            this.dgvNaglowki.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvNaglowki.AllowUserToAddRows = false;
            this.dgvNaglowki.AllowUserToDeleteRows = true;
            this.dgvNaglowki.ReadOnly = true;
            this.dgvNaglowki.Location = new System.Drawing.Point(12, 12);
            this.dgvNaglowki.Name = "dgvNaglowki";
            this.dgvNaglowki.Size = new System.Drawing.Size(760, 366);
            this.dgvNaglowki.TabIndex = 0;
            // 
            // cbOknaPosrednie
            // 
            this.cbOknaPosrednie.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cbOknaPosrednie.AutoSize = true;
            this.cbOknaPosrednie.Checked = true;
            this.cbOknaPosrednie.Location = new System.Drawing.Point(12, 394);
            this.cbOknaPosrednie.Name = "cbOknaPosrednie";
            this.cbOknaPosrednie.TabIndex = 1;
            this.cbOknaPosrednie.Text = "Pokaż każdy dokument przed zapisem";
            // 
            // bImportuj
            // 
            this.bImportuj.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bImportuj.Location = new System.Drawing.Point(616, 388);
            this.bImportuj.Name = "bImportuj";
            this.bImportuj.Size = new System.Drawing.Size(75, 28);
            this.bImportuj.TabIndex = 2;
            this.bImportuj.Text = "Importuj";
            this.bImportuj.Click += new System.EventHandler(this.bImportuj_Click);
            // 
            // bAnuluj
            // 
            this.bAnuluj.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bAnuluj.Location = new System.Drawing.Point(697, 388);
            this.bAnuluj.Name = "bAnuluj";
            this.bAnuluj.Size = new System.Drawing.Size(75, 28);
            this.bAnuluj.TabIndex = 3;
            this.bAnuluj.Text = "Anuluj";
            this.bAnuluj.Click += new System.EventHandler(this.bAnuluj_Click);
            // 
            // ImportZdalnyForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 426);
            this.Controls.Add(this.dgvNaglowki);
            this.Controls.Add(this.cbOknaPosrednie);
            this.Controls.Add(this.bImportuj);
            this.Controls.Add(this.bAnuluj);
            this.Name = "ImportZdalnyForm";
            this.Text = "Import z odległej bazy";
            this.Load += new System.EventHandler(this.ImportZdalnyForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvNaglowki)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.DataGridView dgvNaglowki;
        private System.Windows.Forms.CheckBox cbOknaPosrednie;
        private System.Windows.Forms.Button bImportuj;
        private System.Windows.Forms.Button bAnuluj;
    }
}
