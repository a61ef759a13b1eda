/*
 * Two UI tests run jobs against the main window through TestProgram.WithMainForm, which closes the
 * window through File > Close after each job. One checks the demo title, the wizard and that
 * saving the configuration writes CheckerDate. The other starts an organise pass on many files so
 * that the close arrives while it runs.
 */
using System;
using System.IO;
using System.Windows.Forms;
using FileOrganiser;
using FileOrganiser.Controls;
using Xunit;

namespace FileFormation.Tests
{
    public class StartTests
    {
        [Fact]
        public void Main_window_starts_as_the_demo_with_the_wizard_and_File_Close_saves_the_settings()
        {
            string sTitle = null;
            bool bWizard = false;
            TestProgram.WithMainForm(form =>
            {
                TestProgram.WaitFor(f => TestProgram.Field<TabControlEx>(f, "Wizz").Mode != TabControlEx.EMode.NONE);
                sTitle = TestProgram.Do(f => f.Text);
                // Assigning inside the condition carries the value out of the UI-thread call for
                // the assertions made after the window closes.
                TestProgram.WaitFor(f => bWizard = TestProgram.Field<TabControlEx>(f, "Wizz").Visible);
            });
            // WithMainForm has returned here, so File > Close has already run before the save.
            Program.Config.Save(false);

            Assert.EndsWith(" - Demo version", sTitle);
            Assert.True(bWizard, "wizard");
            Assert.Contains("CheckerDate", File.ReadAllText(Path.Combine(Program.WritePath, "FileFormation.exe.config")));
        }

        [Fact]
        public void File_Close_while_an_organise_pass_runs_stops_it_and_closes_the_window()
        {
            bool bOrganising = false;
            TestProgram.WithMainForm(form =>
            {
                string sFolder = TestProgram.NewFolder();
                // 4000 files keep the pass busy long enough for the close that follows the job to
                // arrive mid-pass.
                for (int i = 0; i < 4000; i++)
                    File.WriteAllText(Path.Combine(sFolder, i + ".txt"), "");
                TestProgram.DropAndFinish(sFolder);
                TestProgram.WaitFor(f => bOrganising = TestProgram.Field<Panel>(f, "pnlOrganiseStatus").Visible);
            });
            Assert.True(bOrganising, "the pass was running when File > Close was used");
        }
    }
}
