using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FileOrganiser;
using FileOrganiser.Classes;
using FileOrganiser.Controls;
using FileOrganiser.Filters;
using FileOrganiser.Masks;
using FileOrganiser.Preferences;
using Xunit;
using static FileFormation.Tests.TestProgram;

namespace FileFormation.Tests
{
    /// <summary>
    /// Picking a filter, a date format, a mask and a mode in the main window.
    /// </summary>
    public class FilterMaskModeTests
    {
        private static string NewMedia()
        {
            string sFolder = NewFolder();
            NewFile(sFolder, "a.txt", new DateTime(2020, 1, 14, 10, 0, 0));
            NewFile(sFolder, "b.csv", new DateTime(2021, 1, 2, 10, 0, 0));
            return sFolder;
        }

        [Fact]
        public void Picking_a_filter_or_a_date_format_regroups_the_tree()
        {
            WithMainForm(form =>
            {
                DropAndFinish(NewMedia());
                WaitForTree("2020/01/14", "2021/01/02");

                IFilter types = Program.Config.filterFactory.Cast<IFilter>().First(fi => fi.GetName() == "Types");
                Post(f => Call(f, "filterToolStripMenuItem_Click", new ToolStripMenuItem() { Tag = types }, EventArgs.Empty));
                Answer(DialogResult.Yes);
                WaitForTree(".csv", ".txt");

                Post(f => Call(f, "filterToolStripMenuItem_Click", new ToolStripMenuItem() { Tag = Program.Config.filterFactory.DefaultFilter }, EventArgs.Empty));
                Answer(DialogResult.Yes);
                WaitForTree("2020/01/14", "2021/01/02");

                // The Formatters tab: the month as its full name.
                Do(f => f.radioRightToolStripButton(FileOrganiser.Preferences.Preferences.ETab.FORMATTERS, false));
                ComboBox month = Do(f => Field<List<ComboBox>>(Field<TabControlEx>(f, "preferencesTab").Menu[(uint)FileOrganiser.Preferences.Preferences.ETab.FORMATTERS], "lsCombos")[1]);
                Post(f => month.SelectedIndex = month.Items.Cast<CBItem>().ToList().FindIndex(i => (string)i.Data == "MMMM"));
                Answer(DialogResult.Yes);
                WaitForTree("2020/January/14", "2021/January/02");
                Post(f => month.SelectedIndex = month.Items.Cast<CBItem>().ToList().FindIndex(i => (string)i.Data == "MM"));
                Answer(DialogResult.Yes);
                WaitForTree("2020/01/14", "2021/01/02");
            });
        }

        [Fact]
        public void A_typed_or_added_mask_limits_what_is_organised_and_invalid_characters_are_refused()
        {
            WithMainForm(form =>
            {
                string sFolder = NewMedia();
                ToolStripComboBoxEx combo = Do(f => Field<ToolStripComboBoxEx>(f, "toolStripComboBoxExts"));
                Do(f => { combo.DropDownStyle = ComboBoxStyle.DropDown; combo.SelectedIndex = -1; combo.Text = "*.txt"; });
                DropAndFinish(sFolder);
                WaitForTree("2020/01/14");
                Assert.Equal(MaskFactory.EType.TEMP, Program.Config.maskFactory.Mask.Type);

                // The Masks tab adds a mask that the combo offers at once.
                Do(f => f.radioRightToolStripButton(FileOrganiser.Preferences.Preferences.ETab.MASKS, false));
                UIControl masks = Do(f => Field<TabControlEx>(f, "preferencesTab").Menu[(uint)FileOrganiser.Preferences.Preferences.ETab.MASKS]);
                TextBoxEx tbMask = Do(f => Field<TextBoxEx>(masks, "tbMask"));
                KeyPressEventArgs typed = new KeyPressEventArgs('|');
                Do(f => Call(tbMask, "OnKeyPress", typed));
                Assert.True(typed.Handled);
                Assert.Same(tbMask, typeof(TextBoxEx).Assembly.GetType("FileOrganiser.Controls.TooltipWnd").GetField("lastControl", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null));

                Do(f => { Field<TextBox>(masks, "tbName").Text = "Tables"; tbMask.Text = "*.csv"; Field<Button>(masks, "buttonAdd").PerformClick(); });
                int iTables = Do(f => combo.Items.Cast<CBItem>().ToList().FindIndex(i => i.Text == "Tables"));
                Assert.True(iTables >= 0);
                Do(f => combo.SelectedIndex = iTables);
                Post(f => Field<ToolStripMenuItem>(f, "clearToolStripMenuItem").PerformClick());
                Answer(DialogResult.Yes);
                // Clear ends by opening the wizard again.
                WaitForTree();
                WaitFor(f => Field<TabControlEx>(f, "Wizz").Mode != TabControlEx.EMode.NONE);
                DropAndFinish(sFolder);
                WaitForTree("2021/01/02");
                Do(f => Program.Config.maskFactory.Mask = Program.Config.maskFactory.AllMask);
            });
        }

        [Fact]
        public void Image_mode_offers_image_filters_and_the_image_mask_only()
        {
            WithMainForm(form =>
            {
                try
                {
                    Do(f => Field<ToolStripMenuItem>(f, "imageModeToolStripMenuItem").PerformClick());
                    Assert.Same(Program.Config.maskFactory.ImageMask, Program.Config.maskFactory.Mask);
                    List<string> lsMenus = Do(f => Field<ToolStripMenuItem>(f, "viewToolStripMenuItem").DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToList());
                    Assert.Contains("Image", lsMenus);
                    Assert.DoesNotContain("Audio", lsMenus);
                    Assert.DoesNotContain("Video", lsMenus);
                    Assert.False(Do(f => Field<ToolStripComboBoxEx>(f, "toolStripComboBoxExts").Visible));
                }
                finally
                {
                    Do(f => Field<ToolStripMenuItem>(f, "allModeToolStripMenuItem").PerformClick());
                    Do(f => Program.Config.maskFactory.Mask = Program.Config.maskFactory.AllMask);
                }
                Assert.Contains("Audio", Do(f => Field<ToolStripMenuItem>(f, "viewToolStripMenuItem").DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToList()));
            });
        }
    }
}
