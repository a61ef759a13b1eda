/*
 * An owner-drawn ListBox that shows an icon from its own ImageList beside each item's text, with
 * every row ItemHeightEx (36) pixels tall. Items are added as CBItem objects holding text and
 * data. The Image overloads also append the image to ILIcons, while the int overloads point at an
 * image already there. Drawing looks up the image index by item position and skips the image when
 * none is mapped or the index is out of range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using FileOrganiser.Classes;

namespace FileOrganiser.Controls
{
	class ListBoxEx : ListBox
	{
		public int ItemHeightEx = 18 * 2;
		public int ImageSize = 32;
		public int TextSize = 18;
		public ImageList ILIcons = new ImageList();
		
		/// <summary>
		/// Holds one image index per Add or Insert call, at the position given to its item. It is
		/// indexed by item position when drawing.
		/// </summary>
		private List<int> lsItemImage = new List<int>();

		public ListBoxEx()
			: base()
		{
			// Images are stored at 32x32, matching ImageSize at construction; changing the
			// ImageSize field later does not resize them.
			ILIcons.ImageSize = new Size(ImageSize, ImageSize);

			DrawMode = DrawMode.OwnerDrawVariable;
			DrawItem += new DrawItemEventHandler(DrawItemHandler);
			MeasureItem += new MeasureItemEventHandler(MeasureItemHandler);

			this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			this.DoubleBuffered = true;
			this.UpdateStyles();
		}

		public int Add(String Txt, Image Icon, Object Dt)
		{
			CBItem cbItem = new CBItem();
			cbItem.Text = Txt;
			cbItem.Data = Dt;

			int iRet = this.Items.Add(cbItem);

			// Icon-taking overloads append the image and record the item's position as its image
			// index, which only matches while every item comes with an image of its own.
			this.ILIcons.Images.Add(Icon);
			lsItemImage.Add(iRet);

			return iRet;
		}

		public int Insert(int iIndex, String Txt, Image Icon, Object Dt)
		{
			CBItem cbItem = new CBItem();
			cbItem.Text = Txt;
			cbItem.Data = Dt;

			this.Items.Insert(iIndex, cbItem);

			this.ILIcons.Images.Add(Icon);
			// The new image is last in ILIcons, so its own index is recorded at the item's
			// position, not the position itself.
			lsItemImage.Insert(iIndex, ILIcons.Images.Count - 1);

			return iIndex;
		}

		public int Add(String Txt, int imgIndex, Object Dt)
		{
			CBItem cbItem = new CBItem();
			cbItem.Text = Txt;
			cbItem.Data = Dt;

			int iRet = this.Items.Add(cbItem);

			lsItemImage.Add(imgIndex);

			return iRet;
		}

		public int Insert(int iIndex, String Txt, int imgIndex, Object Dt)
		{
			CBItem cbItem = new CBItem();
			cbItem.Text = Txt;
			cbItem.Data = Dt;

			this.Items.Insert(iIndex, cbItem);

			lsItemImage.Insert(iIndex, imgIndex);

			return iIndex;
		}

		public void Clear()
		{
			this.Items.Clear();

			this.ILIcons.Images.Clear();
			this.lsItemImage.Clear();
		}

		private void DrawItemHandler(Object sender, DrawItemEventArgs e)
		{
			if (e.Index >= Items.Count || e.Index < 0) return;
			StringFormat sf = new StringFormat();
			sf.Alignment = StringAlignment.Near;
			sf.LineAlignment = StringAlignment.Center;

			Color clrHighlight = Color.Black;
			// Selected rows get white text on the highlight background; others get black text.
			if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
			{
				clrHighlight = Color.White;
			}

			e.DrawBackground();
			e.DrawFocusRectangle();
			Rectangle rect = e.Bounds;
			rect.Inflate( -2, -2 );

			if (e.Index < lsItemImage.Count)
			{
				int imgIndex = lsItemImage[e.Index];
				if (imgIndex < ILIcons.Images.Count)
				{
					ILIcons.Draw(e.Graphics, rect.X, rect.Y, imgIndex);
				}
			}
			// Text starts a fixed 36 pixels from the left, just past the icon width, and keeps the
			// inflated width.
			rect.X = ImageSize + 4;
			using (SolidBrush brush = new SolidBrush(clrHighlight))
				e.Graphics.DrawString(Items[e.Index].ToString(), this.Font, brush, rect, sf);
			sf.Dispose();
		}

		void MeasureItemHandler(object sender, MeasureItemEventArgs e)
		{
			// Every row gets the same height.
			if ((e.Index >= Items.Count)) return;
			e.ItemHeight = ItemHeightEx;
		}

	}
}
