/*
 * PictureBox whose SizeMode adds BestFit to the five standard modes. The first five modes pass
 * straight to the base control by a cast. For BestFit, the base paints in Normal mode, and then
 * OnPaint clears the area and draws the image into the rectangle that BestFit computes. That
 * rectangle scales the image down with its aspect ratio kept, or centres it at full size when it
 * already fits. The default mode is Zoom.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FileOrganiser.Previews
{
    public class PictureBoxEx : PictureBox
    {
        /// <summary>
        /// The first five values must keep the order of PictureBoxSizeMode, because OnPaint casts
        /// one to the other.
        /// </summary>
        public enum Mode
        {
            Normal,
            StretchImage,
            AutoSize,
            CenterImage,
            Zoom,
            BestFit
        }
        Mode _Mode = Mode.Zoom;

        public new Mode SizeMode
        {
            get { return _Mode; }
            set
            {
                _Mode = value;
                Invalidate();
            }
        }
        /// <summary>
        /// Shares the other box's Image object and sets _Mode directly, which skips the Invalidate
        /// in the SizeMode setter.
        /// </summary>
        public void Copy(PictureBoxEx pbe)
        {
            Image = pbe.Image;
            _Mode = pbe._Mode;
        }
        /// <summary>
        /// Example: a 400 by 300 area and an 800 by 400 image give 300*800 &gt; 400*400, so the
        /// height becomes 400*400/800 = 200 and Y moves down by (300-200)/2 = 50. Integer division
        /// rounds toward zero.
        /// </summary>
        Rectangle BestFit(Rectangle targetArea, Image img)
        {
            // If the image is smaller than the target
            // then we will center the image in the target area instead of stretching it.
            Rectangle imageRectangle = new Rectangle(targetArea.Location, targetArea.Size);
            if (img.Width <= imageRectangle.Width && img.Height <= imageRectangle.Height)
            {
                imageRectangle.Width = img.Width;
                imageRectangle.Height = img.Height;

                imageRectangle.X += (targetArea.Width - imageRectangle.Width) / 2;
                imageRectangle.Y += (targetArea.Height - imageRectangle.Height) / 2;
            }
            // compare the width-height ratios to ensure 
            // that one isn't larger than the other.
            // we need to maintain the aspect ratio of the image
            else if (imageRectangle.Height * img.Width > imageRectangle.Width * img.Height)
            {
                imageRectangle.Height = imageRectangle.Width * img.Height / img.Width;
                imageRectangle.Y += (targetArea.Height - imageRectangle.Height) / 2;
            }
            else
            {
                imageRectangle.Width = imageRectangle.Height * img.Width / img.Height;
                imageRectangle.X += (targetArea.Width - imageRectangle.Width) / 2;
            }
            return imageRectangle;
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            if (SizeMode == Mode.BestFit)
                base.SizeMode = PictureBoxSizeMode.Normal;
            else
                base.SizeMode = (PictureBoxSizeMode)_Mode;
            base.OnPaint(e);
            // Clearing erases the image that the base drew at the top left in Normal mode.
            if (SizeMode == Mode.BestFit && Image != null)
            {
                // Clear the image area first
                e.Graphics.Clear(BackColor);

                Rectangle imgRect = BestFit(ClientRectangle, Image);

                e.Graphics.DrawImage(Image, imgRect);
            }
        }
        protected override void OnResize(EventArgs e)
        {
            // The fitted rectangle depends on ClientRectangle, so BestFit needs a full repaint on
            // every resize.
            if (SizeMode == Mode.BestFit)
                Invalidate();
            base.OnResize(e);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
        }

    }
}
