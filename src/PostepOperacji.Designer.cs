namespace optimaEdi
{
    partial class PostepOperacji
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
            this.lGlowny = new System.Windows.Forms.Label();
            this.lbKroki = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // lGlowny
            // 
            this.lGlowny.Dock = System.Windows.Forms.DockStyle.Top;
            this.lGlowny.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.lGlowny.Name = "lGlowny";
            this.lGlowny.Size = new System.Drawing.Size(600, 24);
            this.lGlowny.TabIndex = 0;
            // 
            // lbKroki
            // 
            this.lbKroki.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbKroki.HorizontalScrollbar = true;
            this.lbKroki.Name = "lbKroki";
            this.lbKroki.TabIndex = 1;
            // 
            // PostepOperacji
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(600, 300);
            this.Controls.Add(this.lbKroki);
            this.Controls.Add(this.lGlowny);
            this.Name = "PostepOperacji";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Postęp operacji";
            this.TopMost = true;
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label lGlowny;
        private System.Windows.Forms.ListBox lbKroki;
    }
}
