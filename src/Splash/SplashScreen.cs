using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace FileOrganiser.Splash
{
    public class SplashScreen : PerPixelAlphaForm
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // SplashScreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(50, 50);
            this.Name = "SplashScreen";
            this.Text = "SplashScreen";
            this.ResumeLayout(false);

        }

        public SplashScreen()
        {
            InitializeComponent();
            ShowInTaskbar = false;

            // The embedded image is loaded only at run time, not in the designer.
            if (!DesignMode)
            {
                //Load the splash image from the embedded resources
                using (System.IO.StreamReader iconStream = new System.IO.StreamReader(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("FileOrganiser.Splash.splash.png")))
                using (Bitmap splash = System.Drawing.Image.FromStream(iconStream.BaseStream) as Bitmap)
                //A PNG image with alpha, drawn with per-pixel alpha blending
                SetBitmap(splash);
            } //if
        }

        public void Display()
        {
            // Location 
            StartPosition = FormStartPosition.CenterScreen;
            Screen myScreen = Screen.FromControl(this);
            // Centres within the screen's bounds. For example, a 1920x1080 screen at the origin and
            // a 400x300 image give Left 760 and Top 390.
            Left = myScreen.Bounds.Left + (myScreen.Bounds.Width - Width) / 2;
            Top = myScreen.Bounds.Top + (myScreen.Bounds.Height - Height) / 2;

            Show();
        }

        protected override void WndProc(ref Message m)
        {
            // Returning 2 (HTCAPTION) without calling the base handler makes every point of the
            // image count as caption, so a drag works anywhere on it.
            if (!DesignMode && m.Msg == (int)WindowMessage.WM_NCHITTEST) {
				//Fool Windows into thinking we've hit a caption bar, thus allowing the
				//user to drag the form around.
				m.Result = (IntPtr)2;
			} else {
				base.WndProc(ref m);
			}
		}

    }
}
