/*
 * Builds a file preview on a background STA thread and hands it to the main form. A caller sets
 * FileInfo and calls Set. The worker, blocked on an AutoResetEvent, then wakes and runs the begin,
 * image and end handlers in turn on the UI thread through form.Invoke, which waits for each to
 * finish. The loop ends only when it wakes and finds the form closing.
 */
using System.Threading;
using System.IO;
using System.Drawing;

namespace FileOrganiser.Threads
{
	public class ImageThread
	{
		private Thread		imageThread;
		private FileInfo	fi;
		private MainForm	form;
		private AutoResetEvent imageEvent = new AutoResetEvent(false);

		public ImageThread(MainForm form)
		{
			this.form = form;
		}

		public FileInfo FileInfo
		{
			get
			{
				return fi;
			}
			set
			{
				fi = value;
			}
		}
		
		public void Clear()
		{
			 FileInfo=null;
		}

		public void Set()
		{
			imageEvent.Set();
		}
		
		/// <summary>
		/// Returns only after the worker exits, which needs the form to be closing and a Set to
		/// release the wait.
		/// </summary>
		public void Join()
		{
			imageThread.Join();
		}

		public void Start()
		{
			imageThread = new Thread(new ThreadStart(delegate {
				Classes.Imaging	imaging = new Classes.Imaging();
				do {
					imageEvent.WaitOne();
					if (!form.IsClosing())
					{
						ThreadOnBeginImage();
						while (ThreadOnImage(imaging) && !form.IsClosing()) {}
						ThreadOnEndImage();
					}
				} while (!form.IsClosing());
			}));
			imageThread.SetApartmentState(ApartmentState.STA);
			imageThread.Start();
		}

		public	delegate	void OnBeginImageDelegate();
		public	delegate	void OnEndImageDelegate();
		public	delegate	bool OnImageDelegate(FileInfo fi, Image image);

		public	void		ThreadOnBeginImage()
			{
				if (beginImageHandler != null)
				{
					form.Invoke(beginImageHandler);
				}
			}

		public event OnBeginImageDelegate OnBeginImage
			{
				add
				{
					beginImageHandler +=value;
				}
				remove
				{
					beginImageHandler -=value;
				}
			}
		private OnBeginImageDelegate beginImageHandler;

		/// <summary>
		/// Passes a preview of the current FileInfo, or a null image when FileInfo is null. Every
		/// path returns false, so the loop in Start calls this once per wake.
		/// </summary>
		public bool	ThreadOnImage(Classes.Imaging imaging)
			{
				if (imageHandler == null)
					return (false);
				else
				if (FileInfo != null)
				{
					Image	image = imaging.GetFilePreview(FileInfo);
					form.Invoke(imageHandler, new object[] {FileInfo, image});
				}
				else
				{
					form.Invoke(imageHandler, new object[] {FileInfo, null});
				}
				return (false);
			}

		public event OnImageDelegate OnImage
			{
				add
				{
					imageHandler +=value;
				}
				remove
				{
					imageHandler -=value;
				}
			}
		private OnImageDelegate imageHandler;

		public	void		ThreadOnEndImage()
			{
				if (endImageHandler != null)
				{
					form.Invoke(endImageHandler);
				}
			}

		public event OnEndImageDelegate OnEndImage
			{
				add
				{
					endImageHandler +=value;
				}
				remove
				{
					endImageHandler -=value;
				}
			}
		private OnEndImageDelegate endImageHandler;
	}
}
