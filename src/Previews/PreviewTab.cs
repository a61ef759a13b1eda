/*
 * Shows a picture for the current file in a tab, with a timed slideshow, zoom and best-fit modes
 * and an optional full-screen form that mirrors the view. Setting Item passes the file to the
 * image thread and signals it, and the thread's OnImage callback swaps the shown image and
 * disposes the previous one. Moving between files is left to the owner through the OnNextItem and
 * OnPrevItem events, which buttons, keys and the slideshow timer all reach. InitThread must run
 * before Item is set while the tab is visible, because the setter uses imageThread.
 */
using System;
using System.IO;

using System.Resources;

using System.Timers;
using System.Drawing;
using FileOrganiser.Forms;
using System.Windows.Forms;

namespace FileOrganiser.Previews
{
    public partial class PreviewTab : Controls.TabControlEx
    {
        /// <summary>
        /// Auto toggles depending on whether the slideshow timer exists, Start only starts it and
        /// Stop only stops it.
        /// </summary>
        public enum eSSMode 
        {
            Auto,
            Start,
            Stop
        };

        /// <summary>
        /// Returns whether the owner moved to another item; NextPic and PrevPic return false when
        /// no handler is attached.
        /// </summary>
        public delegate bool OnItemDelegate();

        public event OnItemDelegate OnNextItem;
        public event OnItemDelegate OnPrevItem;

        /// <summary>
        /// Positions captured in the constructor and again before a UI culture change, then put
        /// back in UICultureChanged before the base handler runs.
        /// </summary>
        private Point previewControlsLocation = new Point(0, 0);
        private Point btnExtendLocation = new Point(0, 0);
        private Point btnRestoreLocation = new Point(0, 0);
        private Point btnCloseLocation = new Point(0, 0);

        /// <summary>
        /// Null until InitThread runs, and the Item setter dereferences it when the tab is visible.
        /// </summary>
        public Threads.ImageThread imageThread;

        /// <summary>
        /// Lets the Item setter skip a value equal to the current file, so reassigning it does not
        /// reload the picture.
        /// </summary>
        private Data.FileInfoComparer fileInfoComparer = new Data.FileInfoComparer();

