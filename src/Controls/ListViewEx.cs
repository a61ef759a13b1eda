/*
 * A virtual-mode ListView whose items live in a separate list, with selection, cut marking and
 * sorting done through Win32 list-view messages. The control asks for each item by index through
 * RetrieveVirtualItem, so lsItems must hold an entry for every index below VirtualListSize, and
 * RemoveAt and column sorting keep that list, the virtual size, the cut indices and the selection
 * in step. Shift-clicks and the LVN_ITEMCHANGED and LVN_ODSTATECHANGED notifications are caught in
 * WndProc to keep a selection anchor and to raise OnSelectedIndicesChange. VirtualListSize can be
 * changed by writing the base class's private field through reflection and sending
 * LVM_SETITEMCOUNT directly.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Collections;

namespace FileOrganiser.Controls
{
  public class ListViewEx : ListView
  {
    public delegate void OnSelectedIndicesChangeDelegate();

    public List<ListViewItemEx> Items
    {
      get
      {
        return lsItems;
      }
    }

    /// <summary>
    /// Yields entries from this class's own list, using the indices the control reports in
    /// SelectedIndices.
    /// </summary>
    public IEnumerable<ListViewItem> SelectedItems
    {
      get
      {
        foreach (int iIndex in SelectedIndices) 
        {
          yield return Items[iIndex];
        }
      }
    }

    public enum EView
    {
      Thumbs,
      Tile,
      Icons,
      List,
      Details,
    }

    EView eView;
    /// <summary>
    /// Thumbs and Icons both map to LargeIcon, while Tile stores the value but leaves View as it
    /// was.
    /// </summary>
    public EView ViewType
    {
      get
      {
        return eView;
      }
      set
      {
        eView = value;
        switch (eView)
        {
          case EView.Thumbs:
            View = View.LargeIcon;
            break;
          case EView.Tile:
            break;
          case EView.Icons:
            View = View.LargeIcon;
            break;
          case EView.List:
            View = View.List;
            break;
          case EView.Details:
            View = View.Details;
            break;
        }
      }
    }

    private const int WM_KEYDOWN		= 0x0100;
    private const int WM_KEYUP			= 0x0101;
	    
    private const int WM_LBUTTONDOWN   =0x0201;
	    
    private const int WM_COMMAND		= 0x0111;
    private const int WM_NOTIFY		= 0x204E;
    /// <summary>
    /// LVN codes count down from LVN_FIRST, so LVN_ITEMCHANGED is -101 and LVN_ODSTATECHANGED is
    /// -115, kept unsigned to compare with NMHDR.code.
    /// </summary>
    private const uint LVN_FIRST			= (unchecked((uint)-100));
    private const uint LVN_ITEMCHANGING	= LVN_FIRST - 0;
    private const uint LVN_ITEMCHANGED	= LVN_FIRST - 1;
    private const uint LVN_ODSTATECHANGED	= LVN_FIRST - 15;

    private const int LVIF_STATE         = 0x00000008;
    private const uint LVIS_FOCUSED			= 0x0001;
    private const uint LVIS_SELECTED		= 0x0002;
    private const uint LVIS_CUT			= 0x0004;

    private const int LVM_FIRST          = 0x1000;
    private const int LVM_GETITEMCOUNT   = LVM_FIRST + 4;
    private const int LVM_GETITEM        = LVM_FIRST + 75;
    private const int LVM_SETITEMSTATE   = LVM_FIRST + 43;
    private const int LVM_SETITEMCOUNT   = LVM_FIRST + 47;

    private const int LVIF_TEXT			= 0x00000001;
    private const int LVM_GETITEMSTATE	= LVM_FIRST + 44;
    private const int LVM_GETSELECTEDCOUNT	= LVM_FIRST + 50;
    private const int LVM_GETSELECTIONMARK	= LVM_FIRST + 66;

    [StructLayoutAttribute(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    internal struct LVITEM
    {
      internal int mask;
      internal int iItem;
      internal int iSubItem;
      internal uint state;
      internal uint stateMask;
      internal IntPtr pszText;
      internal int cchTextMax;
      internal int iImage;
      internal IntPtr lParam;
      internal int iIndent;
    }

    /// <summary>
    /// LVITEM layout for 64-bit processes: for_alignment pads after stateMask so pszText starts on
    /// an 8-byte boundary; SetItemState picks this layout whenever IntPtr.Size is not 4.
    /// </summary>
    private struct LVITEM_64
    {
        internal uint mask;
        internal int iItem;
        internal int iSubItem;
        internal uint state;
        internal uint stateMask;
        internal int for_alignment;
        internal IntPtr pszText;
        internal int cchTextMax;
        internal int iImage;
        internal IntPtr lParam;
        internal int iIndent;
    }

    internal struct LVITEM_V6
    {
      internal uint mask;
      internal int iItem;
      internal int iSubItem;
      internal uint state;
      internal uint stateMask;
      internal IntPtr pszText;
      internal int cchTextMax;
      internal int iImage;
      internal IntPtr lParam;
      internal int iIndent;
      internal int iGroupID;
      internal int cColumns;
      internal IntPtr puColumns;
    }

    /// <summary>
    /// The same 64-bit padding applied to the longer version 6 item, with a second pad before
    /// puColumns.
    /// </summary>
    private struct LVITEM_V6_64
    {
        internal uint mask;
        internal int iItem;
        internal int iSubItem;
        internal uint state;
        internal uint stateMask;
        internal int for_alignment;
        internal IntPtr pszText;
        internal int cchTextMax;
        internal int iImage;
        internal IntPtr lParam;
        internal int iIndent;
        internal int iGroupID;
        internal int cColumns;
        internal int for_alignment_2;
        internal Int64 puColumns;
    }
	    
    private struct NMHDR 
    {
      public IntPtr hwndFrom;
      public IntPtr idFrom;
      public uint code;
    }

    private struct NMLISTVIEW 
    {
      public NMHDR hdr;
      public int iItem;
      public int iSubItem;
      public int uNewState;
      public int uOldState;
      public int uChanged;
      public IntPtr lParam;
    }
	    
    private struct NMLVODSTATECHANGE 
    {
      public NMHDR hdr;
      public int iFrom;
      public int iTo;
      public int uNewState;
      public int uOldState;
    }
    
    /// <summary>
    /// NMHDR.code follows two pointer-sized fields, so it sits at byte 8 in a 32-bit process and at
    /// byte 16 in a 64-bit one; WndProc reads it there before deciding which struct to unpack.
    /// </summary>
    static readonly int NmHdrCodeOffset = IntPtr.Size * 2;

    static long s_lCount = 1;

    /// <summary>
    /// Null if ListView has no private field of this name, in which case the VirtualListSize setter
    /// always uses the base property.
    /// </summary>
    static FieldInfo _internalVirtualListSizeField = typeof(ListView).GetField("virtualListSize", BindingFlags.Instance | BindingFlags.NonPublic);

    List<ListViewItemEx> lsItems = new List<ListViewItemEx>();
    /// <summary>
    /// Indices currently shown with the cut state; RemoveAt shifts them down and RefreshCut
    /// reapplies or clears them.
    /// </summary>
    List<int> lsCutItems = new List<int>();

    /// <summary>
    /// The range last reported by CacheVirtualItems; -1 means no range is known, so ItemVisible
    /// answers false.
    /// </summary>
    public int iCacheStart = -1;
    public int iCacheEnd = -1;

    /// <summary>
    /// Anchor for shift-click ranges: the last item selected without Shift held, or -1 after that
    /// item was deselected.
    /// </summary>
    int iLastSingleIndexSelected;

    public ListViewEx()
      : base()
    {
      SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
      DoubleBuffered = true;

      // The sorter only holds the sort column and order; OnColumnClick sorts lsItems with it
      // directly.
      ListViewItemSorter = new ListViewColumnSorter<ListViewItemEx>();
      VirtualMode = true;

      RetrieveVirtualItem += OnRetrieveVirtualItem;
      CacheVirtualItems += OnCacheVirtualItems;
      SearchForVirtualItem += OnSearchForVirtualItem;
      ColumnClick += OnColumnClick;
      SizeChanged += OnSizeChanged;

      VirtualItemsSelectionRangeChanged += OnVirtualItemsSelectionRangeChanged;
      SelectedIndexChanged += OnSelectedIndexChanged;
    }

    public event OnSelectedIndicesChangeDelegate OnSelectedIndicesChange;

    /// <summary>
    /// Asks the control for each item's state in turn and stops at the first whose focused bit is
    /// set, so this reports focus rather than selection.
    /// </summary>
    public bool HasSeletedItem()
    {
      for (int i = 0; i < Items.Count; i++)
      {
        if (GetItemState(i, (int)LVIS_FOCUSED) == LVIS_FOCUSED)
        {
          return true;
        }
      }
      return false;
    }

    int GetItemState(int iIndex, int iMask)
    {
      return SendMessage(LVM_GETITEMSTATE, (IntPtr)iIndex, (IntPtr)iMask).ToInt32();
    }
    
    int GetSeletedCount()
    {
      return SendMessage(LVM_GETSELECTEDCOUNT, IntPtr.Zero, IntPtr.Zero).ToInt32();
    }

    int GetSeletionMark()
    {
      return SendMessage(LVM_GETSELECTIONMARK, IntPtr.Zero, IntPtr.Zero).ToInt32();
    }

    /// <summary>
    /// stateMask picks the bits to change and state gives their new values, so CutItem passes
    /// LVIS_CUT in both to set the bit and 0 as the value to clear it. The struct is copied into an
    /// unmanaged buffer for LVM_SETITEMSTATE, and the buffer is freed in the finally block.
    /// </summary>
    void SetItemState(int iIndex, uint uiState, uint uiValue)
    {
      if (IntPtr.Size == 4)
      {
        LVITEM nvm = new LVITEM();
        nvm.mask = LVIF_STATE;
        nvm.stateMask = uiState;
        nvm.state = uiValue;
        nvm.iItem = iIndex;

        IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(nvm));
        try
        {
          Marshal.StructureToPtr(nvm, ptr, false);
          SendMessage(LVM_SETITEMSTATE, (IntPtr)iIndex, ptr);
        }
        finally { Marshal.FreeHGlobal(ptr); }
      }
      else
      {
        LVITEM_64 nvm = new LVITEM_64();
        nvm.mask = LVIF_STATE;
        nvm.stateMask = uiState;
        nvm.state = uiValue;
        nvm.iItem = iIndex;

        IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(nvm));
        try
        {
          Marshal.StructureToPtr(nvm, ptr, false);
          SendMessage(LVM_SETITEMSTATE, (IntPtr)iIndex, ptr);
        }
        finally { Marshal.FreeHGlobal(ptr); }
      }
    }

    public void RefreshCut(bool bCut)
    {
      // Walks backwards because CutItem with false removes the index from lsCutItems while the
      // loop is running.
      for (int i = lsCutItems.Count-1; i >= 0; i--) 
      {
        CutItem(lsCutItems[i], bCut);
      }
    }

    /// <summary>
    /// The list is updated alongside the control so each index appears in it at most once.
    /// </summary>
    public void CutItem(int iIndex, bool bCut)
    {
      if (bCut)
      {
        SetItemState(iIndex, LVIS_CUT, LVIS_CUT);

        if (!lsCutItems.Contains(iIndex))
        {
          lsCutItems.Add(iIndex);
        }
      }
      else
      {
        SetItemState(iIndex, LVIS_CUT, 0);

        if (lsCutItems.Contains(iIndex))
        {
          lsCutItems.Remove(iIndex);
        }
      }
    }

    protected override void WndProc(ref Message m)
    {
      int msg = m.Msg;
      if (msg == WM_LBUTTONDOWN)
      {
        // ModifierKeys must equal Shift exactly, so Shift combined with Ctrl falls through to the
        // default handling.
        if (ModifierKeys == Keys.Shift)
        {
          // The low and high words of lParam hold the client x and y; casting to short keeps
          // negative coordinates, e.g. lParam 0x00C80032 gives x 50 and y 200.
          int x = (short)m.LParam.ToInt32();
          int y = (short)(m.LParam.ToInt32() >> 16);

          ListViewHitTestInfo info = HitTest(new Point(x, y));

          if (info.Item != null)
          {
            // The anchor can point past the end after items were removed, so it is clamped to the
            // last index.
            if (iLastSingleIndexSelected >= VirtualListSize)
            {
              iLastSingleIndexSelected = VirtualListSize - 1;
            }
            if (info.Item.Index >= 0 && iLastSingleIndexSelected >= 0)
            {
              // Selects the inclusive range between anchor and clicked item in either direction,
              // e.g. anchor 7 and click 3 selects 3 to 7, then returns without calling
              // base.WndProc so the default click handling does not change the selection again.
              int iStart = Math.Min(info.Item.Index, iLastSingleIndexSelected);
              int iEnd = Math.Max(info.Item.Index, iLastSingleIndexSelected);

              SelectedIndices.Clear();
              for (int iIndex = iStart; iIndex <= iEnd; iIndex++)
              {

                SelectedIndices.Add(iIndex);
              }

              Focus();

              if (OnSelectedIndicesChange != null)
              {
                OnSelectedIndicesChange();
              }
              
              return;
            }
          }
        }
      }
      else if (msg == WM_NOTIFY)
      {
        uint uiCode = (uint)Marshal.ReadInt32(m.LParam, NmHdrCodeOffset);

        switch (uiCode)
        {
          case LVN_ITEMCHANGED:
            NMLISTVIEW pNmListView = (NMLISTVIEW)Marshal.PtrToStructure(m.LParam, typeof(NMLISTVIEW));

            // Only state changes reported for a single item, with a non-negative iItem, are
            // handled.
            if (pNmListView.iItem >= 0 && (pNmListView.uChanged & LVIF_STATE) != 0)
            {
              bool bWasSelectedBefore = ((pNmListView.uOldState & LVIS_SELECTED) == LVIS_SELECTED);
              bool bIsSelected = ((pNmListView.uNewState & LVIS_SELECTED) == LVIS_SELECTED);

              // Selections made with Shift held do not move the anchor, so repeated shift-clicks
              // all extend from the same item.
              if (ModifierKeys != Keys.Shift)
              {
                if (bIsSelected)
                {
                  iLastSingleIndexSelected = pNmListView.iItem;
                }
                else if (iLastSingleIndexSelected == pNmListView.iItem)
                {
                  iLastSingleIndexSelected = -1;
                }
              }

              if (bIsSelected != bWasSelectedBefore && OnSelectedIndicesChange != null)
              {
                OnSelectedIndicesChange();
              }

              int iCount = GetSeletedCount();
              int i = GetSeletionMark();

              bool bWasFocusedBefore = ((pNmListView.uOldState & LVIS_FOCUSED) == LVIS_FOCUSED);
              bool bIsFocused = ((pNmListView.uNewState & LVIS_FOCUSED) == LVIS_FOCUSED);

              // Keeps the Focused flag of the stored item in step with the control's focus bit.
              if (bWasFocusedBefore != bIsFocused)
              {
                Items[pNmListView.iItem].Focused = bIsFocused;
              }
            }
            break;
          case LVN_ODSTATECHANGED:
            // A whole range of items changed state at once; OnSelectedIndicesChange is raised for
            // it.
            NMLVODSTATECHANGE pNmStates = (NMLVODSTATECHANGE)Marshal.PtrToStructure(m.LParam, typeof(NMLVODSTATECHANGE));

            if (OnSelectedIndicesChange != null)
            {
              OnSelectedIndicesChange();
            }

            break;
        }
      }

      // Every message not consumed by the shift-click path reaches the base handler.
      base.WndProc(ref m);
      s_lCount++;
    }

    /// <summary>
    /// Returns false when the index is at or past the end of the list.
    /// </summary>
    public bool RemoveAt(int iIndex)
    {
      if (Items == null || iIndex >= Items.Count)
      {
        return false;
      }

      // Goes through base.VirtualListSize rather than this class's own property.
      base.VirtualListSize--;

      Items.RemoveAt(iIndex);

      lsCutItems.Remove(iIndex);
      lsCutItems.Sort();

      // Cut indices above the removed one move down by one and the cut bit moves with them, e.g.
      // cut {2, 5} with 3 removed becomes {2, 4}, with index 5 cleared and 4 set.
      for (int k = 0; k < lsCutItems.Count; k++)
      {
        if (lsCutItems[k] > iIndex)
        {
          SetItemState(lsCutItems[k], LVIS_CUT, 0);
          lsCutItems[k]--;
          SetItemState(lsCutItems[k], LVIS_CUT, LVIS_CUT);
        }
      }

      if (SelectedIndices != null && SelectedIndices.Count > 0)
      {
        // The removed index leaves the selection, then higher indices shift down; walking the
        // sorted list from the top stops at the first index not above the removed one. E.g.
        // selected {1, 4, 6} with 4 removed becomes {1, 5}.
        SelectedIndices.Remove(iIndex);

        List<int> lsIndices = new List<int>();
        foreach (int i in SelectedIndices)
        {
          lsIndices.Add(i);
        }
        lsIndices.Sort();

        for (int i = lsIndices.Count - 1; i >= 0; i--)
        {
          if (lsIndices[i] <= iIndex)
          {
            break;
          }
          lsIndices[i]--;
        }
        SelectedIndices.Clear();
        foreach (int i in lsIndices)
        {
          SelectedIndices.Add(i);
        }
      }

      return true;
    }

    internal IntPtr SendMessage(uint msg, IntPtr wparam, IntPtr lparam) { return FileOrganiser.Classes.Extensions.SendMessage(this.Handle, msg, wparam, lparam); }


    public virtual int VirtualListSize
    {
      get 
      { 
        return base.VirtualListSize;
      }
      set
      {
        // A size of 0, or no reflected field, goes through the base setter and also clears cut
        // marks and resets the anchor to 0; OnColumnClick relies on this when it sets 0.
        if (_internalVirtualListSizeField == null || value == 0)
        {
          lsCutItems.Clear();
          iLastSingleIndexSelected = 0;
          base.VirtualListSize = value;
        }
        else
        {
          if (value < 0)
          {
            throw new ArgumentException("ListViewVirtualListSizeInvalidArgument");
          }
          // Otherwise the private field is written directly and the count is sent with
          // LVM_SETITEMCOUNT once the handle exists in virtual mode outside the designer; lParam 2
          // is the LVSICF_NOSCROLL flag, which keeps the scroll position.
          _internalVirtualListSizeField.SetValue(this, value);
          if ((IsHandleCreated && VirtualMode) && !DesignMode)
          {
            this.SendMessage(LVM_SETITEMCOUNT, new IntPtr(value), new IntPtr((1 << 1)));
          }
        }
        this.Update();
      }
    }

    /// <summary>
    /// Inclusive test against the cached window; with both ends at -1 no non-negative index counts
    /// as visible.
    /// </summary>
    public bool ItemVisible(int iIndex)
    {
      return (this.iCacheStart <= iIndex) && (!(iIndex > this.iCacheEnd));
    }

    private void OnSizeChanged(object sender, EventArgs e)
    {
      // Icon-style views are repainted after a resize by an empty BeginUpdate/EndUpdate pair,
      // while Details and List views are left alone.
      if (View != View.Details && View != View.List)
      {
        ForceUpdate();
      }
    }

    private void ForceUpdate()
    {
      BeginUpdate();
      EndUpdate();
    }

    private void OnRetrieveVirtualItem(object sender,
      RetrieveVirtualItemEventArgs e)
    {
      // lsItems must hold an entry for every index below VirtualListSize, or the list indexer
      // throws.
      e.Item = Items[e.ItemIndex];
    }

    private void OnCacheVirtualItems(object sender,
      CacheVirtualItemsEventArgs e)
    {
      iCacheStart = e.StartIndex;
      iCacheEnd = e.EndIndex;
    }

    private void OnSearchForVirtualItem(object sender,
      SearchForVirtualItemEventArgs e)
    {
    }

    void OnColumnClick(Object sender, ColumnClickEventArgs e)
    {
      ListViewColumnSorter<ListViewItemEx> oListViewItemSorter = (ListViewColumnSorter<ListViewItemEx>)ListViewItemSorter;

      // Determine if clicked column is already the column that is being sorted.
      if (e.Column == oListViewItemSorter.SortColumn)
      {
        // Reverse the current sort direction for this column.
        if (oListViewItemSorter.Order == SortOrder.Ascending)
        {
          oListViewItemSorter.Order = SortOrder.Descending;
        }
        else
        {
          oListViewItemSorter.Order = SortOrder.Ascending;
        }
      }
      else
      {
        // Set the column number that is to be sorted; default to ascending.
        oListViewItemSorter.SortColumn = e.Column;
        oListViewItemSorter.Order = SortOrder.Ascending;
      }

      // Perform the sort with these new sort options.
      Items.Sort((IComparer<ListViewItemEx>)ListViewItemSorter);


      // The size drops to 0 and back so the control reloads items from the sorted list; the zero
      // step takes the base-setter path, which clears cut marks and resets the anchor, and the
      // cache range is reset so ItemVisible reports nothing until the control caches again.
      int iSize = VirtualListSize;
      VirtualListSize = 0;

      iCacheStart = -1;
      iCacheEnd = -1;

      VirtualListSize = iSize;
    }

    private void OnSelectedIndexChanged(object sender, EventArgs e)
    {
      if (OnSelectedIndicesChange != null)
      {
        OnSelectedIndicesChange();
      }
    }

    private void OnVirtualItemsSelectionRangeChanged(object sender, ListViewVirtualItemsSelectionRangeChangedEventArgs e)
    {
      int iCount = GetSeletedCount();
      int i = GetSeletionMark();

      if (OnSelectedIndicesChange != null)
      {
        OnSelectedIndicesChange();
      }
    }

    /// <summary>
    /// Adds each index one at a time up to VirtualListSize, then takes focus and raises
    /// OnSelectedIndicesChange once at the end.
    /// </summary>
    public void SelectAll()
    {
      SelectedIndices.Clear();
      for (int i = 0; i < VirtualListSize; i++)
      {
        SelectedIndices.Add(i);
      }

      Focus();

      if (OnSelectedIndicesChange != null)
      {
        OnSelectedIndicesChange();
      }
    }
	}
}
