/*
 * Runs a long-lived STA worker that waits on an auto-reset event, then runs one selection pass
 * through Program.Config.fileOrganiser.DoSelectAll and sends each item and progress text back to
 * the MainForm's UI thread with Invoke. Callers fill SelectLevels and SelectItems, then call Set
 * to wake the worker; every pass is bracketed by the OnSelectItemBegin and OnSelectItemEnd
 * callbacks. Cancellation is polled through CancelSelecting, which also reports a closing form.
 * The loop stops only after a wake-up once the form is closing, so Set is needed after closing for
 * Join to return.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using FileOrganiser.Data;
using System.Windows.Forms;

namespace FileOrganiser.Threads
{
    class SelectThread
    {
        private Thread selectingThread;
        /// <summary>
        /// Several Set calls made before the worker waits again collapse into a single pass.
        /// </summary>
        private AutoResetEvent selectEvent = new AutoResetEvent(false);

        #region Select

        public List<ISortValue> SelectLevels = null;
        public List<FileInfoEx> SelectItems = null;

        public int CurrentCount { get { return iCurrentCount; }}
        public int SelectSession { get { return iSelectSession; } }

        public delegate void OnSelectItemBeginDelegate();
        public OnSelectItemBeginDelegate OnSelectItemBegin;

        /// <summary>
        /// Session number handed to DoSelectAll with each pass.
        /// </summary>
        protected int iSelectSession = -1;
        private int iCurrentCount = 0;
        private String sRemStatusText = "";

        /// <summary>
        /// True from the begin callback until the end callback.
        /// </summary>
        private bool bSelecting = false;
        private bool bCancelSelecting = false;

        public void Set()
        {
            selectEvent.Set();
        }

        public void Join()
        {
            selectingThread.Join();
        }

        protected MainForm form;

        public bool Selecting
        {
            get { return bSelecting; }
        }

        public bool Cancel
        {
            get { return bCancelSelecting; }
            set { bCancelSelecting = value; }
        }

        /// <summary>
        /// Passed to DoSelectAll as its cancel test, so both the Cancel flag and form closing stop
        /// a pass.
        /// </summary>
        public bool CancelSelecting()
        {
            return bCancelSelecting || form.IsClosing();
        }

        #endregion

        public SelectThread(MainForm form)
        {
            this.form = form;
        }

        protected virtual void ThreadInit()
        {
        }

        public void Start()
        {
            selectingThread = new Thread(() =>
            {
                // Hook that runs once on the worker thread before the first wait.
                ThreadInit();
                do
                {
                    // Going to wait for event
                    selectEvent.WaitOne();

                    if (!form.IsClosing())
                    {
                        // Start selecting
                        ThreadOnSelectItemBegin();
                        // Items come back in batches through ThreadOnSelectItems.
                        Program.Config.fileOrganiser.DoSelectAll(SelectLevels, SelectItems, false, iSelectSession, ThreadOnSelectItems, CancelSelecting, null);
                        // End of selecting
                        ThreadOnSelectItemEnd();
                    }

                } while (!form.IsClosing());
            });
            // This is absolutely necessary
            selectingThread.SetApartmentState(ApartmentState.STA);
            selectingThread.Start();
        }

        protected virtual void ThreadOnSelectItems(List<FileInfoEx> sItems, Object oParam)
        {
            try
            {
                // The count restarts for each batch; the third of ten items reports progress "3
                // 10". An exception silently ends the rest of the batch.
                iCurrentCount = 0;
                foreach (FileInfoEx fie in sItems)
                {
                    iCurrentCount++;
                    ThreadOnSelectItem(null, fie, oParam);
                    ThreadOnSelectProgress(iCurrentCount + " " + sItems.Count);
                }
            }
            catch (Exception e) { }
            // Selecting done
        }

        public delegate void OnProgressDelegate(String sText);

        private OnProgressDelegate selectProgress;

        public event OnProgressDelegate OnSelectProgress
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                selectProgress += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                selectProgress -= value;
            }
        }

        #region ThreadParent
        
        public FileO.OnSelectItemDelegate OnSelectItem;
        public delegate void OnSelectItemEndDelegate();
        public OnSelectItemEndDelegate OnSelectItemEnd;

        private void ThreadOnSelectItemBegin()
        {
            // New Select session (before searching)
            if(iSelectSession>0)
                iSelectSession++;

            bSelecting = true;
            // Clears any earlier cancel so it cannot stop the new pass.
            bCancelSelecting = false;

            // Invoke blocks the worker until the UI handler returns.
            form.Invoke(new OnSelectItemBeginDelegate(OnSelectItemBegin));
        }

        public virtual void ThreadOnSelectItem(List<ISortValue> sLevels, FileInfoEx fie, Object oParam)
        {
            try
            {
                // The levels argument is not forwarded; null is passed in its place.
                form.Invoke(new FileO.OnSelectItemDelegate(OnSelectItem), new Object[] { null, fie, oParam });
                Classes.Extensions.ForceDoEvents();
            }
            catch (Exception e) { }
        }

        protected void ThreadOnSelectProgress(String sText)
        {
            // Only a text different from the last one sent is marshalled, so repeated identical
            // texts cost no Invoke.
            if ((selectProgress != null) && (sRemStatusText != sText))
            {
                sRemStatusText = sText;
                form.Invoke(new OnProgressDelegate(selectProgress), new Object[] { sText });
                Classes.Extensions.ForceDoEvents();
            }
        }

        private void ThreadOnSelectItemEnd()
        {
            // Flags are cleared before the end callback, so its handler already sees Selecting as
            // false.
            bSelecting = false;
            bCancelSelecting = false;
            form.Invoke(new OnSelectItemEndDelegate(OnSelectItemEnd));
        }
        #endregion
    }
}
