/*
 * Keeps a locked list of SInfo entries and forwards their changes to one OnInfoChange handler,
 * which is copied into each new SInfo and invoked while the list lock is held. Readers walk the
 * list with an opaque position object: Reset moves it to the start, Set to the current end, and
 * GetNextInfo returns the entry there and advances it.
 */
using System;
using System.Collections.Generic;

using FileOrganiser.Masks;
using FileOrganiser.Filters;

namespace FileOrganiser
{
    public enum EChange
    {
        NEW,
        EDIT,
        DELETE,
        SELECT
    }
}

namespace FileOrganiser.Data
{
    /// <summary>
    /// Bit flags that can be combined; ALL is 1 | 2 | 4 = 7.
    /// </summary>
    public enum EInfo : uint
    {
        NONE = 0,
        MASKS = 1 << 0,
        ITEMS = 1 << 1,
        FILTERS = 1 << 2,
        ALL = MASKS | ITEMS | FILTERS
    }

    public class DataO
    {
        public delegate void OnInfoChangeDelegate(SInfo sInfo, EChange eChange, EInfo eInfo);
        public OnInfoChangeDelegate OnInfoChange;

        private List<SInfo> lsInfo = new List<SInfo>();

        public void OnChangeLanguage()
        {
            lock (lsInfo)
            {
                foreach (SInfo isInfo in lsInfo)
                {
                    // Expects every entry to have a Filter with a formatter; a null at either
                    // point throws here.
                    isInfo.Filter.GetFormatter().Refresh();
                    if (OnInfoChange != null)
                        OnInfoChange(isInfo, EChange.EDIT, EInfo.ALL);
                }
            }
        }

        public bool Empty()
        {
            bool bEmpty = true;
            lock (lsInfo)
            {
                bEmpty = (lsInfo.Count == 0);
            }
            return bEmpty;
        }

        public void AddItems(List<string> lsFiles, IMask mask, IFilter filter)
        {
            SInfo pSInfo = new SInfo(lsFiles, mask, filter, true);
            lock (lsInfo)
            {
                // Copies the handler current at this moment; reassigning DataO.OnInfoChange later
                // does not update entries already added.
                pSInfo.OnInfoChange = OnInfoChange;
                lsInfo.Add(pSInfo);
                if (OnInfoChange != null)
                    OnInfoChange.Invoke(pSInfo, EChange.NEW, EInfo.ALL);
            }
        }

        public void Clear()
        {
            lock (lsInfo)
            {
                lsInfo.Clear();
                // Handlers receive a null SInfo for this notification.
                if (OnInfoChange != null)
                    OnInfoChange.Invoke(null, EChange.DELETE, EInfo.NONE);
            }
        }

        public SInfo GetNextInfo(ref object oPosition)
        {
            SInfo sinfo = null;
            lock (lsInfo)
            {
                // A null position converts to 0. With 2 entries, position 1 returns the second
                // entry and becomes 2; position 2 returns null and stays 2.
                int iPos = Convert.ToInt32(oPosition);
                if (iPos < lsInfo.Count)
                {
                    sinfo = lsInfo[iPos];
                    oPosition = iPos + 1;
                }
            }
            return sinfo;
        }

        public void Reset(ref object oPosition)
        {
            lock (lsInfo)
            {
                oPosition = 0;
            }
        }

        public void Set(ref object oPosition)
        {
            lock (lsInfo)
            {
                // At the end position GetNextInfo returns null until AddItems appends, and then
                // returns only the newly added entries.
                oPosition = lsInfo.Count;
            }
        }
    }
}
