/*
 * Runs file-removal passes for the main form and reports each step to the form's UI thread through
 * events raised with form.Invoke. Start launches an STA worker that sleeps on an auto-reset event,
 * and each Set wakes it for one pass over RemoveLevels and RemoveItems. RemoveItem instead runs a
 * pass on the caller's own thread. A pass raises OnRemoveItemBegin, then OnRemoveItem from the
 * item callbacks, then OnRemoveItemEnd.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using FileOrganiser.Data;
using FileOrganiser.Classes;


namespace FileOrganiser.Threads
{
	public class RemoveThread
	{
		public delegate void OnRemoveItemBeginDelegate();
		public delegate void OnRemoveItemDelegate(List<ISortValue> lsLevels, FileInfoEx fie, object oParam);
		public delegate void OnRemoveItemEndDelegate();
		public delegate void OnProgressDelegate(string sText);


		public int RemoveSession { get { return iRemoveSession; } }

		public void Set() { RemoveEvent.Set(); }
		public void Join() { RemoveingThread.Join(); }
		public bool Removeing { get { return bRemoveing; } }
		public bool Cancel {
			get { return bCancelRemoveing; }
			set { bCancelRemoveing = value; }
		}

		/// <summary>
		/// Checked before each item in ThreadOnRemoveItems and handed to the removal routines, so a
		/// closing form counts as a cancel request.
		/// </summary>
		public bool CancelRemoveing() { return bCancelRemoveing || form.IsClosing(); }

		public List<ISortValue> RemoveLevels = new List<ISortValue>();
		public List<FileInfoEx> RemoveItems = new List<FileInfoEx>();

        /// <summary>
        /// Starts at -1 so that the first pass, which increments it in ThreadOnRemoveItemBegin,
        /// runs as session 0.
        /// </summary>
        private int iRemoveSession = -1;
        private System.Threading.Thread RemoveingThread;    // the removeing thread
        private AutoResetEvent RemoveEvent = new AutoResetEvent(false);
        private bool bRemoveing = false;
        private bool bCancelRemoveing = false;
		protected MainForm form;

		public RemoveThread(MainForm form)
		{
			this.form = form;
		}


		protected virtual void ThreadInit() {}

		public void Start()
        {
			RemoveingThread = new System.Threading.Thread(delegate()
			{
				ThreadInit();
				// The loop exits only after a wake-up that finds the form closing. To shut down,
				// the form must report closing before Set is called, then Join; otherwise the
				// worker stays blocked in WaitOne and Join waits forever.
				do
				{
					RemoveEvent.WaitOne();
					if (form.IsClosing() == true)
						break;
					ThreadOnRemoveItemBegin();
					Program.Config.fileOrganiser.DoRemoveAll(true, RemoveLevels, RemoveItems, iRemoveSession, ThreadOnRemoveItems, CancelRemoveing, null);
					ThreadOnRemoveItemEnd();
				} while (form.IsClosing() == false);
			});
			RemoveingThread.SetApartmentState(ApartmentState.STA);
			RemoveingThread.Start();
		}

		/// <summary>
		/// The parameters shadow the public lists of the same names, and the per-item callback is
		/// passed directly.
		/// </summary>
		public void RemoveItem(List<ISortValue> RemoveLevels, List<FileInfoEx> RemoveItems, bool bFiles)
        {
			ThreadOnRemoveItemBegin();
			Program.Config.fileOrganiser.DoRemove(false, RemoveLevels, RemoveItems, iRemoveSession, ThreadOnRemoveItem, CancelRemoveing, bFiles);
			ThreadOnRemoveItemEnd();
        }

		private void ThreadOnRemoveItemBegin()
        {
			iRemoveSession++;
			bRemoveing = true;
			bCancelRemoveing = false;
			form.Invoke(OnRemoveItemBegin);
        }

		public event OnRemoveItemBeginDelegate OnRemoveItemBegin;

		protected virtual void ThreadOnRemoveItems(List<ISortValue> lsLevels, List<FileInfoEx> sItems, object oParam)
		{
			try
			{
				// A null list still yields one OnRemoveItem call, with a null file and the given
				// levels.
				if (sItems == null)
				{
					ThreadOnRemoveItem(lsLevels, null, oParam);
				}
				else
				{
					foreach (FileInfoEx item in sItems)
					{
						if (CancelRemoveing())
							return;
						else
							ThreadOnRemoveItem(lsLevels, item, oParam);
					}
				}
			}
			catch (Exception) { }
		}

		public virtual void ThreadOnRemoveItem(List<ISortValue> sLevels, FileInfoEx fie, object oParam)
        {
            try {
				// Invoke blocks the worker until the UI handler returns, so items are reported one
				// at a time and in order.
				form.Invoke(OnRemoveItem, new object[] { sLevels, fie, oParam });
				Extensions.ForceDoEvents();
            }
			catch (Exception) { }
		}

		public event OnRemoveItemDelegate OnRemoveItem;

		private string sRemStatusText = "";
		protected void ThreadOnRemoveProgress(string sText)
		{
			// Only changes of text reach the UI thread: reporting "a", "a", "b" makes two Invoke
			// calls.
			if (sRemStatusText != sText)
			{
				sRemStatusText = sText;
				form.Invoke(OnRemoveProgress, new object[] { sText });
				Extensions.ForceDoEvents();
			}
		}

		public event OnProgressDelegate OnRemoveProgress;

		private void ThreadOnRemoveItemEnd()
        {
			// The cancel flag is cleared here as well, so a cancel made during one pass does not
			// carry into the next.
			bRemoveing = false;
			bCancelRemoveing = false;
			form.Invoke(OnRemoveItemEnd);
		}

		public event OnRemoveItemEndDelegate OnRemoveItemEnd;
	}
}
