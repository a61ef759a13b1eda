/*
 * Drives the main window's preview pane over one date group holding two PNGs and a text file. It
 * opens the pane with Ctrl+P, steps with the next and previous buttons, switches between best fit
 * and zoom, runs and stops the slideshow, and goes to full screen and back. All three files share
 * one last-write time, so the first tree node holds them all. Private controls are reached by
 * name, and steps are checked against the selected row's neighbours rather than a fixed order.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FileOrganiser;
using FileOrganiser.Controls;
using FileOrganiser.Forms;
using FileOrganiser.Previews;
using Xunit;
using static FileFormation.Tests.TestProgram;

namespace FileFormation.Tests
{
    /// <summary>
    /// The preview pane on a group of two images and a text file.
    /// </summary>
    public class PreviewTests
    {
        [Fact]
        public void The_preview_shows_the_selected_file_walks_the_list_plays_a_slideshow_and_goes_full_screen()
        {
            WithMainForm(form =>
            {
                string sFolder = NewFolder();
                foreach (string sName in new[] { "a.png", "b.png" })
                {
                    new Bitmap(40, 30).Save(Path.Combine(sFolder, sName), System.Drawing.Imaging.ImageFormat.Png);
                    // The date is set after saving, because saving the PNG writes a new last-write
                    // time.
                    File.SetLastWriteTime(Path.Combine(sFolder, sName), new DateTime(2020, 5, 14, 10, 0, 0));
                }
                NewFile(sFolder, "c.txt", new DateTime(2020, 5, 14, 10, 0, 0));
                DropAndFinish(sFolder);
                WaitForTree("2020/05/14");
                ListViewEx list = Do(f => Field<ListViewEx>(f, "lsFiles"));
                PreviewTab preview = Do(f => Field<PreviewTab>(f, "previewTab"));
                TheView view = Field<TheView>(preview, "theView");
                Func<string, Button> button = sName => Field<Button>(preview, sName);
                // Wraps an index around the three rows, so name(-1) is the last row and name(3) is
                // the first.
                Func<int, string> name = i => list.Items[(i + 3) % 3].Text;
                // Selecting the only top node fills the file list, which is awaited before any row
                // is chosen.
                Do(f => { TreeView tv = Field<TreeView>(f, "tvFolders"); tv.SelectedNode = tv.Nodes[0]; });
                WaitFor(f => list.Items.Count == 3);

                // Ctrl+P shows the pane with the selected image.
                Do(f => { list.Items.Cast<ListViewItem>().First(i => i.Text == "a.png").Selected = true; Call(f, "ProcessCmdKey", new Message(), Keys.Control | Keys.P); });
                // The selected row's index is kept because the list order is not assumed; later
                // steps compare against its neighbours.
                int iA = Do(f => list.SelectedIndices[0]);
                WaitFor(f => preview.Visible && preview.Item.Name == "a.png" && view.Image != null);

                // Next and previous walk the list round; a text file shows no error.
                Do(f => button("btnPcRight").PerformClick());
                WaitFor(f => preview.Item.Name == name(iA + 1));
                // One step right and then two steps left ends one row before the start, at name(iA
                // - 1).
                Do(f => { button("btnPcLeft").PerformClick(); button("btnPcLeft").PerformClick(); });
                WaitFor(f => preview.Item.Name == name(iA - 1));

                Do(f => button("btnBestFit").PerformClick());
                Assert.Equal(PictureBoxEx.Mode.BestFit, view.SizeMode);
                Do(f => button("btnZoom").PerformClick());
                Assert.Equal(PictureBoxEx.Mode.Zoom, view.SizeMode);

                // The slideshow steps on by itself every 5 s until stopped.
                Do(f => button("btnPlay").PerformClick());
                Assert.True(Do(f => button("btnStop").Visible));
                // Play must bring the pane to name(iA), one step on from where the two left steps
                // stopped.
                WaitFor(f => preview.Item.Name == name(iA));
                Do(f => button("btnStop").PerformClick());
                // Stop must show Play again and clear the private aTimer field.
                Assert.True(Do(f => button("btnPlay").Visible && Field<object>(preview, "aTimer") == null));

                // Full screen shows the same picture, takes the pane's keys, and Escape leaves it.
                WaitFor(f => view.Image != null);
                Do(f => button("btnFS").PerformClick());
                FormFS fs = Do(f => Field<FormFS>(preview, "frmFS"));
                // The full-screen form's view must hold the very same Image object as the pane.
                Assert.True(Do(f => preview.FullScreen && fs.theView.Image == view.Image));
                // Right sent to the full-screen form steps the pane to name(iA + 1), and both
                // views must still share one image.
                Do(f => Call(fs, "ProcessCmdKey", new Message(), Keys.Right));
                WaitFor(f => preview.Item.Name == name(iA + 1) && fs.theView.Image == view.Image);
                Do(f => Call(fs, "ProcessCmdKey", new Message(), Keys.Escape));
                Assert.False(Do(f => preview.FullScreen));
            });
        }
    }
}
