using FileOrganiser.Forms;

namespace FileOrganiser.Previews
{
    partial class PreviewTab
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PreviewTab));
            this.pnlPreviewControls = new System.Windows.Forms.Panel();
            this.btnZoom = new System.Windows.Forms.Button();
            this.btnBestFit = new System.Windows.Forms.Button();
            this.btnPcLeft = new System.Windows.Forms.Button();
            this.btnPlay = new System.Windows.Forms.Button();
            this.btnFS = new System.Windows.Forms.Button();
            this.btnPcRight = new System.Windows.Forms.Button();
            this.btnStop = new System.Windows.Forms.Button();
            this.theView = new TheView();
            this.panel.SuspendLayout();
            this.pnlPreviewControls.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.Controls.Add(this.theView);
            resources.ApplyResources(this.panel, "panel");
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.toolTip.SetToolTip(this.btnClose, resources.GetString("btnClose.ToolTip"));
            // 
            // lbTitle
            // 
            resources.ApplyResources(this.lbTitle, "lbTitle");
            // 
            // btnExtend
            // 
            resources.ApplyResources(this.btnExtend, "btnExtend");
            this.toolTip.SetToolTip(this.btnExtend, resources.GetString("btnExtend.ToolTip"));
            // 
            // btnRestore
            // 
            resources.ApplyResources(this.btnRestore, "btnRestore");
            this.toolTip.SetToolTip(this.btnRestore, resources.GetString("btnRestore.ToolTip"));
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.Images.SetKeyName(0, "down.png");
            this.imageList.Images.SetKeyName(1, "aim_away.png");
            this.imageList.Images.SetKeyName(2, "up.png");
            // 
            // pnlPreviewControls
            // 
            resources.ApplyResources(this.pnlPreviewControls, "pnlPreviewControls");
            this.pnlPreviewControls.Controls.Add(this.btnZoom);
            this.pnlPreviewControls.Controls.Add(this.btnBestFit);
            this.pnlPreviewControls.Controls.Add(this.btnPcLeft);
            this.pnlPreviewControls.Controls.Add(this.btnPlay);
            this.pnlPreviewControls.Controls.Add(this.btnFS);
            this.pnlPreviewControls.Controls.Add(this.btnPcRight);
            this.pnlPreviewControls.Controls.Add(this.btnStop);
            this.pnlPreviewControls.Name = "pnlPreviewControls";
            // 
            // btnZoom
            // 
            this.btnZoom.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.btnZoom, "btnZoom");
            this.btnZoom.Name = "btnZoom";
            this.toolTip.SetToolTip(this.btnZoom, resources.GetString("btnZoom.ToolTip"));
            this.btnZoom.UseVisualStyleBackColor = true;
            this.btnZoom.Click += new System.EventHandler(this.btnZoom_Click);
            // 
            // btnBestFit
            // 
            this.btnBestFit.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.btnBestFit, "btnBestFit");
            this.btnBestFit.Name = "btnBestFit";
            this.toolTip.SetToolTip(this.btnBestFit, resources.GetString("btnBestFit.ToolTip"));
            this.btnBestFit.UseVisualStyleBackColor = true;
            this.btnBestFit.Click += new System.EventHandler(this.btnBestFit_Click);
            // 
            // btnPcLeft
            // 
            this.btnPcLeft.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.btnPcLeft, "btnPcLeft");
            this.btnPcLeft.Name = "btnPcLeft";
            this.toolTip.SetToolTip(this.btnPcLeft, resources.GetString("btnPcLeft.ToolTip"));
            this.btnPcLeft.UseVisualStyleBackColor = true;
            this.btnPcLeft.Click += new System.EventHandler(this.btnPcLeft_Click);
            // 
            // btnPlay
            // 
            this.btnPlay.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.btnPlay, "btnPlay");
            this.btnPlay.Name = "btnPlay";
            this.toolTip.SetToolTip(this.btnPlay, resources.GetString("btnPlay.ToolTip"));
            this.btnPlay.UseVisualStyleBackColor = true;
            this.btnPlay.Click += new System.EventHandler(this.btnPlay_Click);
            // 
            // btnFS
            // 
            this.btnFS.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.btnFS, "btnFS");
            this.btnFS.Name = "btnFS";
            this.toolTip.SetToolTip(this.btnFS, resources.GetString("btnFS.ToolTip"));
            this.btnFS.UseVisualStyleBackColor = true;
            this.btnFS.Click += new System.EventHandler(this.btnFS_Click);
            // 
            // btnPcRight
            // 
            this.btnPcRight.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.btnPcRight, "btnPcRight");
            this.btnPcRight.Name = "btnPcRight";
            this.toolTip.SetToolTip(this.btnPcRight, resources.GetString("btnPcRight.ToolTip"));
            this.btnPcRight.UseVisualStyleBackColor = true;
            this.btnPcRight.Click += new System.EventHandler(this.btnPcRight_Click);
            // 
            // btnStop
            // 
            this.btnStop.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.btnStop, "btnStop");
            this.btnStop.Name = "btnStop";
            this.btnStop.UseVisualStyleBackColor = true;
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // theView
            // 
            this.theView.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.theView, "theView");
            this.theView.Image = null;
            this.theView.Name = "theView";
            this.theView.SizeMode = PictureBoxEx.Mode.BestFit;
            // 
            // PreviewTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlPreviewControls);
            this.Name = "PreviewTab";
            this.Title = "";
            this.VisibleChanged += new System.EventHandler(this.Preview_VisibleChanged);
            this.Close += new FileOrganiser.Controls.TabControlEx.OnNotifyDelegate(this.PreviewTab_Close);
            this.Controls.SetChildIndex(this.panel, 0);
            this.Controls.SetChildIndex(this.btnExtend, 0);
            this.Controls.SetChildIndex(this.btnRestore, 0);
            this.Controls.SetChildIndex(this.btnClose, 0);
            this.Controls.SetChildIndex(this.lbTitle, 0);
            this.Controls.SetChildIndex(this.pnlPreviewControls, 0);
            this.panel.ResumeLayout(false);
            this.pnlPreviewControls.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private TheView theView;
        private System.Windows.Forms.Panel pnlPreviewControls;
        private System.Windows.Forms.Button btnZoom;
        private System.Windows.Forms.Button btnBestFit;
        private System.Windows.Forms.Button btnPcLeft;
        private System.Windows.Forms.Button btnPlay;
        private System.Windows.Forms.Button btnFS;
        private System.Windows.Forms.Button btnPcRight;
        private System.Windows.Forms.Button btnStop;
    }
}
