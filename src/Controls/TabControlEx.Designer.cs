namespace FileOrganiser.Controls
{
    partial class TabControlEx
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TabControlEx));
            this.panel = new FileOrganiser.Controls.PanelEx();
            this.btnClose = new System.Windows.Forms.Button();
            this.lbTitle = new System.Windows.Forms.Label();
            this.btnExtend = new System.Windows.Forms.Button();
            this.btnRestore = new System.Windows.Forms.Button();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // panel
            // 
            resources.ApplyResources(this.panel, "panel");
            this.panel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(239)))), ((int)(((byte)(255)))));
            this.panel.Name = "panel";
            this.panel.SizeChanged += new System.EventHandler(this.panel_SizeChanged);
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.toolTip.SetToolTip(this.btnClose, resources.GetString("btnClose.ToolTip"));
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // lbTitle
            // 
            resources.ApplyResources(this.lbTitle, "lbTitle");
            this.lbTitle.AutoEllipsis = true;
            this.lbTitle.Name = "lbTitle";
            // 
            // btnExtend
            // 
            resources.ApplyResources(this.btnExtend, "btnExtend");
            this.btnExtend.Name = "btnExtend";
            this.toolTip.SetToolTip(this.btnExtend, resources.GetString("btnExtend.ToolTip"));
            this.btnExtend.UseVisualStyleBackColor = true;
            this.btnExtend.Click += new System.EventHandler(this.btnExtend_Click);
            // 
            // btnRestore
            // 
            resources.ApplyResources(this.btnRestore, "btnRestore");
            this.btnRestore.Name = "btnRestore";
            this.toolTip.SetToolTip(this.btnRestore, resources.GetString("btnRestore.ToolTip"));
            this.btnRestore.UseVisualStyleBackColor = true;
            this.btnRestore.Click += new System.EventHandler(this.btnRestore_Click);
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            resources.ApplyResources(this.imageList, "imageList");
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // TabControlEx
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(217)))), ((int)(((byte)(250)))));
            this.Controls.Add(this.btnRestore);
            this.Controls.Add(this.btnExtend);
            this.Controls.Add(this.lbTitle);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.panel);
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Name = "TabControlEx";
            this.ResumeLayout(false);
        }

        #endregion

        protected FileOrganiser.Controls.PanelEx panel;
        protected System.Windows.Forms.Button btnClose;
        protected System.Windows.Forms.Label lbTitle;
        protected System.Windows.Forms.Button btnExtend;
        protected System.Windows.Forms.Button btnRestore;
        protected System.Windows.Forms.ImageList imageList;
    }
}
