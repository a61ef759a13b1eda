using System;
using System.Collections.Generic;
using System.Drawing;
using FileOrganiser.Classes;
using FileOrganiser.Data;

namespace FileOrganiser.Threads
{
    /// <summary>
    /// The select thread that lists a node's files in the main window. Its sessions start at 1, so
    /// each pass gets a new session number. For a file whose extension has no icon yet, it hands
    /// the form that file's icon in every list size.
    /// </summary>
    class DisplayThread : SelectThread
    {
        private Imaging imaging;

        public DisplayThread(MainForm form) : base(form)
        {
            iSelectSession = 1;
        }

        protected override void ThreadInit()
        {
            imaging = new Imaging();
        }

        /// <summary>
        /// oParam is the caller's Imaging when the organise thread hands the file on, else null.
        /// </summary>
        public override void ThreadOnSelectItem(List<ISortValue> sLevels, FileInfoEx fie, Object oParam)
        {
            DictionaryEx<ImageLs.EIconSize, Image> dcImages = null;
            if (form.imageLists[ImageLs.EIconSize.e96x96].GetIndex(fie.fi.Extension.ToLowerInvariant()) < 0)
            {
                using (Image icon = ((oParam as Imaging) ?? imaging).GetFileIcon(fie.fi))
                {
                    dcImages = new DictionaryEx<ImageLs.EIconSize, Image>();
                    foreach (ImageLs.EIconSize eSize in Enum.GetValues(typeof(ImageLs.EIconSize)))
                    {
                        int iSize = form.imageLists[eSize].IL.ImageSize.Width;
                        dcImages.Add(eSize, Imaging.ResizeImage(icon, iSize, iSize));
                    }
                }
            }
            base.ThreadOnSelectItem(sLevels, fie, dcImages);
            Extensions.DestroyImages(dcImages);
        }
    }
}
