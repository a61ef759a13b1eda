/*
 * Exercises FileO without any window, by adding, removing and transferring files and groups that
 * are addressed by lists of level values. Organise feeds FileO folder or file paths, a mask and
 * the default filter. For each file passed to the callback, it records in dcLevels the levels that
 * file was placed under, keyed by file name. The tests then select, remove and transfer items
 * through those level lists and count what is left under a given level path. xUnit builds a new
 * instance for each test, so fileO and dcLevels start empty every time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FileOrganiser;
using FileOrganiser.Classes;
using FileOrganiser.Data;
using FileOrganiser.Filters;
using Xunit;

namespace FileFormation.Tests
{
    public class OrganiseTests
    {
        /// <summary>
        /// One FileO per test. dcLevels holds each file's level list by name, and a later file with
        /// the same name replaces the earlier entry.
        /// </summary>
        private readonly FileO fileO = new FileO();
        private readonly Dictionary<string, List<ISortValue>> dcLevels = new Dictionary<string, List<ISortValue>>();

        public OrganiseTests()
        {
            TestProgram.Load();
        }

        /// <summary>Organises the items with the current filter and the given mask; returns the files added.</summary>
        private int Organise(FileOrganiser.Masks.IMask mask, FileO.CancelDelegate cancel, params string[] asItems)
        {
            // Only callbacks that carry a file are recorded and counted; callbacks with a null
            // file are ignored.
            int iAdded = 0;
            fileO.DoOrganise(new List<string>(asItems), mask, Program.Config.filterFactory.DefaultFilter,
                (lsLevels, fie, o) => { if (fie != null) { dcLevels[fie.fi.Name] = lsLevels; iAdded++; } return true; },
                s => { }, cancel, null);
            return iAdded;
        }

        private string Path(string sName)
        {
            // Joins a recorded file's level values with '/', for example 2020/05/14.
            return string.Join("/", dcLevels[sName].ConvertAll(v => v.Value));
        }

        private static string NewMedia()
        {
            // Three files, one in a subfolder and one with an upper-case extension. a.txt and
            // c.JPG share 2020/05/14.
            string sFolder = TestProgram.NewFolder();
            TestProgram.NewFile(sFolder, "a.txt", new DateTime(2020, 5, 14, 10, 0, 0));
            TestProgram.NewFile(sFolder, "c.JPG", new DateTime(2020, 5, 14, 11, 0, 0));
            TestProgram.NewFile(sFolder, "sub/b.jpg", new DateTime(2021, 1, 2, 10, 0, 0));
            return sFolder;
        }

        [Fact]
        public void DoOrganise_with_the_default_filter_and_mask_groups_by_year_month_day_of_last_write()
        {
            // All three files are counted, including b.jpg from the subfolder.
            Assert.Equal(3, Organise(Program.Config.maskFactory.AllMask, null, NewMedia()));
            Assert.Equal("2020/05/14", Path("a.txt"));
            Assert.Equal("2021/01/02", Path("b.jpg"));
        }

        [Fact]
        public void Folders_are_read_with_their_subfolders_through_the_mask_and_single_files_and_missing_paths_as_they_are()
        {
            string sFolder = NewMedia();
            // ImageMask takes both .jpg files whatever their case and leaves a.txt out.
            Assert.Equal(2, Organise(Program.Config.maskFactory.ImageMask, null, sFolder));
            Assert.Equal(new[] { "b.jpg", "c.JPG" }, new SortedSet<string>(dcLevels.Keys, StringComparer.Ordinal));

            // A file path is added as given and the missing path adds nothing, giving 1.
            Assert.Equal(1, Organise(Program.Config.maskFactory.AllMask, null, System.IO.Path.Combine(sFolder, "a.txt"), System.IO.Path.Combine(sFolder, "gone")));
            Assert.True(dcLevels.ContainsKey("a.txt"));
        }

        [Fact]
        public void The_same_folder_added_twice_adds_no_file_twice()
        {
            string sFolder = NewMedia();
            Assert.Equal(3, Organise(Program.Config.maskFactory.AllMask, null, sFolder));
            // After the first organise adds 3, the same folder given twice more adds 0.
            Assert.Equal(0, Organise(Program.Config.maskFactory.AllMask, null, sFolder, sFolder));
        }

        [Fact]
        public void A_cancelled_organise_stops_at_once()
        {
            int iAsked = 0;
            // The cancel delegate returns false until the first file is recorded, then true.
            // iAsked++ >= 0 is always true and only counts the calls, so organise must stop after
            // exactly one file.
            Assert.Equal(1, Organise(Program.Config.maskFactory.AllMask, () => dcLevels.Count > 0 && iAsked++ >= 0, NewMedia()));
        }

        [Fact]
        public void Removing_a_file_keeps_its_group_removing_a_group_drops_it_with_its_files()
        {
            Organise(Program.Config.maskFactory.AllMask, null, NewMedia());
            List<KVItem<List<ISortValue>, List<FileInfoEx>>> lsReported = new List<KVItem<List<ISortValue>, List<FileInfoEx>>>();
            // Collects every level list and file list that the removals report.
            FileO.OnRemoveAllItemsDelegate report = (lsLevels, lsItems, o) => lsReported.Add(new KVItem<List<ISortValue>, List<FileInfoEx>>(lsLevels, lsItems));

            List<FileInfoEx> lsA = new List<FileInfoEx>();
            // DoSelectAll passes the files under a.txt's levels to the callback, and only a.txt is
            // kept because c.JPG shares the group.
            fileO.DoSelectAll(dcLevels["a.txt"], null, true, -1, (lsItems, o) => lsA.AddRange(lsItems.FindAll(fie => fie.fi.Name == "a.txt")), null, null);
            // Removing just that file reports it once. c.JPG remains, so the 2020/05/14 group
            // still holds one file.
            fileO.DoRemoveAll(true, dcLevels["a.txt"], lsA, 1, report, null, null);
            Assert.Single(lsReported);
            Assert.Equal("a.txt", lsReported[0].Value[0].fi.Name);
            Assert.Equal(1, fileO.Count(dcLevels["c.JPG"]));

            lsReported.Clear();
            // Removing the one-level group 2021 with no file list empties it. It is reported with
            // a null file list and the key 2021.
            fileO.DoRemoveAll(true, dcLevels["b.jpg"].GetRange(0, 1), null, 2, report, null, null);
            Assert.Equal(0, fileO.Count(dcLevels["b.jpg"].GetRange(0, 1)));
            Assert.Contains(lsReported, kv => kv.Value == null && kv.Key.Count == 1 && kv.Key[0].Value == "2021");
            // The 2020 files remain, so FileO is not empty.
            Assert.False(fileO.IsEmpty());
        }

        [Fact]
        public void Transfer_keeps_files_moved_where_they_are_moves_files_given_without_a_source_and_files_a_file_under_each_filter_path()
        {
            Organise(Program.Config.maskFactory.AllMask, null, NewMedia());
            FileO.OnOrganiseItemDelegate added = (lsLevels, fie, o) => true;
            FileO.OnRemoveItemDelegate removed = (lsLevels, fie, o) => { };

            // A group moved onto its parent puts its files back in their own group.
            fileO.DoTransferAll(true, dcLevels["a.txt"].GetRange(0, 2), null, dcLevels["a.txt"].GetRange(0, 1), null, added, removed, null, null);
            Assert.Equal(2, fileO.Count(dcLevels["a.txt"]));

            // Files given with no source path leave whichever group holds them.
            List<FileInfoEx> lsB = new List<FileInfoEx>();
            // b.jpg's files are taken with DoSelectAll and moved under 2020 with no source path.
            // After that, 2021 holds none and 2020 holds all three files.
            fileO.DoSelectAll(dcLevels["b.jpg"], null, true, -1, (lsItems, o) => lsB.AddRange(lsItems), null, null);
            fileO.DoTransferAll(true, null, lsB, dcLevels["a.txt"].GetRange(0, 1), null, added, removed, null, null);
            Assert.Equal(0, fileO.Count(dcLevels["b.jpg"].GetRange(0, 1)));
            Assert.Equal(3, fileO.Count(dcLevels["a.txt"].GetRange(0, 1)));

            // With no destination, a filter of two paths gives two groups below the file's own.
            Organise(Program.Config.maskFactory.AllMask, null, FilterTests.NewPhoto(TestProgram.NewFolder()));
            IFilter keywords = Program.Config.filterFactory.Cast<IFilter>().First(f => f.GetDescription() == "Image Keywords Tag Filter");
            // Transferring the photo's group with the keywords filter and no destination puts one
            // file under the group's levels plus beach, and one under them plus sun.
            fileO.DoTransferAll(true, dcLevels["photo.jpg"], null, null, keywords, added, removed, null, null);
            foreach (string sKeyword in new[] { "beach", "sun" })
                Assert.Equal(1, fileO.Count(new List<ISortValue>(dcLevels["photo.jpg"]) { new StringValue { Value = sKeyword } }));
        }
    }
}