        public PreviewTab()
        {
            InitializeComponent();

            Close += new OnNotifyDelegate(OnClose);
            Extend += new OnNotifyDelegate(OnExtend);
            Restore += new OnNotifyDelegate(OnRestore);
            
            // Makes the view end 5 pixels above the control panel.
            theView.Height = pnlPreviewControls.Top - 5 - theView.Top;

            btnPlay.Visible = true;
            btnStop.Visible = false;

            previewControlsLocation = pnlPreviewControls.Location;
            btnExtendLocation = btnExtend.Location;
            btnRestoreLocation = btnRestore.Location;
            btnCloseLocation = btnClose.Location;

            btnClose.FlatAppearance.BorderSize = 0;
            btnExtend.FlatAppearance.BorderSize = 0;
            btnRestore.FlatAppearance.BorderSize = 0;
            
            // The extend button takes the restore button's slot; its designer position is kept in
            // btnExtendLocation above.
            btnExtend.Location = btnRestore.Location;

            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        public void InitThread(MainForm frmMain)
        {
            imageThread = new Threads.ImageThread(frmMain);
            imageThread.OnImage += new Threads.ImageThread.OnImageDelegate(OnImage);
            imageThread.Start();
        }

        public override void Init()
        {
            base.Init();
        }

        /// <summary>
        /// The old image is held until both views point at the new one, so neither paints a
        /// disposed image; a null image clears the view, which the Item setter uses. The
        /// full-screen view shares the same instance, so one disposal covers both.
        /// </summary>
        public bool OnImage(FileInfo fi, Image image)
        {
            Image oldImage = theView.Image;

            if (FullScreen)
            {
                frmFS.theView.Image = image;
            }

            theView.Image = image;

            if (oldImage != null) oldImage.Dispose();
            return true;
        }

        private FileInfo fi = null;
        public FileInfo Item
        {
            get
            {
                return fi;
            }
            set
            {
                // Equal files return early, which is why Preview_VisibleChanged sets null first to
                // force a reload.
                if (fileInfoComparer.Equals(fi, value) == true)
                {
                    return;
                }

                fi = value;

                // Loads only while visible; otherwise the shown image is cleared and disposed, and
                // the file is loaded on the next visibility change.
                if (fi != null && Visible == true)
                {
                    imageThread.FileInfo = fi;
                    imageThread.Set();
                }
                else
                {
                    if (theView.Image != null)
                    {
                        OnImage(fi, null);
                    }
                }
            }
        }
        /// <summary>
        /// For example, a 40-pixel control panel gives a minimum of 90.
        /// </summary>
        public int MinHeight()
        {
            return pnlPreviewControls.Height + 50;
        }

        // Overridden to check for keyboard
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Ctrl+B toggles the picture mode; other Ctrl combinations go to the base handler.
            if ((keyData & Keys.Control) == Keys.Control)
            {
                Keys k = (keyData & Keys.KeyCode);
                if (k == Keys.B)
                {
                    TriggerPictureMode();
                    return true;
                }
            }
            else
            {
                // Only the key code is tested here, so Shift or Alt with an arrow still navigates;
                // paging keys fall through to the base handler.
                switch (keyData & Keys.KeyCode)
                {
                    case Keys.Space:
                        StartStopSlideshow(PreviewTab.eSSMode.Auto);
                        return true;
                    case Keys.Left:
                    case Keys.Up:
                        PrevPic();
                        return true;
                    case Keys.Right:
                    case Keys.Return:
                    case Keys.Down:
                        NextPic();
                        return true;
                    case Keys.F11:
                        // Reuses the button handler, so F11 toggles full screen both ways.
                        btnFS_Click(null, null);
                        return true;
                    case Keys.PageUp:
                        break;
                    case Keys.PageDown:
                        break;
                    case Keys.Home:
                        break;
                    case Keys.End:
                        break;
                    default:
                        break;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void BeforeUICultureChange()
        {
            base.BeforeUICultureChange();


            previewControlsLocation = pnlPreviewControls.Location;
            btnExtendLocation = btnExtend.Location;
            btnRestoreLocation = btnRestore.Location;
            btnCloseLocation = btnClose.Location;
        }
        protected override void UICultureChanged(System.Globalization.CultureInfo newCulture)
        {
            btnRestore.Location = btnRestoreLocation;
            btnClose.Location = btnCloseLocation;
            btnExtend.Location = btnExtendLocation;

            pnlPreviewControls.Location = previewControlsLocation;

            base.UICultureChanged(newCulture);
        }

        private void btnPcLeft_Click(object sender, EventArgs e)
        {
            PrevPic();
        }

        private void btnPcRight_Click(object sender, EventArgs e)
        {
            NextPic();
        }

        private bool NextPic()
        {
            if (OnNextItem != null)
                return OnNextItem();
            return false;
        }
        private bool PrevPic()
        {
            if (OnPrevItem != null)
                return OnPrevItem();
            return false;
        }

        public delegate bool OnNextPic();

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a pool thread, so Invoke runs NextPic on the UI
        /// thread and waits for it.
        /// </summary>
        private void TimerNextPic()
        {
            this.Invoke(new OnNextPic(NextPic));
        }

        // Slideshow timer
        private void OnTimedEvent(Object source, ElapsedEventArgs e)
        {
            TimerNextPic();
        }

        private System.Timers.Timer aTimer = null;
        private FormFS frmFS;

        /// <summary>
        /// A null timer means no slideshow is running. Starting needs a picture on show or a
        /// successful move to the next item, so Auto on an empty view with no next item leaves it
        /// stopped. Focus moves to the newly shown button before the other is hidden so keyboard
        /// focus is not lost.
        /// </summary>
        public void StartStopSlideshow(PreviewTab.eSSMode eMode)
        {
            if (aTimer == null)
            {
                if 
                (
                    (eMode == PreviewTab.eSSMode.Auto || eMode == PreviewTab.eSSMode.Start) 
                    && 
                    (theView.Empty == false || NextPic() == true)
                )
                {
                    btnStop.Visible = true;
                    if (btnPlay.Focused) btnStop.Focus();

                    btnPlay.Visible = false;

                    aTimer = new System.Timers.Timer();
                    aTimer.Elapsed += new ElapsedEventHandler(OnTimedEvent);
                    // Interval is in milliseconds; the timer repeats every 5 seconds until
                    // stopped.
                    aTimer.Interval = 5 * 1000; // 5 second
                    aTimer.Start();
                }
            }
            else
            {
                if (eMode == PreviewTab.eSSMode.Auto || eMode == PreviewTab.eSSMode.Stop)
                {
                    btnPlay.Visible = true;
                    if (btnStop.Focused) btnPlay.Focus();

                    btnStop.Visible = false;

                    aTimer.Stop();
                    aTimer = null;
                }
            }
        }

        /// <summary>
        /// Zoom switches to BestFit, and any other mode switches to Zoom.
        /// </summary>
        private void TriggerPictureMode()
        {
            if (theView.SizeMode == PictureBoxEx.Mode.Zoom)
            {
                ChangePictureMode(PictureBoxEx.Mode.BestFit);
            }
            else
            {
                ChangePictureMode(PictureBoxEx.Mode.Zoom);
            }
        }

        /// <summary>
        /// Sets the full-screen view too when it is open so both stay in the same mode.
        /// </summary>
        private void ChangePictureMode(PictureBoxEx.Mode md)
        {
            if (FullScreen)
            {
                frmFS.theView.SizeMode = md;
            }

            theView.SizeMode = md;
        }

        private void btnPlay_Click(object sender, EventArgs e)
        {
            StartStopSlideshow(PreviewTab.eSSMode.Start);
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            StartStopSlideshow(PreviewTab.eSSMode.Stop);
        }

        /// <summary>
        /// A form that was hidden still exists but does not count as full screen.
        /// </summary>
        public bool FullScreen
        {
            get
            {
                return (frmFS != null && frmFS.IsHandleCreated && frmFS.Visible);
            }
        }

        /// <summary>
        /// Hiding keeps the form for reuse; a new one is made only when none exists or its handle
        /// is gone after Close. Full screen opens only when a picture is shown, and the form's keys
        /// go to ProcessCmdKey so the same shortcuts work there.
        /// </summary>
        private void btnFS_Click(object sender, EventArgs e)
        {
            if (FullScreen == true)
            {
                frmFS.Hide();
            }
            else
            {
                if (theView.Empty == false)
                {
                    if (frmFS == null || !frmFS.IsHandleCreated)
                    {
                        frmFS = new FormFS();
                        frmFS.OnProcessCmdKey += new FormFS.OnProcessCmdKeyDelegate(ProcessCmdKey);
                    }

                    if (frmFS.Visible == false)
                    {
                        // Shares the image instance, so OnImage's disposal of the old image covers
                        // the full-screen view too.
                        frmFS.theView.Image = theView.Image;
                        frmFS.WindowState = FormWindowState.Maximized;
                        frmFS.Show(this);
                    }
                }
            }
        }

        private void btnBestFit_Click(object sender, EventArgs e)
        {
            ChangePictureMode(PictureBoxEx.Mode.BestFit);
        }

        private void btnZoom_Click(object sender, EventArgs e)
        {
            ChangePictureMode(PictureBoxEx.Mode.Zoom);
        }

        private void OnClose()
        {
            Display(EMode.NONE);
        }
        private void OnRestore()
        {
            Display(EMode.DOCKED);
        }
        /// <summary>
        /// Extend docks the tab just as Restore does.
        /// </summary>
        private void OnExtend()
        {
            Display(EMode.DOCKED);
        }

        private void Preview_VisibleChanged(object sender, EventArgs e)
        {
            // Showing takes focus for keyboard shortcuts; hiding stops the slideshow.
            if (Visible == true)
            {
                Focus();
            }
            else
            {
                StartStopSlideshow(PreviewTab.eSSMode.Stop);
            }

            // Refresh the last piece of information
            if (Item != null)
            {
                // Setting null then the same file bypasses the equality check: when hidden the
                // image is cleared and freed, and when shown it is reloaded.
                FileInfo fiItem = Item;
                Item = null;
                Item = fiItem;
            }
        }

        /// <summary>
        /// Runs on Close alongside OnClose, so closing the tab also closes the full-screen form.
        /// </summary>
        private void PreviewTab_Close()
        {
            if (frmFS != null && frmFS.IsHandleCreated)
            {
                frmFS.Close();
            }
        }
    }
}
