/*
 * Builds preview images for files: a full copy of the file read as a picture, or the file's
 * associated icon as a fallback. It also fits an image into a fixed box. Each file is added to
 * UsedFiles while it is opened, and errors yield null.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace FileOrganiser.Classes
{
	public class Imaging
	{
		public Image GetFileIcon(System.IO.FileInfo fi)
		{
			try
			{
				UsedFiles.Add(fi);
				using (Icon i = Icon.ExtractAssociatedIcon(fi.FullName))
				{
					UsedFiles.Remove(fi);
					return i.ToBitmap();
				}
			}
			catch (Exception) { }
			UsedFiles.Remove(fi);
			return null;
		}

		public Image GetFileThumb(System.IO.FileInfo fi)
		{
			try
			{
				UsedFiles.Add(fi);
				// The copy lets the loaded image be disposed, which releases the file that
				// Image.FromFile keeps open.
				using (Image i = Image.FromFile(fi.FullName))
				{
					UsedFiles.Remove(fi);
					return new Bitmap(i, i.Size);
				}
			}
			catch (Exception) { }
			UsedFiles.Remove(fi);
			return null;
		}

		public Image GetFilePreview(System.IO.FileInfo fi)
		{
			try
			{
				Image img = GetFileThumb(fi);
				if (img == null)
					img = GetFileIcon(fi);
				return img;
			}
			catch (Exception) { }
			return null;
		}

		public static Image ResizeImage(Image img, int iW, int iH)
		{
			Image bm = null;
			if (img != null)
				try
				{
					float X = 0, Y = 0,
						fW = img.Width, fH = img.Height,
						fTW = iW, fTH = iH,
						ratioX = 1, ratioY = 1;

					// The scale is the larger of the width and height ratios, never below 1, so
					// images shrink to fit but are not enlarged. For example, 200x100 into 96x96
					// gives a ratio of 2.083 and is drawn at 96x48 at (0, 24).
					ratioX = fW / fTW;
					if (ratioX < 1f) ratioX = 1f;
					ratioY = fH / fTH;
					if (ratioY < 1f) ratioY = 1f;
					if (ratioX < ratioY)
					{
						ratioX = ratioY;
					}
					else
						ratioY = ratioX;
					bm = new Bitmap((int)fTW, (int)fTH);
					using (Graphics grfx = Graphics.FromImage(bm))
					{
						fW /= ratioX;
						fH /= ratioY;
						X = Math.Abs((fW - fTW) / 2f);
						Y = Math.Abs((fH - fTH) / 2f);

						grfx.DrawImage(img, X, Y, fW, fH);
					}
					return bm;
				}
				catch { if (bm != null) bm.Dispose(); }
			bm = new Bitmap(iW, iH);
			return bm;
		}
	}
}
