/*
 * A tab control for the preferences. The constructor hides it on Close and docks it on Extend or
 * Restore, and Init builds the four preference tabs keyed by ETab.
 */
namespace FileOrganiser.Preferences
{
	public partial class Preferences : Controls.TabControlEx
	{
		public	enum	ETab : uint
		{
			NONE        = 0,	// None/unknown
			FORMATIONS  = 1,	// Tab Formations
			FORMATTERS  = 2,	// Tab Formatters
			MASKS       = 3,	// Tab Masks
			LICENSE     = 4,	// Tab License
		}

		public Preferences()
			{
				InitializeComponent();
				
				Close += OnClose;
				Extend += OnExtend;
				Restore += OnRestore;
			}

		void OnClose()
			{
				Display(EMode.NONE);
			}

		void OnRestore()
			{
				Display(EMode.DOCKED);
			}

		void OnExtend()
			{
				Display(EMode.DOCKED);
			}

		///<summary>Init all the tabs of the Preferences</summary>
		public	override void	Init()
			{
				base.Init();

				// Each tab is added before its Init runs; MasksPref.Init, for one, casts its
				// TabControl to Preferences.
				FormationsPref	formations = new FormationsPref();
				AddTab((uint) ETab.FORMATIONS, formations);
				formations.Init();

				FormattersPref	formatters = new FormattersPref();
				AddTab((uint) ETab.FORMATTERS, formatters);
				formatters.Init();

				MasksPref		masks = new MasksPref();
				AddTab((uint) ETab.MASKS, masks);
				masks.Init();

				LicensePref		license = new LicensePref();
				AddTab((uint) ETab.LICENSE, license);
				license.Init();
			}
	}
}
