namespace FileOrganiser.Preferences
{
    partial class LicensePref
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicensePref));
            this.lbText = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // lbText
            // 
            resources.ApplyResources(this.lbText, "lbText");
            this.lbText.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(239)))), ((int)(((byte)(255)))));
            this.lbText.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lbText.Name = "lbText";
            this.lbText.ReadOnly = true;
            this.lbText.TabStop = false;
            // 
            // LicensePref
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(239)))), ((int)(((byte)(255)))));
            this.Controls.Add(this.lbText);
            this.Name = "LicensePref";
            this.VisibleChanged += new System.EventHandler(this.LicPref_VisibleChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TextBox lbText;
    }
}
