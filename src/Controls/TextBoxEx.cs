using System.Windows.Forms;

using FileOrganiser.Classes;
using FileOrganiser.Cultures;

namespace FileOrganiser.Controls
{
    /// <summary>
    /// Text box that refuses the characters of InvalidChars as they are typed, with a warning.
    /// </summary>
    public class TextBoxEx : TextBox
    {
        public string InvalidChars { get; set; }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            Refuse(this, InvalidChars, e);
            base.OnKeyPress(e);
        }

        /// <summary>
        /// Marks a typed invalid character as handled, so it is not entered, and warns beside the
        /// control. The handled key leaves the warning in place.
        /// </summary>
        internal static void Refuse(Control c, string sInvalidChars, KeyPressEventArgs e)
        {
            if (!e.KeyChar.ToString().ValidateInput(sInvalidChars))
            {
                e.Handled = true;
                TooltipWnd.Show(c, Texts.MasksPref_IC_Caption, Texts.MasksPref_IC_Message + sInvalidChars);
            }
        }
    }

    /// <summary>
    /// Tool strip combo box whose edit box refuses the characters of InvalidChars.
    /// </summary>
    public class ToolStripComboBoxEx : ToolStripComboBox
    {
        public string InvalidChars { get; set; }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            TextBoxEx.Refuse(ComboBox, InvalidChars, e);
            base.OnKeyPress(e);
        }
    }

    /// <summary>
    /// Watches a tree's label edit box while an edit is open (Handle non-zero) and refuses the
    /// characters of InvalidChars typed into it, with a warning beside Parent.
    /// </summary>
    public class EditEx : NativeWindow
    {
        private const int WM_CHAR = 0x0102;
        private const int WM_COMMAND = 0x0111;
        private const int EN_KILLFOCUS = 0x0200;

        public Control Parent;
        public string InvalidChars;

        public new System.IntPtr Handle
        {
            get { return base.Handle; }
            set
            {
                if (base.Handle != System.IntPtr.Zero)
                    ReleaseHandle();
                if (value != System.IntPtr.Zero)
                    AssignHandle(value);
            }
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_CHAR)
            {
                KeyPressEventArgs e = new KeyPressEventArgs((char)m.WParam.ToInt32());
                TextBoxEx.Refuse(Parent, InvalidChars, e);
                if (e.Handled)
                    return;
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Takes the messages of the tree; the warning goes when the edit box loses the focus.
        /// </summary>
        public void OnNotify(ref Message m)
        {
            if (m.Msg == WM_COMMAND && m.LParam == Handle && (m.WParam.ToInt32() >> 16) == EN_KILLFOCUS)
                TooltipWnd.Hide();
        }
    }
}
