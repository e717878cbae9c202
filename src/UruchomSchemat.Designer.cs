namespace optimaEdi
{
    partial class UruchomSchemat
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
            this.dgvSchematy = new System.Windows.Forms.DataGridView();
            this.cbPokazForm = new System.Windows.Forms.CheckBox();
            this.cbEkranPosredni = new System.Windows.Forms.CheckBox();
            this.bUruchom = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSchematy)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvSchematy
            // 
            this.dgvSchematy.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvSchematy.AllowUserToAddRows = false;
            this.dgvSchematy.ReadOnly = true;
            this.dgvSchematy.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvSchematy.Location = new System.Drawing.Point(12, 12);
            this.dgvSchematy.Name = "dgvSchematy";
            this.dgvSchematy.Size = new System.Drawing.Size(660, 300);
            this.dgvSchematy.TabIndex = 0;
            // 
            // cbPokazForm
            // 
            this.cbPokazForm.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cbPokazForm.AutoSize = true;
            this.cbPokazForm.Location = new System.Drawing.Point(12, 324);
            this.cbPokazForm.Name = "cbPokazForm";
            this.cbPokazForm.TabIndex = 1;
            this.cbPokazForm.Text = "Lista dokumentów";
            // 
            // cbEkranPosredni
            // 
            this.cbEkranPosredni.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cbEkranPosredni.AutoSize = true;
            this.cbEkranPosredni.Location = new System.Drawing.Point(180, 324);
            this.cbEkranPosredni.Name = "cbEkranPosredni";
            this.cbEkranPosredni.TabIndex = 2;
            this.cbEkranPosredni.Text = "Ekran pośredni";
            // 
            // bUruchom
            // 
            this.bUruchom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bUruchom.Location = new System.Drawing.Point(572, 318);
            this.bUruchom.Name = "bUruchom";
            this.bUruchom.Size = new System.Drawing.Size(100, 28);
            this.bUruchom.TabIndex = 3;
            this.bUruchom.Text = "Uruchom";
            this.bUruchom.Click += new System.EventHandler(this.bUruchom_Click);
            // 
            // UruchomSchemat
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(684, 356);
            this.Controls.Add(this.dgvSchematy);
            this.Controls.Add(this.cbPokazForm);
            this.Controls.Add(this.cbEkranPosredni);
            this.Controls.Add(this.bUruchom);
            this.Name = "UruchomSchemat";
            this.Text = "Uruchom schemat";
            ((System.ComponentModel.ISupportInitialize)(this.dgvSchematy)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.DataGridView dgvSchematy;
        private System.Windows.Forms.CheckBox cbPokazForm;
        private System.Windows.Forms.CheckBox cbEkranPosredni;
        private System.Windows.Forms.Button bUruchom;
    }
}
