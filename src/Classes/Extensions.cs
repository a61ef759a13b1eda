using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using FileOrganiser.Masks;

namespace FileOrganiser.Classes
{
    /// <summary>
    /// Small helpers shared by the forms and the worker threads. ToList and Select are declared on
    /// arrays and lists, so they never clash with System.Linq where both are in scope.
    /// </summary>
    public static class Extensions
    {
        private const uint TVM_GETEDITCONTROL = 0x1100 + 15;

        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        public static List<T> ToList<T>(this T[] array)
        {
            return new List<T>(array);
        }

        public static List<R> Select<T, R>(this List<T> list, Func<T, R> selector)
        {
            List<R> result = new List<R>(list.Count);
            foreach (T item in list)
                result.Add(selector(item));
            return result;
        }

        public static List<T> Clone<T>(this List<T> list)
        {
            return new List<T>(list);
        }

        /// <summary>
        /// True when the text holds none of the invalid characters.
        /// </summary>
        public static bool ValidateInput(this string sText, string sInvalidChars)
        {
            return sText == null || String.IsNullOrEmpty(sInvalidChars) || sText.IndexOfAny(sInvalidChars.ToCharArray()) < 0;
        }

        /// <summary>
        /// Shortens the text in its middle with "..." until it fits the width in the given font.
        /// </summary>
        public static string Ellipsis(this Font font, Size size, string sText)
        {
            if (String.IsNullOrEmpty(sText) || TextRenderer.MeasureText(sText, font).Width <= size.Width)
                return sText;
            for (int iKeep = sText.Length - 1; iKeep > 0; iKeep--)
            {
                string s = sText.Substring(0, iKeep / 2) + "..." + sText.Substring(sText.Length - (iKeep - iKeep / 2));
                if (TextRenderer.MeasureText(s, font).Width <= size.Width)
                    return s;
            }
            return "...";
        }

        public static string BrowseFolder(IMask mask)
        {
            using (FolderBrowserDialog dlg = new FolderBrowserDialog())
            {
                dlg.ShowNewFolderButton = false;
                if (mask != null)
                    dlg.Description = mask.Dialog.Split('|')[0];
                return dlg.ShowDialog() == DialogResult.OK ? dlg.SelectedPath : null;
            }
        }

        public static List<string> BrowseFiles(IMask mask)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Multiselect = true;
                if (mask != null)
                    dlg.Filter = mask.Dialog;
                return dlg.ShowDialog() == DialogResult.OK ? new List<string>(dlg.FileNames) : null;
            }
        }

        /// <summary>
        /// Lets a worker thread hand its time slice on, so the UI thread can process what it was
        /// sent.
        /// </summary>
        public static void ForceDoEvents()
        {
            System.Threading.Thread.Sleep(0);
        }

        public static void DestroyImages(DictionaryEx<ImageLs.EIconSize, Image> dcImages)
        {
            if (dcImages == null)
                return;
            foreach (Image img in dcImages.Values)
                if (img != null)
                    img.Dispose();
            dcImages.Clear();
        }

        public static IntPtr GetEditControl(this TreeView tv)
        {
            return SendMessage(tv.Handle, TVM_GETEDITCONTROL, IntPtr.Zero, IntPtr.Zero);
        }
    }
}
