/*
 * Drives the main window's jobs on a dropped folder: organising, listing a group's files with
 * icons and thumbnails, the wizard's items page, paste from the clipboard, remove, refresh and
 * clear. Its NewMedia adds a PNG dated into the 2020/05/14 group, so that group lists a text file
 * and an image. State is read from private fields by reflection, and anything the window does
 * later is polled with WaitFor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FileOrganiser;
using FileOrganiser.Controls;
using FileOrganiser.Wizzards;
using Xunit;
using static FileFormation.Tests.TestProgram;

namespace FileFormation.Tests
{
    /// <summary>
    /// The main window's jobs on a folder dropped on it: organise, browse a group, remove,
    /// refresh and clear.
    /// </summary>
    public class BrowseTests
    {
        /// <summary>
        /// Hides TestProgram.NewMedia within this class; the 40 by 30 bitmap gives the thumbnail
        /// view a real picture.
        /// </summary>
        private static string NewMedia()
        {
            string sFolder = TestProgram.NewMedia();
            System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(40, 30);
            bmp.Save(System.IO.Path.Combine(sFolder, "c.png"), System.Drawing.Imaging.ImageFormat.Png);
            // Organising goes by last write time, so this date puts c.png beside a.txt in
            // 2020/05/14.
            System.IO.File.SetLastWriteTime(System.IO.Path.Combine(sFolder, "c.png"), new DateTime(2020, 5, 14, 11, 0, 0));
            return sFolder;
        }

        /// <summary>
        /// The thread and its uint session are read by reflection, as neither is public.
        /// </summary>
        private static uint ThumbSession(MainForm f)
        {
            object thumbThread = Field<object>(f, "thumbThread");
            return (uint)thumbThread.GetType().GetProperty("ThumbSession").GetValue(thumbThread);
        }

        private static ListViewEx List(MainForm f)
        {
            return Field<ListViewEx>(f, "lsFiles");
        }

        [Fact]
        public void A_dropped_folder_is_organised_by_last_write_and_a_group_lists_its_files_with_icons_and_thumbnails()
        {
            WithMainForm(form =>
            {
                DropAndFinish(NewMedia());
                WaitForTree("2020/05/14", "2021/01/02");

                // Nodes[0] is the 2020 group, whose list holds a.txt and c.png.
                Do(f => { TreeView tv = Field<TreeView>(f, "tvFolders"); tv.SelectedNode = tv.Nodes[0]; });
                WaitFor(f => List(f).Items.Count == 2);
                Assert.Equal(new[] { "a.txt", "c.png" }, Do(f => List(f).Items.Cast<ListViewItem>().Select(i => i.Text).OrderBy(s => s).ToArray()));
                Assert.True(Do(f => List(f).Items.Cast<ListViewItem>().All(i => i.ImageIndex >= 0)));

                // Thumbnails view: the image gets its own picture, the text file keeps its type icon.
                Do(f => Field<ToolStripMenuItem>(f, "thumbToolStripMenuItem").PerformClick());
                // Every item carries the thread's current session once the thumbnail pass has
                // reached it.
                WaitFor(f => List(f).Items.Cast<ListViewItemEx>().All(i => i.ThumbSession == ThumbSession(f)));
                Dictionary<string, int> dcIndex = Do(f => List(f).Items.Cast<ListViewItem>().ToDictionary(i => i.Text, i => i.ImageIndex));
                Assert.NotEqual(dcIndex["a.txt"], dcIndex["c.png"]);
                // The text file's index is the .txt extension icon in the 96x96 list, not a
                // picture of its own.
                Assert.Equal(dcIndex["a.txt"], Do(f => f.imageLists[FileOrganiser.Classes.ImageLs.EIconSize.e96x96].GetIndex(".txt")));
            });
        }

        [Fact]
        public void Files_pasted_or_dropped_on_the_wizard_items_page_become_its_items_and_it_moves_on()
        {
            WithMainForm(form =>
            {
                string sFolder = NewMedia();
                Wizzard wz = Do(f => Field<Wizzard>(f, "Wizz"));
                // Flow sets the pages the wizard walks through; LoadTab opens the items page.
                Do(f => { wz.Flow((uint)(Wizzard.ETab.ITEMS | Wizzard.ETab.FILTERS | Wizzard.ETab.SUMMARY)); wz.LoadTab((uint)Wizzard.ETab.ITEMS); });
                Control btnDrop = Do(f => Field<Control>(wz.Menu[(uint)Wizzard.ETab.ITEMS], "btnDrop"));
                DataObject data = new DataObject(DataFormats.FileDrop, new[] { sFolder });
                // OnDragDrop is called by reflection with a built FileDrop, as no real drag takes
                // place.
                Do(f => Call(btnDrop, "OnDragDrop", new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy)));
                Assert.Equal(new[] { sFolder }, wz.Info.ToArray());
                Assert.Equal((uint)Wizzard.ETab.FILTERS, Do(f => wz.Tab));
                // The filters page's groups are laid out again when it is resized: the last header keeps to its bottom.
                Control ac = Do(f => Field<Control>(wz.Menu[(uint)Wizzard.ETab.FILTERS], "ac"));
                // The page is 60 pixels taller, and the last header must end at its new bottom.
                Do(f => ac.Height += 60);
                Assert.Equal(Do(f => ac.Height), Do(f => ac.Controls.OfType<Button>().Max(b => b.Bottom)));

                // The clipboard holds one file, so after the paste Info holds that file alone.
                Do(f => { wz.LoadTab((uint)Wizzard.ETab.ITEMS); Clipboard.SetFileDropList(new System.Collections.Specialized.StringCollection { sFolder + "/a.txt" }); });
                Button btnPaste = Do(f => Field<Button>(wz.Menu[(uint)Wizzard.ETab.ITEMS], "btnLoadPaste"));
                WaitFor(f => btnPaste.Enabled);
                Do(f => btnPaste.PerformClick());
                Assert.Equal(new[] { sFolder + "/a.txt" }, wz.Info.ToArray());
            });
        }

        [Fact]
        public void Paste_takes_the_programs_own_cut_and_nothing_from_text_another_program_copied()
        {
            WithMainForm(form =>
            {
                string sFile = NewMedia() + "/a.txt";
                Wizzard wz = Do(f => Field<Wizzard>(f, "Wizz"));
                ToolStripButton btnPaste = Do(f => Field<ToolStripButton>(f, "toolStripButtonPaste"));
                // A file put in scCBFiles and OnSelectItemCutEnd stand for a cut made in the
                // program.
                Do(f => { Field<System.Collections.Specialized.StringCollection>(f, "scCBFiles").Add(sFile); Call(f, "OnSelectItemCutEnd"); });
                WaitFor(f => btnPaste.Enabled);
                Do(f => btnPaste.PerformClick());
                Assert.Equal(new[] { sFile }, wz.Info.ToArray());

                // xclip, run as another process, puts plain text on the X clipboard.
                using (System.Diagnostics.Process xclip = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("xclip", "-selection clipboard") { UseShellExecute = false, RedirectStandardInput = true }))
                {
                    xclip.StandardInput.Write("hello");
                    xclip.StandardInput.Close();
                    xclip.WaitForExit();
                }
                WaitFor(f => !btnPaste.Enabled);
                // Ctrl+V returns false when the clipboard holds only text.
                Assert.False((bool)Do(f => { List(f).Focus(); return Call(f, "ProcessCmdKey", new Message(), Keys.Control | Keys.V); }));
                Control page = Do(f => { wz.LoadTab((uint)Wizzard.ETab.ITEMS); return wz.Menu[(uint)Wizzard.ETab.ITEMS]; });
                // The handler is called directly, since the button may be disabled; Info keeps the
                // cut file and the page stays on items.
                Do(f => Call(page, "btnLoadPaste_Click", page, EventArgs.Empty));
                Assert.Equal(new[] { sFile }, wz.Info.ToArray());
                Assert.Equal((uint)Wizzard.ETab.ITEMS, Do(f => wz.Tab));
            });
        }

        [Fact]
        public void Remove_takes_a_file_off_the_list_and_an_emptied_group_off_the_tree_Refresh_rebuilds_Clear_empties()
        {
            WithMainForm(form =>
            {
                DropAndFinish(NewMedia());
                WaitForTree("2020/05/14", "2021/01/02");
                Do(f => { TreeView tv = Field<TreeView>(f, "tvFolders"); tv.SelectedNode = tv.Nodes.Cast<TreeNode>().First(n => n.Text == "2021"); });
                WaitFor(f => List(f).Items.Count == 1);

                // Remove(false) takes the only file off the 2021 group, which empties it.
                Do(f => { List(f).Items[0].Selected = true; List(f).Focus(); Call(f, "Remove", false); });
                WaitFor(f => List(f).Items.Count == 0 && Tree().Count == 1);
                Assert.Equal(new[] { "2020/05/14" }, Tree());

                // Refresh organises the stored items again: the file is still on disk.
                Post(f => Field<ToolStripMenuItem>(f, "refreshToolStripMenuItem").PerformClick());
                // Refresh asks first; Yes lets it organise the stored items again.
                Answer(DialogResult.Yes);
                WaitForTree("2020/05/14", "2021/01/02");

                Post(f => Field<ToolStripMenuItem>(f, "clearToolStripMenuItem").PerformClick());
                Answer(DialogResult.Yes);
                WaitForTree();
                // Clear empties the stored items as well as the tree.
                Assert.True(Program.Config.dataOrganiser.Empty());
            });
        }
    }
}
