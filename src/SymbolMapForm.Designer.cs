namespace optimaEdi
{
    partial class SymbolMapForm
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
            this.dsKsiegowosc1 = new optimaEdi.dsKsiegowosc();
            this.dgvMapowanie = new System.Windows.Forms.DataGridView();
            this.bZapisz = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMapowanie)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvMapowanie
            // 
            this.dgvMapowanie.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvMapowanie.DataMember = "SymbolMap";
            this.dgvMapowanie.DataSource = this.dsKsiegowosc1;
            this.dgvMapowanie.Location = new System.Drawing.Point(12, 12);
            this.dgvMapowanie.Name = "dgvMapowanie";
            this.dgvMapowanie.Size = new System.Drawing.Size(460, 300);
            this.dgvMapowanie.TabIndex = 0;
            // 
            // bZapisz
            // 
            this.bZapisz.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bZapisz.Location = new System.Drawing.Point(397, 322);
            this.bZapisz.Name = "bZapisz";
            this.bZapisz.Size = new System.Drawing.Size(75, 28);
            this.bZapisz.TabIndex = 1;
            this.bZapisz.Text = "Zapisz";
            this.bZapisz.Click += new System.EventHandler(this.bZapisz_Click);
            // 
            // SymbolMapForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(484, 361);
            this.Controls.Add(this.dgvMapowanie);
            this.Controls.Add(this.bZapisz);
            this.Name = "SymbolMapForm";
            this.Text = "Mapowanie rejestrów";
            ((System.ComponentModel.ISupportInitialize)(this.dgvMapowanie)).EndInit();
            this.ResumeLayout(false);
        }

        private optimaEdi.dsKsiegowosc dsKsiegowosc1;
        private System.Windows.Forms.DataGridView dgvMapowanie;
        private System.Windows.Forms.Button bZapisz;
    }
}
