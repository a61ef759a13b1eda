/*
 * Shows every non-temporary mask in an editable tree and lets the user add, rename, edit, restore
 * and remove masks. Each mask gets a top-level node (Tag is the mask, text its name) followed by
 * an untagged spacer node. Under it, child 0 is the data line showing the whole mask data, and
 * that line's children show each part from Split. Names and data shown come from RefreshMaskNode,
 * called from Init and from the OnMaskChange handler. The edit and menu handlers write Name or
 * Data back to the mask rather than keeping the tree's own text.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using FileOrganiser.Controls;
using FileOrganiser.Cultures;
using FileOrganiser.Masks;
using FileOrganiser.Classes;

namespace FileOrganiser.Preferences
{
  public partial class MasksPref : UIControl
	{
		/// <summary>
		/// The static OnMaskChange subscription keeps this control referenced until Dispose removes
		/// it. Both text boxes and the tree share the factory's invalid-character set.
		/// </summary>
		public MasksPref()
			{
				InitializeComponent();
				Tag = Texts.PreferencesTab_Masks;
				
				MaskFactory.OnMaskChange += OnMaskChange;
				tbMask.InvalidChars = MaskFactory.InvalidMaskChars;
				tvPreset.InvalidChars = MaskFactory.InvalidMaskChars;
			}

		/// <summary>
		/// Positions of the context menu items, matching the order they are added to
		/// contextMenuStrip in InitializeComponent.
		/// </summary>
		private	Dictionary<string, int> dcMenuIndex = new Dictionary<string, int>() {
				{"add", 0},
				{"edit", 1},
				{"remove", 2},
				{"restore", 3}
			};

		/// <summary>
		/// TabControl must already be the owning Preferences control, since it is cast directly to
		/// take its 16x16 image list.
		/// </summary>
		public override void Init()
			{
				Preferences	pref = (Preferences) TabControl;
				tvPreset.ImageList = pref.imageList16x16;

				// Add the preset categories to the treeview
				foreach (IMask mask in Program.Config.maskFactory)
				{
					if (mask.Type != MaskFactory.EType.TEMP)
						RefreshMaskNode(mask);
				}
			}

		/// <summary>
		/// New and edited masks both go through RefreshMaskNode, which adds or updates as needed.
		/// On delete, the loop records the mask's node, then takes the very next top-level node as
		/// its spacer and stops. Both nodes are removed.
		/// </summary>
		public	void	OnMaskChange(IMask mask, EChange e)
			{
				if (mask.Type == MaskFactory.EType.TEMP)
				{
					return;
				}
				switch (e)
				{
				case EChange.NEW:
					RefreshMaskNode(mask);
					break;
				case EChange.EDIT:
					RefreshMaskNode(mask);
					break;
				case EChange.DELETE:
					// Locate the node
					TreeNode	nodeMask = null;
					TreeNode	nodeSpacer = null;
					foreach (TreeNode n in tvPreset.Nodes)
					{
						if (nodeMask != null)
						{
							nodeSpacer = n;
							break;
						}
						IMask	m = n.Tag as IMask;
						if (m != null && mask == m)
						{
							nodeMask = n;
						}
					}

					// Remove the node
					if (nodeMask != null)
					{
						tvPreset.Nodes.Remove(nodeMask);
					}
					if (nodeSpacer != null)
					{
						tvPreset.Nodes.Remove(nodeSpacer);
					}

					// Select nothing
					tvPreset.SelectedNode = null;
					break;
				}
			}

		/// <summary>
		/// Searches top-level nodes only. Because == on IMask compares references, a different
		/// object with equal content is not matched.
		/// </summary>
		private	TreeNode	GetMaskNode(IMask mask)
			{
				TreeNode	node = null;

				// Locate the node in the list
				foreach (TreeNode n in tvPreset.Nodes)
				{
					IMask	m = n.Tag as IMask;
					if (m != null && mask == m)
					{
						node =n;
						break;
					}
				}
				return (node);
			}

		/// <summary>
		/// A mask not yet shown gets its node plus an untagged spacer with image 99 after it, which
		/// is what a delete removes.
		/// </summary>
		private	TreeNode	RefreshMaskNode(IMask mask)
			{
				TreeNode	node = GetMaskNode(mask);
				if (node == null)
				{
					node = tvPreset.Nodes.Add("", mask.Name, MainForm.GetMaskFileImageIndex(mask), MainForm.GetMaskFileImageIndex(mask));
					node.Tag = mask;
					tvPreset.Nodes.Add("", "", 99, 99);
				}
				else
				{	// Refresh the name just in case
					while (node.Parent != null)
					{
						node = node.Parent;
					}
					node.Text = mask.Name;
				}

				// Refresh all the masks
				if (node.Nodes.Count < 1)
				{
					TreeNode	n = node.Nodes.Add("", mask.Data, node.ImageIndex, node.ImageIndex);
					n.Tag = mask;
				}
				else
				{
					node.Nodes[0].Text = mask.Data;
				}

				// Part nodes are reused by position: existing ones are renamed, missing ones
				// appended, and leftovers trimmed from index i. With 5 existing parts and a Split
				// of 3, the first 3 are renamed and RemoveAt(3) runs twice, each removal shifting
				// the next node down to index 3.
				TreeNode	nodeData = node.Nodes[0];
				int			i = 0;
				foreach (string s in mask.Split)
				{
					if (i < nodeData.Nodes.Count)
					{
						nodeData.Nodes[i].Text = s;
					}
					else
					{
						TreeNode	n = nodeData.Nodes.Add("", s, nodeData.ImageIndex, nodeData.ImageIndex);
						n.Tag = mask;
					}
					++i;
				}
				while (i < nodeData.Nodes.Count)
				{
					nodeData.Nodes.RemoveAt(i);
				}
				node.Expand();

				return (node);
			}

		/// <summary>
		/// Only the selected node may be edited. A top-level name is editable unless it has no
		/// mask, as with spacers, or the mask is SYSTEM. At the second level only the data line is
		/// editable, and part nodes are always allowed.
		/// </summary>
		private void tvPreset_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
			{
				if (e.Node != tvPreset.SelectedNode)
				{
					e.CancelEdit = true;
					return;
				}
				if (e.Node.Parent == null)
				{
					IMask	mask = e.Node.Tag as IMask;
					if (mask == null || mask.Type == MaskFactory.EType.SYSTEM)
					{
						e.CancelEdit = true;
					}
				}
				else
				if (e.Node.Parent.Parent == null)
				{
					if (e.Node.Index == 0)
					{
						return;
					}
					e.CancelEdit = true;
				}
			}

		/// <summary>
		/// A null Label means the edit gave no new text. Top level sets Name, and the data line
		/// sets Data. Invalid characters show a tooltip and restart editing.
		/// </summary>
		private void tvPreset_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
			{
				TooltipWnd.Hide();
				if (e.Node.Parent == null)
				{
					if (e.Label == "")
					{
						TooltipWnd.Show(tvPreset, Texts.MasksPref_IMN_Caption, Texts.MasksPref_IMN_Message);
					}
					else if (e.Label != null)
					{
						((IMask) e.Node.Tag).Name = e.Label;
					}
				}
				else
				if (e.Node.Parent.Parent == null)
				{
					if (e.Label == null)
					{
						tvPreset.SelectedNode = e.Node;
						return;
					}
					if (e.Node.Index == 0)
					{
						if (e.Label.ValidateInput(MaskFactory.InvalidMaskChars))
						{
							if (string.IsNullOrEmpty(e.Label))
							{
								TooltipWnd.Show(tvPreset, Texts.MasksPref_IM_Caption, Texts.MasksPref_IM_Message);
							}
							else
							{
								((IMask) e.Node.Tag).Data = e.Label;
							}
						}
						else
						{
							TooltipWnd.Show(tvPreset, Texts.MasksPref_IC_Caption, Texts.MasksPref_IC_Message + MaskFactory.InvalidMaskChars);
							e.Node.BeginEdit();
						}
					}
				}
				else
				{	// Last level
					// A part just inserted by the add menu has no Tag yet, so leaving it empty
					// discards it.
					if (e.Node.Tag == null && string.IsNullOrEmpty(e.Label))
					{
						e.Node.Parent.Nodes.Remove(e.Node);
						return;
					}
					if (e.Label == null)
					{
						tvPreset.SelectedNode = e.Node;
						return;
					}
					if (string.IsNullOrEmpty(e.Label))
					{
						TooltipWnd.Show(tvPreset, Texts.MasksPref_IM_Caption, Texts.MasksPref_IM_Message1);
						e.Node.BeginEdit();
					}
					else if (e.Label.ValidateInput(MaskFactory.InvalidMaskChars))
					{
						// Data is rebuilt from all sibling texts with the edited one replaced:
						// parts a, b, c with b edited to x give a, x, c joined by MasksSeparator.
						List<string>	datas = new List<string>();
						foreach (TreeNode n in e.Node.Parent.Nodes)
						{
							if (n == e.Node)
							{
								datas.Add(e.Label);
							}
							else
							{
								datas.Add(n.Text);
							}
						}
						// A new part borrows the mask from the data line above it.
						if (e.Node.Tag == null)
						{
							e.Node.Tag = e.Node.Parent.Tag;
						}
						((IMask) e.Node.Tag).Data = string.Join(MaskFactory.MasksSeparator, datas.ToArray());
					}
					else
					{
						TooltipWnd.Show(tvPreset, Texts.MasksPref_IC_Caption, Texts.MasksPref_IC_Message + MaskFactory.InvalidMaskChars);
						e.Node.BeginEdit();
					}
				}
				// The typed label is never kept by the tree itself; the shown text changes only
				// when RefreshMaskNode rewrites it.
				e.CancelEdit = true;
				tvPreset.SelectedNode = e.Node;
			}

		/// <summary>
		/// Acts only on a data line: inserts an empty, untagged part at the top and edits it,
		/// leaving tvPreset_AfterLabelEdit to keep or discard it.
		/// </summary>
		private void addToolStripMenuItem_Click(object sender, EventArgs e)
			{
				// No node is selected => do nothing
				if (tvPreset.SelectedNode == null || tvPreset.SelectedNode.Tag == null)
				{
					return;
				}
				if (tvPreset.SelectedNode.Parent == null)
				{
					return;
				}

				if (tvPreset.SelectedNode.Parent.Parent == null && tvPreset.SelectedNode.Index == 0)
				{
					TreeNode	node = tvPreset.SelectedNode.Nodes.Insert(0, "");
					node.ImageIndex = tvPreset.SelectedNode.ImageIndex;
					node.SelectedImageIndex = node.ImageIndex;
					if (node != null)
					{
						tvPreset.SelectedNode = node;
						tvPreset.SelectedNode.BeginEdit();
					}
				}
			}

		private void editToolStripMenuItem_Click(object sender, EventArgs e)
			{
				tvPreset.SelectedNode.BeginEdit();
			}

		/// <summary>
		/// Any node tagged with a SystemMask, at any level, restores that mask.
		/// </summary>
		private void restoreToolStripMenuItem_Click(object sender, EventArgs e)
			{
				// No node is selected => do nothing
				if (tvPreset.SelectedNode == null || tvPreset.SelectedNode.Tag == null)
				{
					return;
				}

				SystemMask	sMask = tvPreset.SelectedNode.Tag as SystemMask;
				if (sMask == null)
				{
					return;
				}
				sMask.Restore();
			}

		/// <summary>
		/// SYSTEM mask nodes are refused with a warning, and other mask nodes are removed from the
		/// factory. A part node rebuilds Data from its remaining siblings. A data line is left
		/// alone.
		/// </summary>
		private void removeToolStripMenuItem_Click(object sender, EventArgs e)
			{
				// No node is selected => do nothing
				if (tvPreset.SelectedNode == null || tvPreset.SelectedNode.Tag == null)
				{
					return;
				}

				if (tvPreset.SelectedNode.Parent == null)
				{	// This is a mask
					IMask	mask = (IMask) tvPreset.SelectedNode.Tag;
					if (mask.Type == MaskFactory.EType.SYSTEM)
					{
						TooltipWnd.Show(tvPreset, Texts.MsgBox_Warning, Texts.MasksPref_Message1);
					}
					else
					{
						Program.Config.maskFactory.Remove((IMask) tvPreset.SelectedNode.Tag);
					}
				}
				else
				if (tvPreset.SelectedNode.Parent.Parent != null)
				{
					List<string>	datas = new List<string>();
					foreach (TreeNode n in tvPreset.SelectedNode.Parent.Nodes)
					{
						if (n != tvPreset.SelectedNode)
						{
							datas.Add(n.Text);
						}
					}
					((IMask) tvPreset.SelectedNode.Tag).Data = string.Join(MaskFactory.MasksSeparator, datas.ToArray());
				}
			}

		/// <summary>
		/// Untagged nodes get no menu. Mask nodes offer only restore for SYSTEM masks, and edit and
		/// remove otherwise. A data line offers add and edit, plus restore for SYSTEM masks. Parts
		/// offer edit and remove. Other second-level nodes are selected but get no menu.
		/// </summary>
		private void tvPreset_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
			{
				if (e.Button == MouseButtons.Right)
				{
					if (e.Node == null || e.Node.Tag == null)
					{
						return;
					}

					tvPreset.SelectedNode = e.Node;
					IMask	mask = tvPreset.SelectedNode.Tag as IMask;
					if (mask == null)
					{
						return;
					}
					// Visibility from the previous right-click would otherwise carry over.
					foreach (ToolStripItem item in contextMenuStrip.Items)
					{
						item.Visible = true;
					}

					if (tvPreset.SelectedNode.Parent == null)
					{
						contextMenuStrip.Items[dcMenuIndex["add"]].Visible = false;
						if (mask.Type == MaskFactory.EType.SYSTEM)
						{
							contextMenuStrip.Items[dcMenuIndex["edit"]].Visible = false;
							contextMenuStrip.Items[dcMenuIndex["remove"]].Visible = false;
						}
						else
						{
							contextMenuStrip.Items[dcMenuIndex["restore"]].Visible = false;
						}
					}
					else
					if (tvPreset.SelectedNode.Parent.Parent == null)
					{
						if (tvPreset.SelectedNode.Index == 0)
						{
							contextMenuStrip.Items[dcMenuIndex["remove"]].Visible = false;
							if (mask.Type != MaskFactory.EType.SYSTEM)
							{
								contextMenuStrip.Items[dcMenuIndex["restore"]].Visible = false;
							}
						}
						else
						{	// Do not show anything
							return;
						}
					}
					else
					{
						contextMenuStrip.Items[dcMenuIndex["add"]].Visible = false;
						contextMenuStrip.Items[dcMenuIndex["restore"]].Visible = false;
					}
					contextMenuStrip.Show(tvPreset, new System.Drawing.Point(e.X, e.Y));
				}
			}

		/// <summary>
		/// Both boxes must be non-blank and the mask free of invalid characters. A name already
		/// used, compared case-insensitively with the invariant culture, or a mask equal by Equals
		/// to an existing one is rejected.
		/// </summary>
		private void buttonAdd_Click(object sender, EventArgs e)
			{
				if (tbName.Text.Trim() == "")
				{
					TooltipWnd.Show(tbName, Texts.MasksPref_IMN_Caption, Texts.MasksPref_IMN_Message1);
					return;
				}
				if (tbMask.Text.Trim() == "")
				{
					TooltipWnd.Show(tbMask, Texts.MasksPref_IM_Caption, Texts.MasksPref_IM_Message1);
					return;
				}
				if (!tbMask.Text.ValidateInput(MaskFactory.InvalidMaskChars))
				{
					TooltipWnd.Show(tbMask, Texts.MainForm_Text6, Texts.MainForm_Text7 + MaskFactory.InvalidMaskChars);
					return;
				}
				OSMask	mask = new OSMask(tbName.Text, null, tbMask.Text, MaskFactory.EType.USER);
				foreach (IMask m in Program.Config.maskFactory)
				{
					if (string.Compare(m.Name, mask.Name, StringComparison.InvariantCultureIgnoreCase) == 0)
					{
						TooltipWnd.Show(tbMask, Texts.MsgBox_Warning, Texts.MasksPref_Message2);
						return;
					}
					if (m.Equals(mask))
					{
						TooltipWnd.Show(tbMask, Texts.MsgBox_Warning, string.Format(Texts.MasksPref_Message3, m.Name));
						return;
					}
				}
				// The loop selects the new mask's node only if it is already in the tree, matching
				// by reference.
				tvPreset.Focus();
				Program.Config.maskFactory.Add(mask, false);

				foreach (TreeNode n in tvPreset.Nodes)
				{
					IMask	m = n.Tag as IMask;
					if (m != null && mask == m)
					{
						tvPreset.SelectedNode = n;
						break;
					}
				}
			}

		/// <summary>
		/// Mask nodes stay expanded so their data line remains visible.
		/// </summary>
		private void tvPreset_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
		{
			if (e.Node.Parent == null)
			{
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Refreshes the localized Tag text set in the constructor.
		/// </summary>
		protected override void UICultureChanged(System.Globalization.CultureInfo newCulture)
			{
				Tag = Texts.PreferencesTab_Masks;
			}

		private void ExtPref_VisibleChanged(object sender, EventArgs e)
		{
			if (Visible)
			{
				tvPreset.Focus();
			}
		}
	}
}
