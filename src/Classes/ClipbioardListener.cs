using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace FileOrganiser.Classes
{
    /// <summary>
    /// Tells whether the clipboard holds a file list, and lets a window hear of clipboard changes.
    /// </summary>
    public static class ClipbioardListener
    {
        private const int WM_CLIPBOARDUPDATE = 0x031D;

        [DllImport("user32.dll")]
        private static extern bool AddClipboardFormatListener(IntPtr hwnd);

        [DllImport("user32.dll")]
        private static extern bool RemoveClipboardFormatListener(IntPtr hwnd);

        public static bool FileData
        {
            get { return Clipboard.ContainsFileDropList(); }
        }

        public static bool IsClipboardUpdated(Message m)
        {
            return m.Msg == WM_CLIPBOARDUPDATE;
        }

        public static void Register(Control c)
        {
            AddClipboardFormatListener(c.Handle);
        }

        public static void Unregister(Control c)
        {
            RemoveClipboardFormatListener(c.Handle);
        }
    }
}
