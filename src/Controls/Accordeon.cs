/*
 * Stacks groups, each a header button over a ListBoxEx of items, and expands one group at a time
 * into the space between the headers above and below it. Add creates a group the first time its
 * tag is seen and appends later items to it. Header clicks, SetGroup, SetSelection, Add and
 * resizes all lay out through OnGroupClick. SelectedIndexChanged keeps one selection across all
 * lists, colours that group's header and raises OnSelectionChange; a double click raises
 * OnDblClick.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using FileOrganiser.Classes;

namespace FileOrganiser.Controls
{
    public partial class Accordeon : UserControl
    {
        public delegate void OnSelectionChangeDelegate(Accordeon a);
        public event OnSelectionChangeDelegate OnSelectionChange;

        public delegate void OnDblClickDelegate(Accordeon a);
        public event OnDblClickDelegate OnDblClick;

        /// <summary>
        /// Pairs a group's header button, whose Tag holds the group tag, with its item list.
        /// </summary>
        private class SAInfo
        {
            public Button button { get; set; }
            public ListBoxEx listbox { get; set; }
        } ;

        private int ItemHeight = 20;
        /// <summary>
        /// With -1, controls start one pixel outside the top-left edge and widths come to
        /// this.Width - 2*(-1) - 2 = this.Width, so child borders overlap the control's own border.
        /// </summary>
        private int padding = -1;
        private int ButtonHeight = 30;

        private List<SAInfo> list = new List<SAInfo>();

        /// <summary>
        /// current is the expanded group and selected is the group whose list holds the selected
        /// item; the two can differ.
        /// </summary>
        private SAInfo current;
        private SAInfo selected;

        public Accordeon()
        {
            InitializeComponent();
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        }

        /// <summary>
        /// Clears the selection and raises OnSelectionChange before disposing, so a listener that
        /// calls GetSelection gets null.
        /// </summary>
        public void Clear()
        {
            current = null;
            if (selected != null) selected.listbox.SelectedIndex = -1;
            selected = null;
            if (OnSelectionChange != null) OnSelectionChange.Invoke(this);
            foreach (SAInfo si in list) { si.button.Dispose(); si.listbox.Dispose(); }
            list.Clear();
            this.Controls.Clear();
        }

        /// <summary>
        /// Places headers downward from the top through the clicked one, then upward from the
        /// bottom until it is reached, and gives the clicked list the gap between. Example: padding
        /// -1, ButtonHeight 30, Height 285, three groups, and the second is clicked. Headers land
        /// at y -1 and 28, so ytop is 57. From the bottom, the third header goes to 284 - 29 = 255.
        /// The list sits at 58 with height 255 - 58 = 197.
        /// </summary>
        private void OnGroupClick(object sender, EventArgs e)
        {
            // A click on the header that is already expanded changes nothing.
            if (current != null && current.button == sender) return;
            // A null sender, as from Add or a resize, lays out again around the current group.
            if (sender == null && current != null) sender = current.button;
            SAInfo oldCurrent = current;
            int yy = padding;
            for (int i = 0; i < list.Count; i++)
            {
                list[i].button.Location = new Point(padding, yy);
                list[i].button.Width = this.Width - 2 * padding - 2;
                // Stepping by Height - 1 overlaps neighbouring headers by one pixel so their
                // borders merge.
                yy += list[i].button.Height - 1;
                list[i].listbox.Location = new Point(padding, yy);
                list[i].listbox.Visible = false;
                list[i].listbox.Width = this.Width - 2 * padding - 2;
                list[i].listbox.Height = 0;

                // Stop once the clicked header is placed; the groups after it are stacked by the
                // bottom-up pass.
                if (list[i].button == sender)
                {
                    current = list[i];
                    break;
                }
            }
            int ytop = yy;
            yy = this.Height - padding - 2;
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (list[i].button == sender) break;

                list[i].listbox.Location = new Point(padding, yy);
                list[i].listbox.Visible = false;
                list[i].listbox.Width = this.Width - 2 * padding - 2;
                list[i].listbox.Height = padding;

                yy -= list[i].button.Height - 1;
                list[i].button.Location = new Point(padding, yy);
                list[i].button.Width = this.Width - 2 * padding - 2;
            }
            int ybottom = yy;
            current.listbox.Location = new Point(padding, ytop + 1);
            current.listbox.Height = ybottom - (ytop + 1);
            current.listbox.Visible = true;

            // When a different group opens and it already has a selection, scroll so the selected
            // item is at the top.
            if (current.listbox.SelectedIndex >= 0 && oldCurrent != null && oldCurrent != current)
            {
                current.listbox.TopIndex = current.listbox.SelectedIndex;
            }
        }

        public List<object> Groups
        {
            get { return list.Select(x => x.button.Tag); }
        }

        /// <summary>
        /// Matches groups by Tag == sGroupTag; without an imageList, or with an index past its end,
        /// nothing changes.
        /// </summary>
        public void SetGroupImage(string sGroupTag, int index)
        {
            if (imageList == null || index >= imageList.Images.Count) return;
            foreach(SAInfo si in list)
            {
                if (si.button.Tag == sGroupTag)
                {
                    si.button.Image = imageList.Images[index];
                }
            }
        }

        public void SetGroup(object sGroupTag)
        {
            foreach (SAInfo si in list)
            {
                if (si.button.Tag == sGroupTag)
                {
                    OnGroupClick(si.button, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Searches every group's CBItem entries for one whose Data == oItemTag, then selects it
        /// and expands its group.
        /// </summary>
        public void SetSelection(object oItemTag)
        {
            if (selected != null && selected.listbox.SelectedItem == oItemTag) return;
            foreach (SAInfo si in list)
            {
                foreach (CBItem cb in si.listbox.Items)
                {
                    if (cb.Data == oItemTag)
                    {
                        // Setting SelectedItem fires SelectedIndexChanged, which clears the other
                        // lists, updates selected and raises OnSelectionChange.
                        si.listbox.SelectedItem = cb;
                        OnGroupClick(si.button, new EventArgs());
                        // This break ends only this group's item loop; later groups are still
                        // searched.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when no group holds a selection or its index is outside the items.
        /// </summary>
        public object GetSelection()
        {
            if (selected == null) return null;
            if (selected.listbox == null) return null;
            if (selected.listbox.SelectedIndex < 0 || selected.listbox.SelectedIndex >= selected.listbox.Items.Count)
            {
                return null;
            }

            return ((CBItem)selected.listbox.SelectedItem).Data;
        }

        /// <summary>
        /// An item whose group tag == an existing one joins that group; otherwise a new header and
        /// list are built with this item as the first entry.
        /// </summary>
        public void Add(string sGroupName, object sGroupTag, string sItemName, object sItemTag, int image)
        {
            foreach (SAInfo si in list)
            {
                if (si.button.Tag == sGroupTag)
                {
                    si.listbox.Add(sItemName, image, sItemTag);
                    return;
                }
            }

            Button button = new Button();
            button.BackColor = System.Drawing.Color.FromArgb(238, 242, 251);
            button.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            button.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            button.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            button.Text = sGroupName;
            button.Tag = sGroupTag;
            button.Height = ButtonHeight;
            button.Click += new EventHandler(OnGroupClick);

            ListBoxEx listbox = new ListBoxEx();
            listbox.ItemHeightEx = ItemHeight;
            listbox.ImageSize = 16;
            listbox.SelectedIndexChanged += new EventHandler(SelectedIndexChanged);
            listbox.DrawMode = DrawMode.OwnerDrawVariable;
            listbox.DoubleClick += new EventHandler(DblClick);
            listbox.ILIcons = imageList;
            listbox.Add(sItemName, image, sItemTag);
            listbox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            listbox.Visible = false;
            listbox.IntegralHeight = false;

            SAInfo siNew = new SAInfo();
            siNew.button = button;
            siNew.listbox = listbox;

            list.Add(siNew);

            this.Controls.Add(button);
            this.Controls.Add(listbox);

            // The first group added becomes the expanded one, so the layout below has a group to
            // open.
            if (current == null)
            {
                current = siNew;
            }

            OnGroupClick(null, new EventArgs());
        }

        private void Accordeon_Resize(object sender, EventArgs e)
        {
            // Only lays out once a group exists, because the layout sizes current's list.
            if (current != null) OnGroupClick(null, new EventArgs());
        }

        private void DblClick(object sender, EventArgs e)
        {
            if (OnDblClick != null) OnDblClick.Invoke(this);
        }

        private void SelectedIndexChanged(object sender, EventArgs e)
        {
            // Setting the other lists to -1 below re-enters this handler; those calls and any
            // deselection stop here.
            if (((ListBoxEx)sender).SelectedIndex < 0) return;
            foreach (SAInfo si in list)
            {
                if (sender != si.listbox)
                {
                    si.listbox.SelectedIndex = -1;
                    si.button.BackColor = Color.FromArgb(238, 242, 251);
                }
                else
                {
                    // The header of the group holding the selection gets a darker colour, and all
                    // other headers go back to the default colour.
                    si.button.BackColor = Color.FromArgb(179, 202, 224);
                    selected = si;
                    if (OnSelectionChange != null) OnSelectionChange.Invoke(this);
                }
            }
        }

        /// <summary>
        /// Focuses the expanded group's list, or its header if it has no list; it does nothing
        /// while no group exists.
        /// </summary>
        public void SetFocus()
        {
            if (current != null)
            {
                if (current.listbox != null)
                {
                    current.listbox.Focus();
                }
                else if (current.button != null)
                {
                    current.button.Focus();
                }
            }
        }
    }
}
