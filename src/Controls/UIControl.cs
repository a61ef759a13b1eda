/*
 * Base panel control that relays three notifications, first to an overridable hook on itself and
 * then to its TabControl when one is set: culture-about-to-change and culture-changed from the
 * culture manager wired in InitializeComponent, and the program-wide mode switch. Subclasses
 * override the empty hooks, Init and Valid.
 */
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows;
using System.Windows.Forms;
using FileOrganiser.Controls;

namespace FileOrganiser.Controls
{
    public class UIControl : UserControl
    {
        public TabControlEx TabControl;
        public Size MinSize;

        public UIControl()
        {
            InitializeComponent();

            // Painting everything in WM_PAINT into a double buffer keeps redraws from flickering.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            DoubleBuffered = true;

            // Every panel hears the program-wide mode switch until disposed and passes it to its tab control.
            Program.OnModeChanged += new Program.OnModeChangedHandler(OnModeChange);
        }

        public virtual void Init() { }

        public virtual bool Valid()
        {
            return true;
        }

        public void OnUICultureChanged(CultureInfo  newCulture)
        {
            UICultureChanged(newCulture);

            // With no tab control assigned, only the panel's own hook runs.
            if (TabControl != null)
                TabControl.UICultureChanged(newCulture);
        }

        private void OnBeforeUICultureChange()
        {
            BeforeUICultureChange();

            if (TabControl != null)
                TabControl.BeforeUICultureChange();
        }

        private void OnModeChange()
        {
            ModeChange();

            if (TabControl != null)
                TabControl.ModeChange();
        }

        protected virtual void BeforeUICultureChange() { }

        protected virtual void UICultureChanged(CultureInfo newCulture) { }

        protected virtual void ModeChange() { }

        public void OnPanelSizeChanged(Panel panel)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            // Program.OnModeChanged is static, so without this removal it would keep the disposed
            // panel alive and keep calling ModeChange on it.
            Program.OnModeChanged -= new Program.OnModeChangedHandler(OnModeChange);

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cultureManager = new Infralution.Localization.CultureManager(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // cultureManager
            this.cultureManager.ManagedControl = this;
            this.cultureManager.UICultureChanged += new Infralution.Localization.CultureManager.CultureChangedHandler(this.OnUICultureChanged);
            this.cultureManager.BeforeUICultureChange += new Infralution.Localization.CultureManager.BeforeCultureChangeHandler(this.OnBeforeUICultureChange);
           
            // UIControl
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "UIControl";
            this.ResumeLayout(false);

        }

        private Infralution.Localization.CultureManager cultureManager;
        private IContainer components;
        public System.Windows.Forms.ToolTip toolTip;
    }
}
