namespace FileOrganiser.Actions
{
    partial class FileCompare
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileCompare));
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.rbIDSkip = new System.Windows.Forms.RadioButton();
            this.rbIDRename = new System.Windows.Forms.RadioButton();
            this.rbISRename = new System.Windows.Forms.RadioButton();
            this.rbISSkip = new System.Windows.Forms.RadioButton();
            this.rbDC = new System.Windows.Forms.RadioButton();
            this.btnOK = new System.Windows.Forms.Button();
            this.cbApplyToAll = new System.Windows.Forms.CheckBox();
            this.rbBC = new System.Windows.Forms.RadioButton();
            this.rbDCRename = new System.Windows.Forms.RadioButton();
            this.rbDCSkip = new System.Windows.Forms.RadioButton();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.cultureManager = new Infralution.Localization.CultureManager(this.components);
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.button3 = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            this.labelD = new System.Windows.Forms.TextBox();
            this.labelS = new System.Windows.Forms.TextBox();
            this.pictureBoxD = new FileOrganiser.Previews.PictureBoxEx();
            this.pictureBoxS = new FileOrganiser.Previews.PictureBoxEx();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxD)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxS)).BeginInit();
            this.SuspendLayout();
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.FromArgb(238, 242, 251);
            this.btnCancel.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(127, 157, 185);
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // rbIDSkip
            // 
            resources.ApplyResources(this.rbIDSkip, "rbIDSkip");
            this.rbIDSkip.Name = "rbIDSkip";
            this.rbIDSkip.TabStop = true;
            this.rbIDSkip.UseVisualStyleBackColor = true;
            this.rbIDSkip.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
            // 
            // rbIDRename
            // 
            resources.ApplyResources(this.rbIDRename, "rbIDRename");
            this.rbIDRename.Name = "rbIDRename";
            this.rbIDRename.TabStop = true;
            this.rbIDRename.UseVisualStyleBackColor = true;
            this.rbIDRename.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
            // 
            // rbISRename
            // 
            resources.ApplyResources(this.rbISRename, "rbISRename");
            this.rbISRename.Name = "rbISRename";
            this.rbISRename.TabStop = true;
            this.rbISRename.UseVisualStyleBackColor = true;
            this.rbISRename.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
            // 
            // rbISSkip
            // 
            resources.ApplyResources(this.rbISSkip, "rbISSkip");
            this.rbISSkip.Name = "rbISSkip";
            this.rbISSkip.TabStop = true;
            this.rbISSkip.UseVisualStyleBackColor = true;
            this.rbISSkip.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
            // 
            // rbDC
            // 
            resources.ApplyResources(this.rbDC, "rbDC");
            this.rbDC.Name = "rbDC";
            this.rbDC.TabStop = true;
            this.rbDC.UseVisualStyleBackColor = true;
            this.rbDC.CheckedChanged += new System.EventHandler(this.rbDC_CheckedChanged);
            // 
            // btnOK
            // 
            this.btnOK.BackColor = System.Drawing.Color.FromArgb(238, 242, 251);
            this.btnOK.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(127, 157, 185);
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // cbApplyToAll
            // 
            resources.ApplyResources(this.cbApplyToAll, "cbApplyToAll");
            this.cbApplyToAll.Name = "cbApplyToAll";
            this.cbApplyToAll.UseVisualStyleBackColor = true;
            // 
            // rbBC
            // 
            resources.ApplyResources(this.rbBC, "rbBC");
            this.rbBC.Name = "rbBC";
            this.rbBC.TabStop = true;
            this.rbBC.UseVisualStyleBackColor = true;
            this.rbBC.CheckedChanged += new System.EventHandler(this.rbBC_CheckedChanged);
            // 
            // rbDCRename
            // 
            resources.ApplyResources(this.rbDCRename, "rbDCRename");
            this.rbDCRename.Name = "rbDCRename";
            this.rbDCRename.TabStop = true;
            this.rbDCRename.UseVisualStyleBackColor = true;
            this.rbDCRename.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
            // 
            // rbDCSkip
            // 
            resources.ApplyResources(this.rbDCSkip, "rbDCSkip");
            this.rbDCSkip.Name = "rbDCSkip";
            this.rbDCSkip.TabStop = true;
            this.rbDCSkip.UseVisualStyleBackColor = true;
            this.rbDCSkip.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // cultureManager
            // 
            this.cultureManager.ManagedControl = this;
            // 
            // button1
            // 
            this.button1.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(127, 157, 185);
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // button2
            // 
            this.button2.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(127, 157, 185);
            resources.ApplyResources(this.button2, "button2");
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.rbBC);
            this.panel1.Controls.Add(this.rbDC);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.rbDCRename);
            this.panel2.Controls.Add(this.rbDCSkip);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.rbISRename);
            this.panel3.Controls.Add(this.rbISSkip);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.rbIDRename);
            this.panel4.Controls.Add(this.rbIDSkip);
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // button3
            // 
            this.button3.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(127, 157, 185);
            resources.ApplyResources(this.button3, "button3");
            this.button3.Name = "button3";
            this.button3.UseVisualStyleBackColor = true;
            // 
            // button4
            // 
            this.button4.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(127, 157, 185);
            resources.ApplyResources(this.button4, "button4");
            this.button4.Name = "button4";
            this.button4.UseVisualStyleBackColor = true;
            // 
            // labelD
            // 
            this.labelD.BackColor = System.Drawing.Color.FromArgb(238, 242, 251);
            this.labelD.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.labelD, "labelD");
            this.labelD.Name = "labelD";
            this.labelD.ReadOnly = true;
            // 
            // labelS
            // 
            this.labelS.BackColor = System.Drawing.Color.FromArgb(238, 242, 251);
            this.labelS.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.labelS, "labelS");
            this.labelS.Name = "labelS";
            this.labelS.ReadOnly = true;
            // 
            // pictureBoxD
            // 
            resources.ApplyResources(this.pictureBoxD, "pictureBoxD");
            this.pictureBoxD.Name = "pictureBoxD";
            this.pictureBoxD.SizeMode = FileOrganiser.Previews.PictureBoxEx.Mode.BestFit;
            this.pictureBoxD.TabStop = false;
            // 
            // pictureBoxS
            // 
            resources.ApplyResources(this.pictureBoxS, "pictureBoxS");
            this.pictureBoxS.Name = "pictureBoxS";
            this.pictureBoxS.SizeMode = FileOrganiser.Previews.PictureBoxEx.Mode.BestFit;
            this.pictureBoxS.TabStop = false;
            // 
            // FileCompare
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(238, 242, 251);
            this.Controls.Add(this.labelS);
            this.Controls.Add(this.labelD);
            this.Controls.Add(this.button4);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.cbApplyToAll);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.pictureBoxD);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.pictureBoxS);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FileCompare";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.FileCompare_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxD)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxS)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private FileOrganiser.Previews.PictureBoxEx pictureBoxS;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private FileOrganiser.Previews.PictureBoxEx pictureBoxD;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton rbDC;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.CheckBox cbApplyToAll;
        private System.Windows.Forms.RadioButton rbIDSkip;
        private System.Windows.Forms.RadioButton rbIDRename;
        private System.Windows.Forms.RadioButton rbISRename;
        private System.Windows.Forms.RadioButton rbISSkip;
        private System.Windows.Forms.RadioButton rbBC;
        private Infralution.Localization.CultureManager cultureManager;
        private System.Windows.Forms.RadioButton rbDCSkip;
        private System.Windows.Forms.RadioButton rbDCRename;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.TextBox labelD;
        private System.Windows.Forms.TextBox labelS;
    }
}
