/*
 * Runs one background worker thread that builds thumbnails in batches and hands them to the main
 * form. The worker sleeps on an AutoResetEvent until Set is called, then raises OnBeginThumb. Next
 * it repeatedly asks OnThumbFI for a file, builds a 96x96 image and passes it to OnThumb, stopping
 * when a handler returns false, the session changes or the form closes; it then raises OnEndThumb.
 * All events go through form.Invoke, so handlers run synchronously on the UI thread while the
 * worker waits. Start must come before Join.
 */
using System;
using System.Linq;
using System.Threading;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Drawing.Imaging;
using FileOrganiser.Classes;
using FileOrganiser.Data;

namespace FileOrganiser.Threads
{
    class ThumbThread
    {
        private Thread thumbThread;
        /// <summary>
        /// Auto-reset, so each Set wakes the worker once; several Sets made while a batch is
        /// running collapse into a single extra pass.
        /// </summary>
        private AutoResetEvent thumbEvent = new AutoResetEvent(false);
        /// <summary>
        /// uiThumbSession is the requested session and uiCurrThumbSession is the one the worker is
        /// serving; starting at 1 and 0 makes the first wake-up count as a new session.
        /// </summary>
        private uint uiThumbSession = 1;
        private uint uiCurrThumbSession = 0;
        private MainForm form;

        public ThumbThread(MainForm form)
        {
            this.form = form;
        }

        #region Property
        /// <summary>
        /// the current key
        /// </summary>
        public uint ThumbSession
        {
            get { return uiThumbSession; }
        }

        /// <summary>
        /// The current session
        /// </summary>
        public uint CurrThumbSession
        {
            get { return uiCurrThumbSession; }
        }
        #endregion

        /// <summary>
        /// Only raises the requested session and does not wake the worker, so a new batch also
        /// needs Set; a running batch stops at its next check, for example requested 3 against
        /// current 2.
        /// </summary>
        public void Clear()
        {
            uiThumbSession++;
        }
        
        #region Secondary thread worker
        public void Set()
        {
            thumbEvent.Set();
        }

        public void Join()
        {
            thumbThread.Join();
        }

        public void Start()
        {
            thumbThread =
            new Thread(() =>
            {
                Imaging imaging = new Imaging();
                do
                {
                    // The worker checks IsClosing only after waking, so shutting down needs a Set
                    // before Join can return.
                    thumbEvent.WaitOne();

                    if (form.IsClosing())
                    {
                        break;
                    }

                    #region Secondary thread worker

                    ThreadOnBeginThumb();

                    while (ThreadOnThumb(imaging))
                    {
                        #region Wait
                        if (form.IsClosing())
                        {
                            break;
                        }
                        #endregion
                    }

                    ThreadOnEndThumb();
                    
                    #endregion
                }
                while (!form.IsClosing()); // Secondary thread worker
            });
            // The worker, and the Imaging instance it creates, run in a single-threaded apartment.
            thumbThread.SetApartmentState(ApartmentState.STA);
            thumbThread.Start();
        }

        public delegate void OnBeginThumbDelegate();
        public event OnBeginThumbDelegate OnBeginThumb;
        public void ThreadOnBeginThumb()
        {
            #region Failsafe
            // OnBeginThumb is raised only when the requested session changed since the last batch;
            // a repeated Set without Clear skips it but still runs the item loop.
            if (uiCurrThumbSession == uiThumbSession)
            {
                return;
            }
            #endregion

            // Adopting the session here is what lets ThreadOnThumb proceed; a Clear after this
            // point makes the two differ again and ends the loop.
            uiCurrThumbSession = uiThumbSession;

            if (null != OnBeginThumb)
            {
                form.Invoke(OnBeginThumb);
            }
        }

        public delegate FileInfoEx OnThumbFIDelegate();
        public event OnThumbFIDelegate OnThumbFI;
        public delegate bool OnThumbDelegate(FileInfoEx fie, DictionaryEx<ImageLs.EIconSize, Image> dcImages);
        public event OnThumbDelegate OnThumb;
        public bool ThreadOnThumb(Imaging imaging)
        {
            #region Failsafe
            if (uiCurrThumbSession != uiThumbSession)
            {
                return false;
            }

            if (null == OnThumb)
            {
                return false;
            }
            #endregion

            // The UI thread supplies the next file; a null result ends the batch.
            FileInfoEx fie = (FileInfoEx)form.Invoke(OnThumbFI);

            if (null != fie)
            {
                #region Generate big thumb 96x96
                DictionaryEx<ImageLs.EIconSize, Image> dcImages = null;
                // The raw thumbnail is disposed by the using block and only the resized copy
                // reaches the handler; when no thumbnail is produced, the handler receives a null
                // dictionary.
                using (Image iBig = imaging.GetFileThumb(fie.fi))
                {
                    if (null != iBig)
                    {
                        Image iBigSized = Imaging.ResizeImage(iBig, 96, 96);

                        dcImages = new DictionaryEx<ImageLs.EIconSize, Image>();
                        dcImages.Add(ImageLs.EIconSize.e96x96, iBigSized);
                    }
                }
                #endregion

                bool ret = false;

                // The handler's return value decides whether another file is requested; dcImages
                // goes to DestroyImages as soon as the handler returns, so a handler must copy any
                // image it keeps. Any exception leaves ret false, which ends the batch but not the
                // thread.
                try
                {
                    object o = form.Invoke(OnThumb, new object[] { fie, dcImages });
                    Extensions.DestroyImages(dcImages);
                    Extensions.ForceDoEvents(); // Release the ressources
                    ret = Convert.ToBoolean(o);
                }
                #region Failsafe
                catch (Exception)
                {
                }
                #endregion

                return ret;
            }

            return false;
        }

        public delegate void OnEndThumbDelegate();
        public event OnEndThumbDelegate OnEndThumb;
        public void ThreadOnEndThumb()
        {
            #region Failsafe
            if (null == OnEndThumb)
            {
                return;
            }
            #endregion

            // Raised after every batch, including batches that stopped early.
            form.Invoke(OnEndThumb);
        }
        #endregion
    }
}
