/*
 * A SplitContainer with double-buffered painting turned on for itself and both panels.
 */
using System.Windows;
using System.Windows.Forms;
using System.Reflection;

namespace FileOrganiser.Controls
{
	class SplitContainerEx : SplitContainer
	{
		public SplitContainerEx()
		{
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

			// SetStyle is protected, so reflection is used to call it on Panel1 and Panel2, which
			// are separate controls.
			MethodInfo style_setter = typeof(Control).GetMethod("SetStyle", BindingFlags.Instance | BindingFlags.NonPublic);
			object[] args = new object[] { ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true };

			style_setter.Invoke(this.Panel1, args);
			style_setter.Invoke(this.Panel2, args);
		}
	}
}
