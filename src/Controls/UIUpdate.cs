/*
 * Keeps registered controls and menu items up to date by running each one's refresh handler at set
 * moments. Every handler runs whenever its item's visibility changes. Items registered with Idle
 * set to true are also refreshed on each Application.Idle pass. Context menus and drop-down menu
 * items are not refreshed on idle; they are refreshed when they open. Set adds entries to a list
 * that the idle handler walks, and no entry is ever removed from it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace FileOrganiser.Controls
{
    /// <summary>
    /// Pairs a registered item with its refresh handler; Idle chooses whether the idle loop calls
    /// that handler.
    /// </summary>
    class UIItem
    {
        public object Item { get; set; }
        public bool Idle { get; set; }
        public EventHandler OnUIUpdate { get; set; }
    }

    class UIUpdate
    {
        private List<UIItem> Items = new List<UIItem>();

        /// <summary>
        /// Each instance hooks Application.Idle once, so one instance serves all the items
        /// registered on it.
        /// </summary>
        public UIUpdate()
        {
            Application.Idle += new EventHandler(OnUpdateUI);
        }

        private void OnUpdateUI(object sender, EventArgs e)
        {
            foreach (UIItem uiItem in Items)
            {
                // Handlers run on every idle pass, so they should stay cheap. Mono raises Idle
                // once more after the main window is disposed: its items are left alone then.
                if (uiItem.OnUIUpdate != null && uiItem.Idle && !(uiItem.Item is Control && (uiItem.Item as Control).IsDisposed))
                    uiItem.OnUIUpdate(uiItem.Item, new EventArgs());
            }
        }

        public void Set(Control pItem, EventHandler pOnUIUpdate)
        {
            // Plain controls take part in the idle refresh.
            UIItem uiItem = new UIItem() { Item = pItem, OnUIUpdate = pOnUIUpdate, Idle = true };
            pItem.VisibleChanged += uiItem.OnUIUpdate;
            Items.Add(uiItem);
        }

        public void Set(ToolStrip pItem, EventHandler pOnUIUpdate)
        {
            UIItem uiItem = new UIItem() { Item = pItem, OnUIUpdate = pOnUIUpdate, Idle = true };
            pItem.VisibleChanged += uiItem.OnUIUpdate;
            Items.Add(uiItem);
        }

        public void Set(ToolStripButton pItem, EventHandler pOnUIUpdate)
        {
            UIItem uiItem = new UIItem() { Item = pItem, OnUIUpdate = pOnUIUpdate, Idle = true };
            pItem.VisibleChanged += uiItem.OnUIUpdate;
            Items.Add(uiItem);
        }

        public void Set(ContextMenuStrip pItem, EventHandler pOnUIUpdate)
        {
            // Idle is false here, so the idle loop skips this menu and it is refreshed only when
            // it becomes visible or starts opening.
            UIItem uiItem = new UIItem() { Item = pItem, OnUIUpdate = pOnUIUpdate, Idle = false };
            pItem.VisibleChanged += uiItem.OnUIUpdate;
            // The Opening event's own arguments are dropped, and the handler is called with the
            // menu as sender and empty arguments.
            pItem.Opening += delegate { uiItem.OnUIUpdate(pItem, new EventArgs()); };
            Items.Add(uiItem);
        }

        public void Set(MenuStrip pItem, EventHandler pOnUIUpdate)
        {
            UIItem uiItem = new UIItem() { Item = pItem, OnUIUpdate = pOnUIUpdate, Idle = true };
            pItem.VisibleChanged += uiItem.OnUIUpdate;
            Items.Add(uiItem);
        }

        public void Set(ToolStripMenuItem pItem, EventHandler pOnUIUpdate)
        {
            // Drop-down items are refreshed just before their submenu opens instead of on idle, so
            // the idle loop does less work.
            UIItem uiItem = new UIItem() { Item = pItem, OnUIUpdate = pOnUIUpdate, Idle = false };
            pItem.VisibleChanged += uiItem.OnUIUpdate;
            pItem.DropDownOpening += uiItem.OnUIUpdate; 
            Items.Add(uiItem);
        }
    }
}
