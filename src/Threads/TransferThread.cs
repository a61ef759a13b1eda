/*
 * Runs file transfers on a background STA thread. The caller fills the public fields (source
 * levels and items, destination levels, filter, move flag and per-item callbacks) and calls Set.
 * The worker then wakes, marks itself busy, tells the form, runs DoTransferAll with those values
 * and tells the form again when done. The loop repeats until the form is closing, and Join needs a
 * final Set so the worker can see that.
 */
using System.Collections.Generic;
using System.Threading;
using FileOrganiser.Data;
using FileOrganiser.Filters;
using System.Windows.Forms;

namespace FileOrganiser.Threads
{
	class TransferThread
	{
		private Thread				transferThread;
		public	List<ISortValue>	SrcLevels;
		public	List<FileInfoEx>	SrcItems;
		public	List<ISortValue>	DstLevels;
		public	IFilter				Filter;
		public	bool				Move;
		private	bool				bTransfering = false;
		private	bool				bCancelTransfering = false;
		protected MainForm			form;
		private AutoResetEvent transferEvent = new AutoResetEvent(false);

		public	void		Set()
			{
				transferEvent.Set();
			}

		public	void		Join()
			{
				transferThread.Join();
			}

		public bool Transfering
		{
			get
			{
				return (bTransfering);
			}
		}

		public bool Cancel
		{
			get
			{
				return (bCancelTransfering);
			}
			set
			{
				bCancelTransfering = value;
			}
		}

		/// <summary>
		/// Passed to DoTransferAll as its cancel check, so a transfer stops on request or once the
		/// form begins closing.
		/// </summary>
		public bool CancelTransfering()
		{
			return (bCancelTransfering || form.IsClosing());
		}

		public	delegate	void OnTransferItemBeginDelegate();
		public	delegate	void OnTransferItemEndDelegate();

		public	TransferThread(MainForm form)
			{
				this.form = form;
			}

		/// <summary>
		/// Runs once on the worker thread before the first wait; empty here so subclasses can fill
		/// it.
		/// </summary>
		protected virtual void ThreadInit()
			{
			}
		
		public	void		Start()
			{
				transferThread = new Thread(new ThreadStart(delegate {
						ThreadInit();
						do {
							transferEvent.WaitOne();
							if (!form.IsClosing())
							{
								ThreadOnTransferItemBegin();
								Program.Config.fileOrganiser.DoTransferAll(Move, SrcLevels, SrcItems, DstLevels, Filter, ThreadOnOrganiseItem, ThreadOnRemoveItem, CancelTransfering, null);
								ThreadOnTransferItemEnd();
							}
						} while (!form.IsClosing());
					}));
				transferThread.SetApartmentState(ApartmentState.STA);
				transferThread.Start();
			}

		/// <summary>
		/// Cancel is cleared at both begin and end, so a request left from an earlier run does not
		/// stop the next one.
		/// </summary>
		private	void		ThreadOnTransferItemBegin()
			{
				bTransfering = true;
				bCancelTransfering = false;
				form.Invoke(transferItemBeginHandler);
			}

		public event OnTransferItemBeginDelegate OnTransferItemBegin
			{
				add
				{
					transferItemBeginHandler +=value;
				}
				remove
				{
					transferItemBeginHandler -=value;
				}
			}
		private OnTransferItemBeginDelegate transferItemBeginHandler;

		public	Data.FileO.OnOrganiseItemDelegate	ThreadOnOrganiseItem;
		public	Data.FileO.OnRemoveItemDelegate		ThreadOnRemoveItem;

		private	void		ThreadOnTransferItemEnd()
			{
				bTransfering = false;
				bCancelTransfering = false;
				form.Invoke(transferItemEndHandler);
			}

		public event OnTransferItemEndDelegate OnTransferItemEnd
			{
				add
				{
					transferItemEndHandler +=value;
				}
				remove
				{
					transferItemEndHandler -=value;
				}
			}
		private OnTransferItemEndDelegate transferItemEndHandler;
	}
}
