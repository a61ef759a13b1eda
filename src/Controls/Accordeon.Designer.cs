namespace FileOrganiser.Controls
{
    partial class Accordeon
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
            this.SuspendLayout();
            // 
            // Accordeon
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(227, 239, 255);
            this.Name = "Accordeon";
            this.Size = new System.Drawing.Size(237, 285);
            this.Resize += new System.EventHandler(this.Accordeon_Resize);
            this.ResumeLayout(false);
        }

        public System.Windows.Forms.ImageList imageList;
    }
}
