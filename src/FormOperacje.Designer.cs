namespace optimaEdi
{
    partial class FormOperacje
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
            this.bPlanowanie = new System.Windows.Forms.Button();
            this.bImportKolektor = new System.Windows.Forms.Button();
            this.bEksportKolektor = new System.Windows.Forms.Button();
            this.bEksportPCM = new System.Windows.Forms.Button();
            this.bZleceniaSerwisowe = new System.Windows.Forms.Button();
            this.bUprawnieniaSerwisowe = new System.Windows.Forms.Button();
            this.bRemoteImport = new System.Windows.Forms.Button();
            this.bUstawienia = new System.Windows.Forms.Button();
            this.nudTrnId = new System.Windows.Forms.NumericUpDown();
            this.bKsiegowosc = new System.Windows.Forms.Button();
            this.bImportVat = new System.Windows.Forms.Button();
            this.bMapowanie = new System.Windows.Forms.Button();
            this.bImpDek2 = new System.Windows.Forms.Button();
            this.bUsunImporty = new System.Windows.Forms.Button();
            this.bMigracja = new System.Windows.Forms.Button();
            this.bImportEDI = new System.Windows.Forms.Button();
            this.bImportPlanow = new System.Windows.Forms.Button();
            this.bEksportWaga = new System.Windows.Forms.Button();
            this.bZamowieniaNaKorekte = new System.Windows.Forms.Button();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.bImportZamKorekta = new System.Windows.Forms.Button();
            this.bImportEDIZamKorekta = new System.Windows.Forms.Button();
            this.bUruchomSchemat = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nudTrnId)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // bPlanowanie
            // 
            this.bPlanowanie.Location = new System.Drawing.Point(267, 3);
            this.bPlanowanie.Name = "bPlanowanie";
            this.bPlanowanie.Size = new System.Drawing.Size(258, 23);
            this.bPlanowanie.TabIndex = 0;
            this.bPlanowanie.Text = "Planowanie";
            this.bPlanowanie.UseVisualStyleBackColor = true;
            this.bPlanowanie.Click += new System.EventHandler(this.bPlanowanie_Click);
            // 
            // bImportKolektor
            // 
            this.bImportKolektor.Location = new System.Drawing.Point(267, 32);
            this.bImportKolektor.Name = "bImportKolektor";
            this.bImportKolektor.Size = new System.Drawing.Size(258, 23);
            this.bImportKolektor.TabIndex = 1;
            this.bImportKolektor.Text = "ImportKolektor";
            this.bImportKolektor.UseVisualStyleBackColor = true;
            this.bImportKolektor.Click += new System.EventHandler(this.bImportKolektor_Click);
            // 
            // bEksportKolektor
            // 
            this.bEksportKolektor.Location = new System.Drawing.Point(3, 61);
            this.bEksportKolektor.Name = "bEksportKolektor";
            this.bEksportKolektor.Size = new System.Drawing.Size(258, 23);
            this.bEksportKolektor.TabIndex = 2;
            this.bEksportKolektor.Text = "Eksport Kolektor";
            this.bEksportKolektor.UseVisualStyleBackColor = true;
            this.bEksportKolektor.Click += new System.EventHandler(this.bEksportKolektor_Click);
            // 
            // bEksportPCM
            // 
            this.bEksportPCM.Location = new System.Drawing.Point(3, 90);
            this.bEksportPCM.Name = "bEksportPCM";
            this.bEksportPCM.Size = new System.Drawing.Size(118, 23);
            this.bEksportPCM.TabIndex = 3;
            this.bEksportPCM.Text = "Eksport PCM";
            this.bEksportPCM.UseVisualStyleBackColor = true;
            this.bEksportPCM.Click += new System.EventHandler(this.bEksportPCM_Click);
            // 
            // bZleceniaSerwisowe
            // 
            this.bZleceniaSerwisowe.Location = new System.Drawing.Point(3, 177);
            this.bZleceniaSerwisowe.Name = "bZleceniaSerwisowe";
            this.bZleceniaSerwisowe.Size = new System.Drawing.Size(258, 23);
            this.bZleceniaSerwisowe.TabIndex = 4;
            this.bZleceniaSerwisowe.Text = "Zlecenia Serwisowe";
            this.bZleceniaSerwisowe.UseVisualStyleBackColor = true;
            this.bZleceniaSerwisowe.Click += new System.EventHandler(this.bZleceniaSerwisowe_Click);
            // 
            // bUprawnieniaSerwisowe
            // 
            this.bUprawnieniaSerwisowe.Location = new System.Drawing.Point(267, 148);
            this.bUprawnieniaSerwisowe.Name = "bUprawnieniaSerwisowe";
            this.bUprawnieniaSerwisowe.Size = new System.Drawing.Size(258, 23);
            this.bUprawnieniaSerwisowe.TabIndex = 5;
            this.bUprawnieniaSerwisowe.Text = "Uprawnienia Serwisowe";
            this.bUprawnieniaSerwisowe.UseVisualStyleBackColor = true;
            this.bUprawnieniaSerwisowe.Click += new System.EventHandler(this.bUprawnieniaSerwisowe_Click);
            // 
            // bRemoteImport
            // 
            this.bRemoteImport.Location = new System.Drawing.Point(3, 119);
            this.bRemoteImport.Name = "bRemoteImport";
            this.bRemoteImport.Size = new System.Drawing.Size(258, 23);
            this.bRemoteImport.TabIndex = 6;
            this.bRemoteImport.Text = "Import z odleglej Bazy";
            this.bRemoteImport.UseVisualStyleBackColor = true;
            this.bRemoteImport.Click += new System.EventHandler(this.bRemoteImport_Click);
            // 
            // bUstawienia
            // 
            this.bUstawienia.Location = new System.Drawing.Point(267, 264);
            this.bUstawienia.Name = "bUstawienia";
            this.bUstawienia.Size = new System.Drawing.Size(258, 23);
            this.bUstawienia.TabIndex = 7;
            this.bUstawienia.Text = "Ustawienia";
            this.bUstawienia.UseVisualStyleBackColor = true;
            this.bUstawienia.Click += new System.EventHandler(this.bUstawienia_Click);
            // 
            // nudTrnId
            // 
            this.nudTrnId.Location = new System.Drawing.Point(127, 90);
            this.nudTrnId.Maximum = new decimal(new int[] {
            276447231,
            23283,
            0,
            0});
            this.nudTrnId.Name = "nudTrnId";
            this.nudTrnId.Size = new System.Drawing.Size(70, 20);
            this.nudTrnId.TabIndex = 8;
            // 
            // bKsiegowosc
            // 
            this.bKsiegowosc.Location = new System.Drawing.Point(3, 206);
            this.bKsiegowosc.Name = "bKsiegowosc";
            this.bKsiegowosc.Size = new System.Drawing.Size(260, 23);
            this.bKsiegowosc.TabIndex = 10;
            this.bKsiegowosc.Text = "Import Dekrety";
            this.bKsiegowosc.UseVisualStyleBackColor = true;
            this.bKsiegowosc.Click += new System.EventHandler(this.bKsiegowosc_Click);
            // 
            // bImportVat
            // 
            this.bImportVat.Location = new System.Drawing.Point(269, 206);
            this.bImportVat.Name = "bImportVat";
            this.bImportVat.Size = new System.Drawing.Size(258, 23);
            this.bImportVat.TabIndex = 11;
            this.bImportVat.Text = "Importuj Rejestry VAT";
            this.bImportVat.UseVisualStyleBackColor = true;
            this.bImportVat.Click += new System.EventHandler(this.bImportVat_Click);
            // 
            // bMapowanie
            // 
            this.bMapowanie.Location = new System.Drawing.Point(3, 235);
            this.bMapowanie.Name = "bMapowanie";
            this.bMapowanie.Size = new System.Drawing.Size(258, 23);
            this.bMapowanie.TabIndex = 12;
            this.bMapowanie.Text = "Konfiguracja Mapowania Rejestrów";
            this.bMapowanie.UseVisualStyleBackColor = true;
            this.bMapowanie.Click += new System.EventHandler(this.bMapowanie_Click);
            // 
            // bImpDek2
            // 
            this.bImpDek2.Location = new System.Drawing.Point(267, 177);
            this.bImpDek2.Name = "bImpDek2";
            this.bImpDek2.Size = new System.Drawing.Size(258, 23);
            this.bImpDek2.TabIndex = 13;
            this.bImpDek2.Text = "Import Dekrety w sposób ciągły( Duże ilości)";
            this.bImpDek2.UseVisualStyleBackColor = true;
            this.bImpDek2.Click += new System.EventHandler(this.bImpDek2_Click);
            // 
            // bUsunImporty
            // 
            this.bUsunImporty.Location = new System.Drawing.Point(267, 235);
            this.bUsunImporty.Name = "bUsunImporty";
            this.bUsunImporty.Size = new System.Drawing.Size(258, 23);
            this.bUsunImporty.TabIndex = 14;
            this.bUsunImporty.Text = "UsunImporty";
            this.bUsunImporty.UseVisualStyleBackColor = true;
            this.bUsunImporty.Click += new System.EventHandler(this.bUsunImporty_Click);
            // 
            // bMigracja
            // 
            this.bMigracja.Location = new System.Drawing.Point(3, 264);
            this.bMigracja.Name = "bMigracja";
            this.bMigracja.Size = new System.Drawing.Size(258, 23);
            this.bMigracja.TabIndex = 15;
            this.bMigracja.Text = "Migracja Danych";
            this.bMigracja.UseVisualStyleBackColor = true;
            this.bMigracja.Click += new System.EventHandler(this.bMigracja_Click);
            // 
            // bImportEDI
            // 
            this.bImportEDI.Location = new System.Drawing.Point(3, 32);
            this.bImportEDI.Name = "bImportEDI";
            this.bImportEDI.Size = new System.Drawing.Size(258, 23);
            this.bImportEDI.TabIndex = 16;
            this.bImportEDI.Text = "Import EDI";
            this.bImportEDI.UseVisualStyleBackColor = true;
            this.bImportEDI.Click += new System.EventHandler(this.bImportEDI_Click);
            // 
            // bImportPlanow
            // 
            this.bImportPlanow.Location = new System.Drawing.Point(267, 119);
            this.bImportPlanow.Name = "bImportPlanow";
            this.bImportPlanow.Size = new System.Drawing.Size(258, 23);
            this.bImportPlanow.TabIndex = 17;
            this.bImportPlanow.Text = "Szybki Import z odleglej Bazy";
            this.bImportPlanow.UseVisualStyleBackColor = true;
            this.bImportPlanow.Click += new System.EventHandler(this.bImportPlanow_Click);
            // 
            // bEksportWaga
            // 
            this.bEksportWaga.Location = new System.Drawing.Point(267, 61);
            this.bEksportWaga.Name = "bEksportWaga";
            this.bEksportWaga.Size = new System.Drawing.Size(258, 23);
            this.bEksportWaga.TabIndex = 18;
            this.bEksportWaga.Text = "Eksport Waga";
            this.bEksportWaga.UseVisualStyleBackColor = true;
            this.bEksportWaga.Click += new System.EventHandler(this.bEksportWaga_Click);
            // 
            // bZamowieniaNaKorekte
            // 
            this.bZamowieniaNaKorekte.Location = new System.Drawing.Point(203, 90);
            this.bZamowieniaNaKorekte.Name = "bZamowieniaNaKorekte";
            this.bZamowieniaNaKorekte.Size = new System.Drawing.Size(258, 23);
            this.bZamowieniaNaKorekte.TabIndex = 19;
            this.bZamowieniaNaKorekte.Text = "Zamowienia na Korekte";
            this.bZamowieniaNaKorekte.UseVisualStyleBackColor = true;
            this.bZamowieniaNaKorekte.Click += new System.EventHandler(this.bZamowieniaNaKorekte_Click);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.bUruchomSchemat);
            this.flowLayoutPanel1.Controls.Add(this.bPlanowanie);
            this.flowLayoutPanel1.Controls.Add(this.bImportEDI);
            this.flowLayoutPanel1.Controls.Add(this.bImportKolektor);
            this.flowLayoutPanel1.Controls.Add(this.bEksportKolektor);
            this.flowLayoutPanel1.Controls.Add(this.bEksportWaga);
            this.flowLayoutPanel1.Controls.Add(this.bEksportPCM);
            this.flowLayoutPanel1.Controls.Add(this.nudTrnId);
            this.flowLayoutPanel1.Controls.Add(this.bZamowieniaNaKorekte);
            this.flowLayoutPanel1.Controls.Add(this.bRemoteImport);
            this.flowLayoutPanel1.Controls.Add(this.bImportPlanow);
            this.flowLayoutPanel1.Controls.Add(this.bImportZamKorekta);
            this.flowLayoutPanel1.Controls.Add(this.bUprawnieniaSerwisowe);
            this.flowLayoutPanel1.Controls.Add(this.bZleceniaSerwisowe);
            this.flowLayoutPanel1.Controls.Add(this.bImpDek2);
            this.flowLayoutPanel1.Controls.Add(this.bKsiegowosc);
            this.flowLayoutPanel1.Controls.Add(this.bImportVat);
            this.flowLayoutPanel1.Controls.Add(this.bMapowanie);
            this.flowLayoutPanel1.Controls.Add(this.bUsunImporty);
            this.flowLayoutPanel1.Controls.Add(this.bMigracja);
            this.flowLayoutPanel1.Controls.Add(this.bUstawienia);
            this.flowLayoutPanel1.Controls.Add(this.bImportEDIZamKorekta);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(538, 329);
            this.flowLayoutPanel1.TabIndex = 20;
            // 
            // bImportZamKorekta
            // 
            this.bImportZamKorekta.Location = new System.Drawing.Point(3, 148);
            this.bImportZamKorekta.Name = "bImportZamKorekta";
            this.bImportZamKorekta.Size = new System.Drawing.Size(258, 23);
            this.bImportZamKorekta.TabIndex = 20;
            this.bImportZamKorekta.Text = "Import Zamówienie na korekte";
            this.bImportZamKorekta.UseVisualStyleBackColor = true;
            this.bImportZamKorekta.Click += new System.EventHandler(this.bImportZamKorekta_Click);
            // 
            // bImportEDIZamKorekta
            // 
            this.bImportEDIZamKorekta.Location = new System.Drawing.Point(3, 293);
            this.bImportEDIZamKorekta.Name = "bImportEDIZamKorekta";
            this.bImportEDIZamKorekta.Size = new System.Drawing.Size(260, 23);
            this.bImportEDIZamKorekta.TabIndex = 22;
            this.bImportEDIZamKorekta.Text = "Import Zamówienie na korekte";
            this.bImportEDIZamKorekta.UseVisualStyleBackColor = true;
            // 
            // bUruchomSchemat
            // 
            this.bUruchomSchemat.Location = new System.Drawing.Point(3, 3);
            this.bUruchomSchemat.Name = "bUruchomSchemat";
            this.bUruchomSchemat.Size = new System.Drawing.Size(258, 23);
            this.bUruchomSchemat.TabIndex = 23;
            this.bUruchomSchemat.Text = "Uruchom Schemat";
            this.bUruchomSchemat.UseVisualStyleBackColor = true;
            this.bUruchomSchemat.Click += new System.EventHandler(this.bUruchomSchemat_Click);
            // 
            // FormOperacje
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(538, 329);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "FormOperacje";
            this.Text = "FormOperacje";
            this.Load += new System.EventHandler(this.FormOperacje_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nudTrnId)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Button bPlanowanie;
        private System.Windows.Forms.Button bImportKolektor;
        private System.Windows.Forms.Button bEksportKolektor;
        private System.Windows.Forms.Button bEksportPCM;
        private System.Windows.Forms.Button bZleceniaSerwisowe;
        private System.Windows.Forms.Button bUprawnieniaSerwisowe;
        private System.Windows.Forms.Button bRemoteImport;
        private System.Windows.Forms.Button bUstawienia;
        private System.Windows.Forms.NumericUpDown nudTrnId;
        private System.Windows.Forms.Button bKsiegowosc;
        private System.Windows.Forms.Button bImportVat;
        private System.Windows.Forms.Button bMapowanie;
        private System.Windows.Forms.Button bImpDek2;
        private System.Windows.Forms.Button bUsunImporty;
        private System.Windows.Forms.Button bMigracja;
        private System.Windows.Forms.Button bImportEDI;
        private System.Windows.Forms.Button bImportPlanow;
        private System.Windows.Forms.Button bEksportWaga;
        private System.Windows.Forms.Button bZamowieniaNaKorekte;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Button bImportZamKorekta;
        private System.Windows.Forms.Button bImportEDIZamKorekta;
        private System.Windows.Forms.Button bUruchomSchemat;
    }
}
