/*
 * A Panel that paints through an off-screen buffer to reduce flicker.
 */
using System.Windows.Forms;

namespace FileOrganiser.Controls
{
	public class PanelEx : Panel
	{
		public PanelEx()
		{
			SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
			base.DoubleBuffered = true;
		}
	}
}
