/*
 * Shows a warning tooltip over one control at a time through a single shared ToolTip and removes
 * it when that control is clicked, double-clicked, typed into or loses focus. Show attaches these
 * handlers through SetControl, which first detaches those of the previous control, and
 * UnsetControl clears the tip and detaches them. The Popup handler cancels any popup not started
 * by Show, so the tip appears only on explicit calls. All state is static and shared across the
 * application.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;

namespace FileOrganiser.Controls
{
    class TooltipWnd
    {

        /// <summary>
        /// Created and configured on the first Show call.
        /// </summary>
        private static ToolTip tt = null;
        private static bool bOKToShow = false;
        private static Control lastControl = null;

        [DllImport("user32.dll")]
        public static extern IntPtr GetFocus();

        public static void Show(Control c, String sTitle, String sText)
        {
            if (tt == null) 
            {
                tt = new ToolTip();
                tt.Popup += new PopupEventHandler(ToolTip_Popup);

                tt.ToolTipIcon = ToolTipIcon.Warning;
                tt.ShowAlways = true;
                tt.BackColor = Color.FromArgb(227, 239, 255);
            }

            tt.ToolTipTitle = sTitle;
            SetControl(c);

            // The flag is true only around tt.Show, so popups raised at any other moment are
            // cancelled by ToolTip_Popup.
            bOKToShow = true;
            // Shown for 5000 milliseconds.
            tt.Show(sText, c, 5000);
            bOKToShow = false;
        }

        public static void Hide()
        {
            UnsetControl();
        }

        private static void SetControl(Control c)
        {
            UnsetControl();

            lastControl = c;

            c.MouseClick += new MouseEventHandler(LostFocus);
            c.MouseDoubleClick += new MouseEventHandler(LostFocus);
            c.KeyPress += new KeyPressEventHandler(KeyPress);
            c.LostFocus += new EventHandler(LostFocus);
        }

        private static void UnsetControl()
        {
            if (lastControl != null)
            {
                tt.SetToolTip(lastControl, null);
                // Removal with new delegate instances works because delegates compare equal when
                // they wrap the same static method.
                lastControl.MouseClick -= new MouseEventHandler(LostFocus);
                lastControl.MouseDoubleClick -= new MouseEventHandler(LostFocus);
                lastControl.KeyPress -= new KeyPressEventHandler(KeyPress);
                lastControl.LostFocus -= new EventHandler(LostFocus);
                lastControl = null;
            }
        }

        #region EventHandler

        private static void ToolTip_Popup(Object sender, PopupEventArgs e)
        {
            e.Cancel = !bOKToShow;
            if (!bOKToShow)
                UnsetControl();
        }

        private static void LostFocus(Object sender, EventArgs e)
        {
            if (sender == lastControl)
            {
                Control c = Control.FromHandle(GetFocus());
                UnsetControl();
            }
        }

        private static void KeyPress(Object sender, KeyPressEventArgs e)
        {
            if (sender == lastControl)
            {
                // A key press another handler has already marked as handled leaves the tooltip
                // open.
                if (!e.Handled)
                    UnsetControl();
            }
        }
        #endregion
    }
}
