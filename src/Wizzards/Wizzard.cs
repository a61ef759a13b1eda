/*
 * Steps a user through a fixed sequence of wizard pages, each identified by one bit of ETab. Flow
 * stores a bitmask of steps and enables exactly the pages whose bits are set. GetPrev and GetNext
 * walk those bits by halving or doubling the current tab, skipping disabled pages.
 * RefreshInterface keeps the current page on an enabled step and shows Prev, Next or Finish to
 * match. Finish validates the page and hands Info to OnFinish subscribers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infralution.Localization;
using FileOrganiser.Data;
using FileOrganiser.Controls;


namespace FileOrganiser.Wizzards
{
	public class Wizzard : TabControlEx
    {
        /// <summary>
        /// Each page is one bit, so pages combine into a flags mask and are stepped through by
        /// doubling; BEGINOFTAB and ENDOFTAB only bound the loops and are never visited.
        /// </summary>
        public enum ETab : uint
	    {
		    NONE		    = 0,
		    BEGINOFTAB		= 0x0001,
		    MASKS		    = 0x0002,
		    ITEMS		    = 0x0004,
		    FILTERS		    = 0x0008,
		    ACTIONS		    = 0x0010,
		    SUMMARY		    = 0x0020,
		    ENDOFTAB		= 0x0040,
	    }

        public System.Windows.Forms.ImageList imageList16x16;
        public System.Windows.Forms.ImageList imageList32x32;

        private uint uiFlags;
        public SInfo Info = new SInfo(null, null, null, false);

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnPrev;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Button btnFinish;

        public delegate bool OnFinishDelegate(SInfo Info);
        private OnFinishDelegate	onFinishHandler;
        public event OnFinishDelegate OnFinish
        {
        add { onFinishHandler += value; }
        remove { onFinishHandler -= value; }
        }



		public Wizzard()	{
			InitializeComponent();

			Close += OnClose;
			Extend += OnExtend;
			Restore += OnRestore;
		}

        protected override void UICultureChanged(System.Globalization.CultureInfo newCulture)
		{
			base.UICultureChanged(newCulture);
		}

        /// <summary>
        /// Image, video and audio modes disable the masks page whatever the flags say. Other modes
        /// restore it from the MASKS bit: flags 0x06 enable it, 0x04 do not.
        /// </summary>
        protected override void ModeChange() {
            switch (Program.Mode) {
            case Program.EMode.Image:
            case Program.EMode.Video:
            case Program.EMode.Audio:
                Menu[(uint)ETab.MASKS].Enabled = false;
                break;

            default:
                Menu[(uint)ETab.MASKS].Enabled = ((ETab)((uint)ETab.MASKS & uiFlags) == ETab.MASKS);
                break;
            }
            RefreshInterface();
        }

		public void SetFocus()
		{
			this.Focus();
		}

		public override void Init()
		{
			base.Init();

            ChooseMasks CM = new ChooseMasks();
            AddTab((uint)ETab.MASKS, CM);
            CM.Init();

            ChooseItems CI = new ChooseItems();
            AddTab((uint)ETab.ITEMS, CI);
            CI.Init();

            ChooseFilters CF = new ChooseFilters();
            AddTab((uint)ETab.FILTERS, CF);
            CF.Init();

            ChooseActions CA = new ChooseActions();
            CA.Enabled = false;
            AddTab((uint)ETab.ACTIONS, CA);
            CA.Init();

            Summary SY = new Summary();
            AddTab((uint)ETab.SUMMARY, SY);
            SY.Init();

			// Finish sits where Next is, and RefreshInterface shows only one of the two.
			btnFinish.Location = btnNext.Location;
		}

        public uint Flags {
		get { return uiFlags; }
		}

        public void Flow(uint uiF)
		{
			uiFlags = uiF;

            // Visits 2, 4, 8, 16 and 32, that is, every page from MASKS to SUMMARY. For example,
            // flags 0x2C enable ITEMS, FILTERS and SUMMARY and disable the rest.
            for(uint i = (uint)ETab.MASKS; i < (uint)ETab.ENDOFTAB; i *= 2) {
                Menu[i].Enabled = ((ETab)(i & uiFlags) == (ETab)i);
            }

            RefreshInterface();
		}

		public void LoadFirst()
		{
            for (uint i = (uint)ETab.MASKS; i < (uint)ETab.ENDOFTAB; i *= 2) {
			    if (Menu[i].Enabled) {
				    LoadTab(i);
				    break;
			    }
            }
		}

		public override void LoadTab(uint uiTab)
		{
			base.LoadTab(uiTab);

			if ((ETab)Tab == ETab.SUMMARY)
			{
				// Reaching the summary forces the ITEMS bit on, and Flow then re-enables that page
				// and refreshes the buttons.
				if ((ETab)(uiFlags & (uint)ETab.ITEMS) != ETab.ITEMS)
				{
					uiFlags |= (uint)ETab.ITEMS;
					Flow(uiFlags);
				}
			}

			RefreshInterface();
		}

        public uint GetPrev() {
            // Stops above BEGINOFTAB, so from FILTERS (8) it checks ITEMS (4), then MASKS (2), and
            // returns 0 if both are disabled.
            for (uint i = Tab / 2; i > (uint)ETab.BEGINOFTAB; i /= 2) {
                if (Menu[i].Enabled)
                    return i;
            }
            return 0;
        }

        public uint GetNext() {
            // From SUMMARY (32) the first candidate is 64, which fails the bound at once, so this
            // returns 0 and Finish is shown instead of Next.
            for (uint i = Tab * 2; i < (uint)ETab.ENDOFTAB; i *= 2) {
                if (Menu[i].Enabled)
                    return i;
            }
            return 0;
        }

        public uint GetCur() {
            uint cur = Tab;
            // If the current page is disabled, the nearest enabled page forward is used, else the
            // nearest one backward; 0 means no page is enabled.
            if (!Menu[Tab].Enabled) {
                cur = GetNext();
                if (cur == 0)
                    cur = GetPrev();
            }
            return cur;
        }

		private void RefreshInterface()
		{
            if (Tab <= (uint)ETab.BEGINOFTAB || Tab >= (uint)ETab.ENDOFTAB)
                return;

            uint cur = GetCur();

            if (cur != Tab) {
                // LoadTab ends by calling RefreshInterface again, which then sets the buttons for
                // the new page.
                LoadTab(cur);
                return;
            }

            uint Prev = GetPrev();
            uint Next = GetNext();

            if (Prev == 0)
                btnPrev.Visible = false;
            else
                btnPrev.Visible = true;

            if (Next == 0) {
                btnNext.Visible = false;
                btnFinish.Visible = true;
            } else {
                btnNext.Visible = true;
                btnFinish.Visible = false;
            }
        }

		private void btnPrev_Click(object sender, EventArgs e)
		{
			LoadTab(GetPrev());
		}

		private void btnNext_Click(object sender, EventArgs e)
		{
			// Advances only when the current page reports its input as valid.
			if(Menu[Tab].Valid())
				LoadTab(GetNext());
		}

		private void btnFinish_Click(object sender, EventArgs e)
		{
			if (Menu[Tab].Valid()) {
				// With subscribers, the wizard closes only if the handler returns true; with
				// several subscribers, the result of the last one invoked decides. With none, it
				// closes at once.
				if (onFinishHandler != null) {
					if (onFinishHandler(Info) == true)
						Display(EMode.NONE);
				} else {
					Display(EMode.NONE);
				}
			}
		}

		private void OnClose()
		{
			Display(EMode.NONE);
		}

		private void OnRestore()
		{
			Display(EMode.CENTERED);
		}

		private void OnExtend()
		{
			Display(EMode.DOCKED);
		}

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {
            // Without Ctrl, Enter triggers Next or Finish and is consumed. Backspace triggers Prev
            // but still passes on to the base handling.
            if((keyData & Keys.Control) != Keys.Control) {
                if((keyData & Keys.KeyCode) == Keys.Return) {
                    if(btnNext.Visible) {
                        btnNext_Click(null, null);
                        return true;
                    } else if(btnFinish.Visible) {
                        btnFinish_Click(null, null);
                        return true;
                    }
                } else if((keyData & Keys.KeyCode) == Keys.Back) {
                    if(btnPrev.Visible) {
                        btnPrev_Click(null, null);
                    }
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each SetChildIndex call with index 0 moves that control to the front, so panel, set
        /// last, ends up frontmost.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Wizzard));
            this.btnPrev = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnFinish = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // panel
            // 
            resources.ApplyResources(this.panel, "panel");
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            // 
            // lbTitle
            // 
            resources.ApplyResources(this.lbTitle, "lbTitle");
            // 
            // btnExtend
            // 
            resources.ApplyResources(this.btnExtend, "btnExtend");
            // 
            // btnRestore
            // 
            resources.ApplyResources(this.btnRestore, "btnRestore");
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.Images.SetKeyName(0, "fileclose.png");
            this.imageList.Images.SetKeyName(1, "aim_away.png");
            this.imageList.Images.SetKeyName(2, "up.png");
            // 
            // btnPrev
            // 
            resources.ApplyResources(this.btnPrev, "btnPrev");
            this.btnPrev.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(242)))), ((int)(((byte)(251)))));
            this.btnPrev.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(157)))), ((int)(((byte)(185)))));
            this.btnPrev.Name = "btnPrev";
            this.btnPrev.UseVisualStyleBackColor = false;
            this.btnPrev.Click += new System.EventHandler(this.btnPrev_Click);
            // 
            // btnNext
            // 
            resources.ApplyResources(this.btnNext, "btnNext");
            this.btnNext.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(242)))), ((int)(((byte)(251)))));
            this.btnNext.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(157)))), ((int)(((byte)(185)))));
            this.btnNext.Name = "btnNext";
            this.btnNext.UseVisualStyleBackColor = false;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnFinish
            // 
            resources.ApplyResources(this.btnFinish, "btnFinish");
            this.btnFinish.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(242)))), ((int)(((byte)(251)))));
            this.btnFinish.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(157)))), ((int)(((byte)(185)))));
            this.btnFinish.Name = "btnFinish";
            this.btnFinish.UseVisualStyleBackColor = false;
            this.btnFinish.Click += new System.EventHandler(this.btnFinish_Click);
            // 
            // Wizzard
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(217)))), ((int)(((byte)(250)))));
            this.Controls.Add(this.btnPrev);
            this.Controls.Add(this.btnFinish);
            this.Controls.Add(this.btnNext);
            this.Name = "Wizzard";            this.Controls.SetChildIndex(this.btnExtend, 0);
            this.Controls.SetChildIndex(this.btnRestore, 0);
            this.Controls.SetChildIndex(this.btnNext, 0);
            this.Controls.SetChildIndex(this.lbTitle, 0);
            this.Controls.SetChildIndex(this.btnClose, 0);
            this.Controls.SetChildIndex(this.btnFinish, 0);
            this.Controls.SetChildIndex(this.btnPrev, 0);
            this.Controls.SetChildIndex(this.panel, 0);
            this.ResumeLayout(false);
        }
    }
}
