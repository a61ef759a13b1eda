/*
 * Bundles a list of file paths with the mask and filter that apply to them, and reports each
 * change of items, mask or filter through OnInfoChange, naming the changed part with an EInfo
 * flag. DataO builds these and assigns OnInfoChange only after construction, so the setters called
 * from the constructor raise no event.
 */
using System.Collections;
using System.Collections.Generic;

using FileOrganiser.Masks;
using FileOrganiser.Filters;

namespace FileOrganiser.Data
{
    public class SInfo : IEnumerable<string>
    {
        public DataO.OnInfoChangeDelegate OnInfoChange;

        private IMask iMask = null;
        private IFilter iFilter = null;

        /// <summary>
        /// When true, the Mask and Filter setters store a Clone of the given object, so later edits
        /// to the caller's instance do not reach this one.
        /// </summary>
        private bool bClone = true;

        private List<string> lsItems = new List<string>();
        
        public int ItemsCount
        {
            get
            {
                if (lsItems == null)
                    return 0;
                return lsItems.Count;
            }
        }

        #region Ctor

        public SInfo(List<string> lsFiles, IMask mask, IFilter filter, bool bClone)
        {
            // A null list keeps the empty list made by the field initialiser.
            if (lsFiles != null)
                lsItems = lsFiles;
            // Must be set before Mask and Filter below, whose setters read it to decide whether to
            // clone.
            this.bClone = bClone;
            Mask = mask;
            Filter = filter;
        }

        #endregion

        public List<string> Items
        {
            set
            {
                // Stores the caller's list itself, not a copy, and accepts null, which ItemsCount
                // then reports as 0.
                lsItems = value;
                if (OnInfoChange != null)
                    OnInfoChange.Invoke(this, EChange.EDIT, EInfo.ITEMS);
            }
        }

        #region IEnumerable<string> Members

        private IEnumerator<string> Enumerator()
        {
            // With a null list this returns null, so the instance must not be enumerated in that
            // state.
            if (lsItems == null)
                return null;
            return lsItems.GetEnumerator();
        }
        public IEnumerator<string> GetEnumerator()
        {
            return this.Enumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.Enumerator();
        }

        #endregion

        #region Mask, Filter Props

        public IMask Mask
        {
            get
            {
                return iMask;
            }
            set
            {
                if (value == null)
                    iMask = null;
                else if (bClone)
                    iMask = (IMask)value.Clone();
                else
                    iMask = value;
                if (OnInfoChange != null)
                    OnInfoChange.Invoke(this, EChange.EDIT, EInfo.MASKS);
            }
        }

        public IFilter Filter
        {
            get
            {
                return iFilter;
            }
            set
            {
                if (value == null)
                    iFilter = null;
                else if (bClone)
                    iFilter = (IFilter)value.Clone();
                else
                    iFilter = value;
                if (OnInfoChange != null)
                    OnInfoChange.Invoke(this, EChange.EDIT, EInfo.FILTERS);
            }
        }
        #endregion
    }

}
