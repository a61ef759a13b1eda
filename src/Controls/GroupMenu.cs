/*
 * Keeps a drop-down menu split into named groups. Each group is led by a heading item whose Tag is
 * an SGInfo holding the index range of its items. Add puts a new item after its group's last item,
 * or opens a new group at the end, then shifts the stored ranges of later headings. Clicking a
 * heading flips its group's visibility. The image list needs index 0 for hidden groups and index 1
 * for shown ones.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FileOrganiser.Controls {
	class GroupMenu {
		public ImageList imageList;
		private SGInfo      info;
		private ToolStripMenuItem menu;
		public GroupMenu(ToolStripMenuItem menu) {
			// An End of -1 means there are no ungrouped items yet, so the first one is inserted at
			// index 0. Add reads this range through menu.Tag when that Tag is a GroupMenu.
			info = new SGInfo() { ID = "", Start = 0, End = -1, Visible =true };
			this.menu = menu;
			this.menu.DropDown.Closing += new ToolStripDropDownClosingEventHandler(DropDown_Closing);
		}
		void DropDown_Closing(object sender, ToolStripDropDownClosingEventArgs e) {
			if (e.CloseReason== ToolStripDropDownCloseReason.ItemClicked) {
				foreach (ToolStripItem item in menu.DropDownItems) {
					// A pressed item with an SGInfo tag is the heading that was clicked, and
					// cancelling the close keeps the drop-down open after that click.
					if (item.Pressed && item.Tag is SGInfo) {
						e.Cancel = true;
						((ToolStripDropDownMenu)sender).Invalidate();
						break;
					}
				}
			}
		}
		void OnGroupClick(object sender, EventArgs e) {
			if (sender is ToolStripMenuItem && ((ToolStripMenuItem)sender).Tag is SGInfo) {
				SGInfo info = (SGInfo)((ToolStripMenuItem)sender).Tag;
				info.Visible = !info.Visible;
				((ToolStripMenuItem)sender).Checked = info.Visible;
				if (info.Visible) {
					((ToolStripMenuItem)sender).Image = imageList.Images[1];
					((ToolStripMenuItem)sender).Font = new System.Drawing.Font(((ToolStripMenuItem)sender).Font, FontStyle.Bold | FontStyle.Underline);
				} else {
					((ToolStripMenuItem)sender).Image = imageList.Images[0];
					((ToolStripMenuItem)sender).Font = new System.Drawing.Font(((ToolStripMenuItem)sender).Font, FontStyle.Regular);
				}
				// Walks the items after the heading up to End. A checked item stays visible even
				// when its group is hidden.
				for (int i = info.Start + 1; i <= info.End; i++) {
					if (((ToolStripMenuItem)menu.DropDownItems[i]).Checked) {
						menu.DropDownItems[i].Visible = true;
					} else {
						menu.DropDownItems[i].Visible = info.Visible;
					}
				}
			}
		}
		public void Add(string Group, bool bVisible, ToolStripMenuItem newItem) {
			Boolean bInserted = false;
			ToolStripMenuItem item;
			Int32 SCount = 0;
			// Ungrouped items go just after the last ungrouped item at the top. If a group heading
			// now directly follows, a separator is inserted and counted too.
			if (string.IsNullOrEmpty(Group)&& menu.Tag!=null) {
				((GroupMenu)menu.Tag).info.End += 1;
				menu.DropDownItems.Insert(((GroupMenu)menu.Tag).info.End, newItem);
				bInserted = true;
				SCount++;
				if (menu.DropDownItems.Count > ((GroupMenu)menu.Tag).info.End + 1 && menu.DropDownItems[((GroupMenu)menu.Tag).info.End + 1] is ToolStripMenuItem ) {
					item = (ToolStripMenuItem)menu.DropDownItems[((GroupMenu)menu.Tag).info.End + 1];
					if (item.Tag is SGInfo) {
						menu.DropDownItems.Insert(((GroupMenu)menu.Tag).info.End + 1, new ToolStripSeparator());
						SCount++;
					}
				}
			}
			// After an insertion, each heading met later in the list moves down by SCount. For
			// example, one item plus a separator shifts a group at 5..7 to 7..9.
			for (int i = 0; i < menu.DropDownItems.Count; i++) {
				if (menu.DropDownItems[i] is ToolStripMenuItem) {
					item = (ToolStripMenuItem)menu.DropDownItems[i];
					if (item.Tag is SGInfo) {
						if (bInserted) {
							((SGInfo)item.Tag).Start += SCount;
							((SGInfo)item.Tag).End += SCount;
						} else if (((SGInfo)item.Tag).ID == Group) {
							newItem.Visible = bVisible;
							((SGInfo)item.Tag).End += 1;
							menu.DropDownItems.Insert(((SGInfo)item.Tag).End, newItem);
							bInserted = true;
							SCount = 1;
						}
					}
				}
			}
			if (bInserted) {
				return;
			}
			//Разделитель		
			if (menu.DropDownItems.Count != 0) {
				menu.DropDownItems.Add(new ToolStripSeparator());
			}
			item = new ToolStripMenuItem(Group);
			// Start and End equal Count before the heading is added, which is the index the
			// heading gets; with 3 items, the heading lands at 3, and the new item goes under it
			// at 4 as in an existing group, End moving by one.
			item.Tag = new SGInfo() { ID = Group, Start = menu.DropDownItems.Count, End = menu.DropDownItems.Count, Visible = bVisible };
			item.Checked = bVisible;
			if (bVisible) {
				item.Image = imageList.Images[1];
			} else {
				item.Image = imageList.Images[0];
			}
			item.Click += new EventHandler(OnGroupClick);
			menu.DropDownItems.Add(item);
			newItem.Visible = bVisible;
			((SGInfo)item.Tag).End += 1;
			menu.DropDownItems.Insert(((SGInfo)item.Tag).End, newItem);
		}
		public class SGInfo {
			public String ID { get; set; }
			public Boolean Visible { get; set; }
			public Int32 Start { get; set; }
			public Int32 End { get; set; }
			public SGInfo() { }
		}
	}
}
