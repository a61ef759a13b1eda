using System.Drawing;
using System.Windows.Forms;

namespace FileOrganiser.Forms
{
    /// <summary>
    /// Borderless full-screen window showing the preview's picture. Escape hides it; every other
    /// key goes to OnProcessCmdKey, so the pane's shortcuts work here too.
    /// </summary>
    public class FormFS : Form
    {
        public delegate bool OnProcessCmdKeyDelegate(ref Message msg, Keys keyData);
        public event OnProcessCmdKeyDelegate OnProcessCmdKey;

        public TheView theView = new TheView();

        public FormFS()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            BackColor = Color.Black;
            theView.BackColor = Color.Black;
            theView.Dock = DockStyle.Fill;
            Controls.Add(theView);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                Hide();
                return true;
            }
            if (OnProcessCmdKey != null && OnProcessCmdKey(ref msg, keyData))
                return true;
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
