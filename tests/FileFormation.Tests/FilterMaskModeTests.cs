/*
 * Drives the main window to check that choosing a filter from the View menu, a month format on the
 * Formatters tab, a typed or saved mask, or image mode changes how dropped files are grouped in
 * the folder tree. The window tests run inside WithMainForm. They reach private handlers and
 * fields by name through Call and Field, and wait until the tree shows the expected node paths. An
 * action that raises a yes/no question is sent with Post and then answered with Answer before the
 * tree is awaited. Tests that replace shared state on Program.Config, such as the filter factory
 * or the current mask, put it back so later tests start from the defaults. One test works on the
 * wizard's mask list control alone, drawing its rows onto a bitmap and reading pixels.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FileOrganiser;
using FileOrganiser.Classes;
using FileOrganiser.Controls;
using FileOrganiser.Filters;
using FileOrganiser.Masks;
using FileOrganiser.Preferences;
using FileOrganiser.Wizzards;
using Xunit;
using static FileFormation.Tests.TestProgram;

namespace FileFormation.Tests
{
    /// <summary>
    /// Picking a filter, a date format, a mask and a mode in the main window.
    /// </summary>
    public class FilterMaskModeTests
    {
        /// <summary>
        /// Two files whose last-write dates differ in year, month and day, and whose extensions
        /// differ, so every grouping tried below separates them. By date they file under 2020/01/14
        /// and 2021/01/02; by type, under .txt and .csv.
        /// </summary>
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
            // Switches to the Types filter and back to the default, then switches the month format
            // to MMMM and back to MM, checking the rebuilt tree after each change.
            WithMainForm(form =>
            {
                DropAndFinish(NewMedia());
                WaitForTree("2020/01/14", "2021/01/02");

                // The filter is found by its name in the program's factory; First throws if no
                // filter has that name, so the test fails at this point.
                IFilter types = Program.Config.filterFactory.Cast<IFilter>().First(fi => fi.GetName() == "Types");
                // A new menu item whose Tag holds the filter is passed straight to the private
                // click handler, so no real menu entry has to be found first.
                Post(f => Call(f, "filterToolStripMenuItem_Click", new ToolStripMenuItem() { Tag = types }, EventArgs.Empty));
                // The change is confirmed with Yes before waiting; the type levels .csv and .txt
                // then replace the date levels.
                Answer(DialogResult.Yes);
                WaitForTree(".csv", ".txt");

                // Going back to DefaultFilter must restore the same year/month/day paths seen
                // right after the drop.
                Post(f => Call(f, "filterToolStripMenuItem_Click", new ToolStripMenuItem() { Tag = Program.Config.filterFactory.DefaultFilter }, EventArgs.Empty));
                Answer(DialogResult.Yes);
                WaitForTree("2020/01/14", "2021/01/02");

                // The Formatters tab: the month as its full name.
                Do(f => f.radioRightToolStripButton(FileOrganiser.Preferences.Preferences.ETab.FORMATTERS, false));
                // Takes the second combo in the Formatters tab's private lsCombos list; the test
                // treats it as the month format, whose items carry .NET date format strings in
                // Data.
                ComboBox month = Do(f => Field<List<ComboBox>>(Field<TabControlEx>(f, "preferencesTab").Menu[(uint)FileOrganiser.Preferences.Preferences.ETab.FORMATTERS], "lsCombos")[1]);
                // The item is chosen by its format string, not its position. If no item matched,
                // FindIndex would return -1 and the selection would simply be cleared.
                Post(f => month.SelectedIndex = month.Items.Cast<CBItem>().ToList().FindIndex(i => (string)i.Data == "MMMM"));
                Answer(DialogResult.Yes);
                // With MMMM, the file dated 14 January 2020 now files under 2020/January/14. The
                // other file moves in the same way.
                WaitForTree("2020/January/14", "2021/January/02");
                // Choosing MM again must bring back the two-digit month, 01, in both paths.
                Post(f => month.SelectedIndex = month.Items.Cast<CBItem>().ToList().FindIndex(i => (string)i.Data == "MM"));
                Answer(DialogResult.Yes);
                WaitForTree("2020/01/14", "2021/01/02");
            });
        }

        /// <summary>
        /// Compiles a filter add-in into filters/NAME/ under the folder: a class carrying an
        /// attribute named FilterAttribute, in the group "Names" of the View menu.
        /// </summary>
        private static void NewFilterAddIn(string sPath, string sName, uint iFormatter, string sValue, string sLevels)
        {
            // The folder must exist before CodeDom writes the assembly to filters/NAME/NAME.dll.
            Directory.CreateDirectory(Path.Combine(sPath, "filters", sName));
            // System.Drawing is referenced because GetImage in the generated class returns
            // System.Drawing.Image.
            CompilerParameters options = new CompilerParameters(new[] { "System.dll", "System.Drawing.dll" }, Path.Combine(sPath, "filters", sName, sName + ".dll"));
            // The name, formatter type and the bodies of GetValue and GetLevels are pasted into
            // the source as C# text, so sValue and sLevels must be valid expressions. The class
            // declares its own FilterAttribute rather than referencing a program assembly.
            CompilerResults results = CodeDomProvider.CreateProvider("CSharp").CompileAssemblyFromSource(options, @"
                using System; using System.Collections.Generic; using System.IO;
                public class FilterAttribute : Attribute { }
                [Filter] public class AddIn {
                    public List<string> GetCategories() { return new List<string> { ""Names"" }; }
                    public bool Initialise() { return true; }
                    public bool Deinitialise() { return true; }
                    public System.Drawing.Image GetImage(bool bSmall) { return null; }
                    public string GetName() { return """ + sName + @"""; }
                    public string GetDescription() { return """"; }
                    public bool ShowOwnLevel() { return false; }
                    public uint GetFormatterType() { return " + iFormatter + @"; }
                    public object GetValue(FileInfo fi) { return " + sValue + @"; }
                    public List<List<string>> GetLevels(FileInfo fi) { return " + sLevels + @"; }
                }");
            // A compile error fails the test here, where the compiler's message is visible,
            // instead of showing up later as a missing filter.
            Assert.Empty(results.Errors);
        }

        [Fact]
        public void The_View_menu_offers_every_filter_in_its_group_and_add_ins_with_or_without_a_formatter_regroup_the_tree()
        {
            // Add-ins are read from filters/ beside the program when the filters are loaded.
            string sPath = NewFolder();
            // length returns the name's length as its value and null for levels. Both test files
            // have five-character names, so they end up in a single group "5".
            NewFilterAddIn(sPath, "length", 2, "fi.Name.Length", "null");
            // Formatter type 9 has no formatter: that add-in gives its own levels.
            NewFilterAddIn(sPath, "initial", 9, "null", "new List<List<string>> { new List<string> { fi.Name.Substring(0, 1) } }");
            Load();
            // The program's own factory is saved so the finally block can restore it. This keeps
            // the two add-ins out of later tests.
            FilterFactory programFilters = Program.Config.filterFactory;
            string sOldPath = Program.Path;
            // Program.Path is redirected only while the new FilterFactory is built, and is
            // restored even if the constructor throws.
            Program.Path = sPath;
            try { Program.Config.filterFactory = new FilterFactory(); }
            finally { Program.Path = sOldPath; }
            try
            {
                WithMainForm(form =>
                {
                    // Maps each filter to the View menu item whose Tag holds it, walking submenus
                    // recursively. collect is declared as null first so that the lambda can call
                    // itself.
                    Dictionary<IFilter, ToolStripMenuItem> dcItems = new Dictionary<IFilter, ToolStripMenuItem>();
                    Action<ToolStripMenuItem> collect = null;
                    collect = menu => { foreach (ToolStripMenuItem item in menu.DropDownItems.OfType<ToolStripMenuItem>()) { if (item.Tag is IFilter) dcItems[(IFilter)item.Tag] = item; collect(item); } };
                    Do(f => collect(Field<ToolStripMenuItem>(f, "viewToolStripMenuItem")));
                    // Every filter that FilterFactory.Valid accepts must have a menu item. If any
                    // are missing, xUnit lists their names in the failure.
                    Assert.Empty(Program.Config.filterFactory.Cast<IFilter>().Where(fi => FilterFactory.Valid(fi) && !dcItems.ContainsKey(fi)).Select(fi => fi.GetName()));
                    IFilter length = Program.Config.filterFactory.Cast<IFilter>().Single(fi => fi.GetName() == "length");
                    // Both add-ins sit under their group's heading.
                    Assert.Equal(new[] { "Names", "initial", "length" }, Do(f => dcItems[length].Owner.Items.OfType<ToolStripMenuItem>().Select(i => i.Text).OrderBy(t => t != "Names").ThenBy(t => t).ToArray()));

                    DropAndFinish(NewMedia());
                    WaitForTree("2020/01/14", "2021/01/02");
                    Post(f => dcItems[length].PerformClick());
                    Answer(DialogResult.Yes);
                    WaitForTree("5");
                    // The initial add-in's own levels, the first letter of each name, must become
                    // the groups a and b.
                    Post(f => dcItems[Program.Config.filterFactory.Cast<IFilter>().Single(fi => fi.GetName() == "initial")].PerformClick());
                    Answer(DialogResult.Yes);
                    WaitForTree("a", "b");
                });
            }
            finally
            {
                // Restores the saved factory whether or not the window test passed.
                Program.Config.filterFactory = programFilters;
            }
        }

        [Fact]
        public void A_typed_or_added_mask_limits_what_is_organised_and_invalid_characters_are_refused()
        {
            WithMainForm(form =>
            {
                string sFolder = NewMedia();
                // The extensions combo is made editable and its selection is cleared, so the typed
                // *.txt is the mask used when the folder is dropped.
                ToolStripComboBoxEx combo = Do(f => Field<ToolStripComboBoxEx>(f, "toolStripComboBoxExts"));
                Do(f => { combo.DropDownStyle = ComboBoxStyle.DropDown; combo.SelectedIndex = -1; combo.Text = "*.txt"; });
                DropAndFinish(sFolder);
                WaitForTree("2020/01/14");
                // A typed pattern is used as a TEMP mask rather than one of the saved masks, and
                // only a.txt is organised.
                Assert.Equal(MaskFactory.EType.TEMP, Program.Config.maskFactory.Mask.Type);

                // The Masks tab adds a mask that the combo offers at once.
                Do(f => f.radioRightToolStripButton(FileOrganiser.Preferences.Preferences.ETab.MASKS, false));
                UIControl masks = Do(f => Field<TabControlEx>(f, "preferencesTab").Menu[(uint)FileOrganiser.Preferences.Preferences.ETab.MASKS]);
                TextBoxEx tbMask = Do(f => Field<TextBoxEx>(masks, "tbMask"));
                // '|' is sent straight to OnKeyPress. It must be marked handled, and TooltipWnd's
                // private static lastControl must then be this text box.
                KeyPressEventArgs typed = new KeyPressEventArgs('|');
                Do(f => Call(tbMask, "OnKeyPress", typed));
                Assert.True(typed.Handled);
                Assert.Same(tbMask, typeof(TextBoxEx).Assembly.GetType("FileOrganiser.Controls.TooltipWnd").GetField("lastControl", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null));

                // Name, pattern and the Add click happen in one UI-thread call. The toolbar combo
                // must then list Tables without anything being reopened.
                Do(f => { Field<TextBox>(masks, "tbName").Text = "Tables"; tbMask.Text = "*.csv"; Field<Button>(masks, "buttonAdd").PerformClick(); });
                int iTables = Do(f => combo.Items.Cast<CBItem>().ToList().FindIndex(i => i.Text == "Tables"));
                Assert.True(iTables >= 0);
                Do(f => combo.SelectedIndex = iTables);
                Post(f => Field<ToolStripMenuItem>(f, "clearToolStripMenuItem").PerformClick());
                Answer(DialogResult.Yes);
                // Clear ends by opening the wizard again.
                WaitForTree();
                // Waiting for the wizard's Mode to leave NONE makes sure the second drop reaches
                // the reopened wizard.
                WaitFor(f => Field<TabControlEx>(f, "Wizz").Mode != TabControlEx.EMode.NONE);
                DropAndFinish(sFolder);
                WaitForTree("2021/01/02");
                // With Tables selected, only b.csv is organised. The mask is then set back to
                // AllMask so later tests are not filtered.
                Do(f => Program.Config.maskFactory.Mask = Program.Config.maskFactory.AllMask);
            });
        }

        [Fact]
        public void The_wizard_mask_list_draws_a_row_inserted_above_others_with_its_own_icon()
        {
            // Runs without the main window. ListBoxEx is created by reflection from the program
            // assembly using its full type name.
            ListBox lb = (ListBox)Activator.CreateInstance(typeof(TextBoxEx).Assembly.GetType("FileOrganiser.Controls.ListBoxEx"));
            // Each icon is a 32x32 bitmap filled with a single colour, so one drawn pixel shows
            // which icon a row used.
            Func<Color, Bitmap> icon = c => { Bitmap b = new Bitmap(32, 32); using (Graphics g = Graphics.FromImage(b)) g.Clear(c); return b; };
            // Adding c with red and then inserting b with blue at the top gives the rows b, c.
            Call(lb, "Add", "c", icon(Color.Red), null);
            Call(lb, "Insert", 0, "b", icon(Color.Blue), null);
            // A row given the index of an image already in the list.
            Call(lb, "Insert", 0, "a", 0, null);
            Bitmap drawn = new Bitmap(40, 40);
            List<Color> lsDrawn = new List<Color>();
            using (Graphics g = Graphics.FromImage(drawn))
                for (int i = 0; i < 3; i++)
                {
                    // Every row is drawn into the same 40x40 rectangle of one bitmap. The pixel at
                    // (10,10) is read before the next row draws over it.
                    Call(lb, "DrawItemHandler", lb, new DrawItemEventArgs(g, lb.Font, new Rectangle(0, 0, 40, 40), i, DrawItemState.None));
                    lsDrawn.Add(drawn.GetPixel(10, 10));
                }
            Assert.Equal(new[] { "a", "b", "c" }, lb.Items.Cast<object>().Select(o => o.ToString()));
            // Red beats blue for a and c but not for b. So image index 0 given to a is c's red
            // icon, not the blue one inserted at row 0.
            Assert.Equal(new[] { true, false, true }, lsDrawn.Select(c => c.R > c.B));
        }

        [Fact]
        public void Image_mode_offers_image_filters_and_the_image_mask_only()
        {
            WithMainForm(form =>
            {
                // A wizard made as the main window makes its own, then disposed: it no longer hears the mode switch.
                Wizzard wzOld = Do(f => { Wizzard w = new Wizzard() { imageList16x16 = Field<ImageList>(f, "imageList16x16"), imageList32x32 = Field<ImageList>(f, "imageList32x32") }; w.Init(); w.Dispose(); return w; });
                try
                {
                    // Image mode must make ImageMask the current mask, limit the View menu to the
                    // Image group, and hide the extensions combo.
                    Do(f => Field<ToolStripMenuItem>(f, "imageModeToolStripMenuItem").PerformClick());
                    Assert.Same(Program.Config.maskFactory.ImageMask, Program.Config.maskFactory.Mask);
                    // The MASKS tab of the disposed wizard stays enabled after the switch.
                    Assert.True(Do(f => wzOld.Menu[(uint)Wizzard.ETab.MASKS].Enabled));
                    List<string> lsMenus = Do(f => Field<ToolStripMenuItem>(f, "viewToolStripMenuItem").DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToList());
                    Assert.Contains("Image", lsMenus);
                    Assert.DoesNotContain("Audio", lsMenus);
                    Assert.DoesNotContain("Video", lsMenus);
                    Assert.False(Do(f => Field<ToolStripComboBoxEx>(f, "toolStripComboBoxExts").Visible));
                }
                finally
                {
                    // Returns to all mode and AllMask even if an assertion above failed.
                    Do(f => Field<ToolStripMenuItem>(f, "allModeToolStripMenuItem").PerformClick());
                    Do(f => Program.Config.maskFactory.Mask = Program.Config.maskFactory.AllMask);
                }
                // Audio reappearing shows that all mode restores the full View menu.
                Assert.Contains("Audio", Do(f => Field<ToolStripMenuItem>(f, "viewToolStripMenuItem").DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToList()));
            });
        }
    }
}
