/*
 * Adds keyboard-driven label editing to a TreeView: F2 starts editing the selected node, and while
 * an edit box exists its handle is kept in an EditEx helper that receives every window message and
 * is sent Escape directly. TreeViewFF also suppresses background erasing.
 */
using System.Windows.Forms;
using System;

using FileOrganiser.Classes;

namespace FileOrganiser.Controls
{
	internal class TreeViewEdit : TreeView
	{
		private EditEx editEx = new EditEx();

		public TreeViewEdit() : base()
		{
			editEx.Handle = IntPtr.Zero;
			editEx.Parent = this;
		}

		public string InvalidChars
		{
			get { return editEx.InvalidChars; }
			set { editEx.InvalidChars = value; }
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Only keys pressed without Ctrl are handled here; everything else falls through to
			// the base class.
			if ((Keys.Control & keyData) != Keys.Control)
			{
				switch (Keys.KeyCode & keyData)
				{
					case Keys.F2:
					{
						if (SelectedNode != null)
							SelectedNode.BeginEdit();
					}
					break;
					case Keys.Escape:
					{
						if (editEx.Handle != IntPtr.Zero)
						{
							// Escape goes straight to the edit control and returns true, so the
							// tree does not also process it.
							Extensions.SendMessage(editEx.Handle, (uint)msg.Msg, msg.WParam, msg.LParam);
							return true;
						}
					}
					break;
				}
			}

			return base.ProcessCmdKey(ref msg, keyData);
		}

		protected override void WndProc(ref Message m)
		{
			if (editEx.Handle != IntPtr.Zero)
			{
				editEx.OnNotify(ref m);
			}

			base.WndProc(ref m);
		}

		protected override void OnBeforeLabelEdit(NodeLabelEditEventArgs e)
		{
			base.OnBeforeLabelEdit(e);

			if (e.CancelEdit == false)
			{
				// The handle is taken only when no handler cancelled the edit, which is why the
				// base call comes first.
				editEx.Handle = this.GetEditControl();
			}
		}

		protected override void OnAfterLabelEdit(NodeLabelEditEventArgs e)
		{
			// Clearing the handle before the base call stops WndProc from forwarding once editing
			// ends.
			editEx.Handle = IntPtr.Zero;
			base.OnAfterLabelEdit(e);
		}
	}

	class TreeViewFF : TreeViewEdit
	{
		private const int WM_ERASEBKGND = 0x0014;

		public TreeViewFF() : base()
		{
		}

		protected override void WndProc(ref Message m)
		{
			if (m.Msg == WM_ERASEBKGND)
			{
				// Returning a zero result without calling the base leaves the background unerased.
				m.Result = IntPtr.Zero;
				return;
			}

			base.WndProc(ref m);
		}
	}
}
