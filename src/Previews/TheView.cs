using FileOrganiser.Previews;

namespace FileOrganiser.Forms
{
    /// <summary>
    /// The picture of the preview pane and of the full-screen window.
    /// </summary>
    public class TheView : PictureBoxEx
    {
        public bool Empty
        {
            get { return Image == null; }
        }
    }
}
