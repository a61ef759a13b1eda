using System;
using System.Collections.Generic;
using FileOrganiser;
using FileOrganiser.Data;
using Xunit;

namespace FileFormation.Tests
{
    public class OrganiseTests
    {
        [Fact]
        public void DoOrganise_with_the_default_filter_and_mask_groups_by_year_month_day_of_last_write()
        {
            TestProgram.Load();
            string sFolder = TestProgram.NewFolder();
            TestProgram.NewFile(sFolder, "a.txt", new DateTime(2020, 5, 14, 10, 0, 0));
            TestProgram.NewFile(sFolder, "sub/b.jpg", new DateTime(2021, 1, 2, 10, 0, 0));

            Dictionary<string, string> dcLevels = new Dictionary<string, string>();
            new FileO().DoOrganise(new List<string> { sFolder }, Program.Config.maskFactory.Mask, Program.Config.filterFactory.Filter,
                (lsLevels, fie, o) => { if (fie != null) dcLevels[fie.fi.Name] = string.Join("/", lsLevels.ConvertAll(v => v.Value)); return true; },
                s => { }, null, null);

            Assert.Equal(2, dcLevels.Count);
            Assert.Equal("2020/05/14", dcLevels["a.txt"]);
            Assert.Equal("2021/01/02", dcLevels["b.jpg"]);
        }
    }
}
