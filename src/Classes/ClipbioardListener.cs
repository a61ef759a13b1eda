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

        /// <summary>
        /// Only a file list that can be read counts: Mono answers ContainsFileDropList for any
        /// content, and reads another program's content as a null list, or fails to read it once
        /// this process has put a list there itself.
        /// </summary>
        public static bool FileData
        {
            get
            {
                try { return Clipboard.ContainsFileDropList() && Clipboard.GetFileDropList() != null; }
                catch (Exception) { return false; }
            }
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
