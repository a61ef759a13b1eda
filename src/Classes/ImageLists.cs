/*
 * Stores images in WinForms ImageLists at a fixed size with 32-bit colour, and returns the index
 * of each image. ImageL maps string keys to indexes, so an image stored under a key is added only
 * once. ImageLRem does the same with the ImageList's own keys, under a lock. ImageLs holds one
 * ImageL per icon size. Each add reads the ImageList handle first and retries once after a garbage
 * collection if adding throws.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

namespace FileOrganiser.Classes
{
	public class ImageL
	{
		private Dictionary<String, int> dcExtImage;
		private List<int> lsIndexes;
		private ImageList iL;
		private bool bUseFileThumb;

		public ImageL(int iW, int iH, bool bUFT)
		{
			dcExtImage = new Dictionary<string, int>();
			lsIndexes = new List<int>();
			iL = new ImageList();
			iL.ImageSize = new Size(iW, iH);
			iL.ColorDepth = ColorDepth.Depth32Bit;
			bUseFileThumb = bUFT;
		}

		public ImageList IL
		{
			get { return iL; }
		}

		public int AddImage(Image img, String sKey)
		{
			// A known key returns its stored index without adding anything, even if a different
			// image is passed.
			if (dcExtImage.ContainsKey(sKey))
			{
				return dcExtImage[sKey];
			}
			// At most two attempts: if adding throws, a garbage collection runs before the retry.
			// If both fail, -1 is returned and the key is not recorded, so a later add tries again.
			int iCount = iL.Images.Count;
			for (int j = 1; j <= 2; j++)
			{
				try
				{
					// Reading Handle makes the ImageList create its native handle before the image
					// goes in.
					IntPtr hdl = iL.Handle;
					iL.Images.Add(img);
					break;
				}
				catch
				{
					GC.Collect();
				}
			}
			if (iL.Images.Count == iCount) return -1;
			dcExtImage[sKey] = iL.Images.Count - 1;
			lsIndexes.Add(iL.Images.Count - 1);
			return iL.Images.Count - 1;
		}

		/// <summary>
		/// Appends without a key, so repeated calls store repeated copies.
		/// </summary>
		public int AddImage(Image img)
		{
			for (int j = 1; j <= 2; j++)
			{
				try
				{
					IntPtr hdl = iL.Handle;

					iL.Images.Add(img);
					break;
				}
				catch
				{
					GC.Collect();
				}
			}
			return iL.Images.Count - 1;
		}

		public int GetIndex(String sKey)
		{
			if (dcExtImage.ContainsKey(sKey))
			{
				return dcExtImage[sKey];
			}
			return -1;
		}

		public int Count
		{
			get { return iL.Images.Count; }
		}

		/// <summary>
		/// Keys and images are cleared together, so no stored index can point past the list.
		/// </summary>
		public void Clear()
		{
			dcExtImage.Clear();
			lsIndexes.Clear();
			iL.Images.Clear();
		}
	}

	/// <summary>
	/// Keyed variant that stores keys in the ImageList itself and locks on the ImageList; the
	/// constructor ignores its last argument.
	/// </summary>
	public class ImageLRem
	{
		private ImageList iL;

		public ImageLRem(int iW, int iH, bool bUFT)
		{
			iL = new ImageList();
			iL.ImageSize = new Size(iW, iH);
			iL.ColorDepth = ColorDepth.Depth32Bit;
		}

		public int AddImage(Image img, String sKey)
		{
			lock (iL)
			{
				if (iL.Images.ContainsKey(sKey))
				{
					return iL.Images.IndexOfKey(sKey);
				}
				else
				{
					for (int j = 1; j <= 2; j++)
					{
						try
						{
							IntPtr hdl = iL.Handle;
							iL.Images.Add(sKey, img);
							break;
						}
						catch { GC.Collect(); }
					}
					return iL.Images.Count - 1;
				}
			}
		}

		public int AddImage(Image img)
		{
			lock (iL)
			{
				for (int j = 1; j <= 2; j++)
				{
					try
					{
						IntPtr hdl = iL.Handle;
						iL.Images.Add(img);
						break;
					}
					catch { GC.Collect(); }
				}
				return iL.Images.Count - 1;
			}
		}

		public int GetIndex(String sKey)
		{
			lock (iL)
			{
				if (iL.Images.ContainsKey(sKey))
				{
					return iL.Images.IndexOfKey(sKey);
				}
				return -1;
			}
		}

		public int Count
		{
			get { return iL.Images.Count; }
		}

		public void Clear()
		{
			iL.Images.Clear();
		}
	}

	public class ImageLs
	{
		private Dictionary<EIconSize, ImageL> dcIL = new Dictionary<EIconSize, ImageL>();
		public enum EIconSize
		{
			e96x96 = 0,
			e48x48 = 1,
			e32x32 = 2,
			e16x16 = 3
		};
		/// <summary>
		/// Dictionary.Add throws if this size was already added. The default branch runs only for a
		/// cast integer outside 0 to 3.
		/// </summary>
		public bool Add(EIconSize eIS, bool bUFT)
		{
			switch (eIS)
			{
				case EIconSize.e96x96:dcIL.Add(eIS, new ImageL(96, 96, bUFT));break;
				case EIconSize.e48x48:dcIL.Add(eIS, new ImageL(48, 48, bUFT)); break;
				case EIconSize.e32x32:dcIL.Add(eIS, new ImageL(32, 32, bUFT)); break;
				case EIconSize.e16x16:dcIL.Add(eIS, new ImageL(16, 16, bUFT)); break;
				default: return false;
			}
			return true;
		}

		/// <summary>
		/// Throws KeyNotFoundException for a size that was never passed to Add.
		/// </summary>
		public ImageL this[EIconSize eIS]
		{
			get { return dcIL[eIS]; }
		}

		/// <summary>
		/// Empties each ImageL but keeps it, so every size already added stays usable.
		/// </summary>
		public void Clear()
		{
			foreach (KeyValuePair<EIconSize, ImageL> pair in dcIL)
			{
				pair.Value.Clear();
			}
		}
	}
}
