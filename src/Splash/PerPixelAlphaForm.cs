/*
 * A borderless form whose whole look comes from a 32-bit ARGB bitmap, drawn with per-pixel alpha
 * through the native calls in Win32. CreateParams adds an extended style bit when the window
 * handle is created. SetBitmap loads the bitmap into a memory device context, sizes the form to
 * the bitmap and sends the pixels to the window at its current screen position. Its opacity scales
 * the whole image. All GDI handles are freed in a finally block, even when a call throws.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

namespace FileOrganiser.Splash
{
    public class PerPixelAlphaForm : Form
    {
        public PerPixelAlphaForm()
        {
            FormBorderStyle = FormBorderStyle.None;
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // The bit is ORed in, so the base extended styles are kept.
                cp.ExStyle |= 0x00080000;
                return cp;
            }
        }

        public void SetBitmap(Bitmap bitmap)
        {
            // An opacity of 255 leaves the bitmap's own alpha values unchanged.
            SetBitmap(bitmap, 255);
        }

        public void SetBitmap(Bitmap bitmap, byte opacity)
        {
            // Only 32bpp ARGB is accepted; any other format throws before any handle is acquired.
            if (bitmap.PixelFormat != PixelFormat.Format32bppArgb)
                throw new ApplicationException("The bitmap must be 32ppp with alpha-channel.");

            IntPtr screenDc = Win32.GetDC(IntPtr.Zero);
            IntPtr memDc = Win32.CreateCompatibleDC(screenDc);
            IntPtr hBitmap = IntPtr.Zero;
            IntPtr hOldBitmap = IntPtr.Zero;

            try
            {
                hBitmap = bitmap.GetHbitmap(Color.FromArgb(0));
                // The device context's previous bitmap is saved so it can be selected back in
                // before hBitmap is deleted.
                hOldBitmap = Win32.SelectObject(memDc, hBitmap);

                Win32.Size size = new Win32.Size(bitmap.Width, bitmap.Height);
                Width = bitmap.Width;
                Height = bitmap.Height;
                Win32.Point pointSource = new Win32.Point(0, 0);
                // The current Left and Top are passed as the screen position, so the window keeps
                // its place while its size and image change.
                Win32.Point topPos = new Win32.Point(Left, Top);
                Win32.BLENDFUNCTION blend = new Win32.BLENDFUNCTION();
                blend.BlendOp = Win32.AC_SRC_OVER;
                blend.BlendFlags = 0;
                // This constant alpha multiplies every pixel's alpha: 128 draws a fully opaque
                // pixel at about half strength, and 0 makes the whole form invisible.
                blend.SourceConstantAlpha = opacity;
                blend.AlphaFormat = Win32.AC_SRC_ALPHA;

                Win32.UpdateLayeredWindow(Handle, screenDc, ref topPos, ref size, memDc, ref pointSource, 0, ref blend, Win32.ULW_ALPHA);
            }
            finally
            {
                Win32.ReleaseDC(IntPtr.Zero, screenDc);
                // hBitmap is selected out of the device context before it is deleted. The check
                // skips this when GetHbitmap threw before a handle existed.
                if (hBitmap != IntPtr.Zero)
                {
                    Win32.SelectObject(memDc, hOldBitmap);
                    Win32.DeleteObject(hBitmap);
                }
                Win32.DeleteDC(memDc);
            }
        }
    }  
}
