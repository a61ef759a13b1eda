/*
 * Checks the program's filters, formatters and masks directly, without a window. It covers tag and
 * codec filters on a JPEG and an MP3 written with TagLib#, the name/value formatter, the date
 * formatter's layouts, and wildcard matching of OS masks. Filters are fetched from
 * Program.Config.filterFactory by description, so the program is loaded before each test. Results
 * are compared as level paths: the Value of each level joined with '/'.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using FileOrganiser;
using FileOrganiser.Data;
using FileOrganiser.Filters;
using FileOrganiser.Formatters;
using FileOrganiser.Masks;
using Xunit;

namespace FileFormation.Tests
{
    public class FilterTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so Load runs before every one of them.
        /// </summary>
        public FilterTests()
        {
            TestProgram.Load();
        }

        /// <summary>A filter of the program's factory, by its description.</summary>
        private static IFilter Filter(string sDescription)
        {
            // First throws when no filter has this description, so a missing or renamed filter
            // fails the test at once.
            return Program.Config.filterFactory.Cast<IFilter>().First(f => f.GetDescription() == sDescription);
        }

        private static List<string> Paths(IFilter filter, string sFile)
        {
            // GetLevels returns one list of levels per path, and each is joined into a string such
            // as 2019/06/01. A photo with two keywords therefore gives two entries.
            return filter.GetLevels(new FileInfo(sFile)).Select(ls => string.Join("/", ls.Select(v => v.Value))).ToList();
        }

        /// <summary>A JPEG with keywords and an EXIF date taken, written with TagLib#.</summary>
        internal static string NewPhoto(string sFolder)
        {
            string sFile = Path.Combine(sFolder, "photo.jpg");
            // A blank 32x24 bitmap saved as a JPEG; its width of 32 is what the Width codec filter
            // must report.
            new Bitmap(32, 24).Save(sFile, ImageFormat.Jpeg);
            TagLib.Image.File photo = (TagLib.Image.File)TagLib.File.Create(sFile);
            // EnsureAvailableTags is called first so that the image tag and the TIFF IFD tag exist
            // before the keywords and the original date are set on them.
            photo.EnsureAvailableTags();
            photo.ImageTag.Keywords = new[] { "beach", "sun" };
            ((TagLib.IFD.IFDTag)photo.GetTag(TagLib.TagTypes.TiffIFD)).DateTimeOriginal = new DateTime(2019, 6, 1, 12, 0, 0);
            photo.Save();
            return sFile;
        }

        /// <summary>An MP3 of silent MPEG-1 layer III frames, tagged with TagLib#.</summary>
        private static string NewSong(string sFolder)
        {
            string sFile = Path.Combine(sFolder, "song.mp3");
            // Forty copies of a single 417-byte frame are written, each with four leading bytes
            // set and the rest zero, before the file is opened for tagging.
            byte[] frame = new byte[417];
            new byte[] { 0xFF, 0xFB, 0x90, 0x00 }.CopyTo(frame, 0);
            using (FileStream fs = File.Create(sFile))
                for (int i = 0; i < 40; i++)
                    fs.Write(frame, 0, frame.Length);
            // TagLib.File.Create picks its reader from the .mp3 extension; title, performer and
            // album are then saved into the file.
            TagLib.File song = TagLib.File.Create(sFile);
            song.Tag.Title = "Song";
            song.Tag.Performers = new[] { "Alpha" };
            song.Tag.Album = "One";
            song.Save();
            return sFile;
        }

        [Fact]
        public void Tag_and_codec_filters_group_by_the_values_TagLib_reads()
        {
            string sFolder = TestProgram.NewFolder();
            string sPhoto = NewPhoto(sFolder), sSong = NewSong(sFolder);

            // Two keywords give two paths, and the EXIF date taken splits into year, month and
            // day.
            Assert.Equal(new[] { "beach", "sun" }, Paths(Filter("Image Keywords Tag Filter"), sPhoto));
            Assert.Equal(new[] { "2019/06/01" }, Paths(Filter("Image Date Time Original Tag Filter"), sPhoto));
            Assert.Equal(new[] { "32" }, Paths(Filter("Image Width Codec Filter"), sPhoto));
            Assert.Equal(new[] { "Song" }, Paths(Filter("Audio Title Tag Filter"), sSong));
            Assert.Equal(new[] { "Alpha" }, Paths(Filter("Audio Performers Tag Filter"), sSong));
            Assert.Equal(new[] { "One" }, Paths(Filter("Audio Album Tag Filter"), sSong));
            // The version filters must give 3 from the tag and 1 from the codec for this file.
            Assert.Equal(new[] { "3" }, Paths(Filter("Audio Version Tag Filter"), sSong));
            Assert.Equal(new[] { "1" }, Paths(Filter("Audio Version Codec Filter"), sSong));
            // A file without the tag goes to the unknown group.
            Assert.Equal(new[] { Program.Unknown }, Paths(Filter("Audio Album Tag Filter"), sPhoto));
        }

        [Fact]
        public void Name_value_pairs_become_one_path_each()
        {
            // Each pair becomes name then value. The empty value of the second pair is replaced by
            // Program.Unknown, giving ARTIST/A and then ARTIST/ followed by that label.
            List<List<ISortValue>> levels = new StringDictionaryFormatter().GetLevels(new List<List<string>> { new List<string> { "ARTIST", "A" }, new List<string> { "ARTIST", "" } });
            Assert.Equal(new[] { "ARTIST/A", "ARTIST/" + Program.Unknown }, levels.Select(ls => string.Join("/", ls.Select(v => v.Value))));
        }

        [Fact]
        public void Date_levels_follow_the_chosen_layout_formats_and_separators()
        {
            DateFormatterFactory dates = new DateFormatterFactory();
            DateTime dt = new DateTime(2020, 5, 4, 10, 0, 0);
            // With the defaults, a date gives three levels: the year, the two-digit month and the
            // two-digit day.
            Assert.Equal(new[] { "2020", "05", "04" }, dates.GetLevels(dt)[0].Select(v => v.Value));

            // The month format and separator are changed, and Refresh runs before a layout is
            // picked from DateFormats. With %M, May is 5 rather than 05, and the second level
            // joins year and month with '-', giving 2020-5.
            dates.sMonthFormat = "%M";
            dates.sDateSeparator = "-";
            dates.Refresh();
            dates.DateFormatter = dates.DateFormats.First(f => f.FFFormat == "[Y]~[Y]/[M]");
            Assert.Equal(new[] { "2020", "2020-5" }, dates.GetLevels(dt)[0].Select(v => v.Value));
            Assert.Equal(new[] { "[Year]", "[Year] - [Month]" }, dates.GetLevelNames());
            // Levels sort by date, a later level keeping the parts found before it.
            Assert.Equal(new DateTime(2020, 5, 1), dates.GetLevels(dt)[0][1].Sort);
            // A value that is not a date puts Program.Unknown in the second level.
            Assert.Equal(Program.Unknown, dates.GetLevels("not a date")[0][1].Value);
            // A layout without the year still takes 29 February.
            DateFormatter monthDay = new DateFormatter("[M]~[D]");
            // Parse takes its formats from the factory, which has %M, so February gives 2 rather
            // than 02.
            monthDay.Parse(dates);
            Assert.Equal(new[] { "2", "29" }, monthDay.GetLevels(new DateTime(2020, 2, 29))[0].Select(v => v.Value));
        }

        /// <summary>
        /// Patterns are split on ';' and spaces are ignored, and case does not matter. jp?g takes
        /// JPEG but not jpg, because ? is exactly one character. A* takes abc.txt but not ba.txt,
        /// and *.txt* takes a trailing .bak. a?c fails on abcd, so a match must cover the whole
        /// name.
        /// </summary>
        [Theory]
        [InlineData("*.jp?g; A*", "x.JPEG", true)]
        [InlineData("*.jp?g; A*", "x.jpg", false)]
        [InlineData("*.jp?g; A*", "abc.txt", true)]
        [InlineData("*.jp?g; A*", "ba.txt", false)]
        [InlineData("*.txt*", "a.txt.bak", true)]
        [InlineData("*.txt", "a.txt.txt", true)]
        [InlineData("a?c", "abcd", false)]
        public void Masks_match_names_with_wildcards_ignoring_case(string sMask, string sName, bool bIn)
        {
            // The mask is built with an empty first argument and a null second one; only the
            // pattern and the TEMP type are used here.
            Assert.Equal(bIn, new OSMask("", null, sMask, MaskFactory.EType.TEMP).In(new FileInfo(sName)));
        }
    }
}
