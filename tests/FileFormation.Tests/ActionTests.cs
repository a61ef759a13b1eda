/*
 * Drives the export actions, add-in loading, group drag and group aliases through the same engine
 * and form members the menu handlers use, reaching private fields and methods by reflection.
 * Window tests run inside WithMainForm, organise a folder from NewMedia and wait for its two date
 * groups before acting. Calls that open a modal dialog are posted, so the test thread can answer
 * the dialog with Answer or WaitFor and then check the files on disk.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FileOrganiser;
using FileOrganiser.Actions;
using FileOrganiser.Data;
using Xunit;
using static FileFormation.Tests.TestProgram;

namespace FileFormation.Tests
{
    /// <summary>
    /// Export, action add-ins, regrouping and group aliases: the jobs behind the licence check are
    /// driven from behind it, through the classes their handlers use.
    /// </summary>
    public class ActionTests
    {
        /// <summary>
        /// First throws if no top-level node has this text.
        /// </summary>
        private static TreeNode Node(MainForm f, string sText)
        {
            return Field<TreeView>(f, "tvFolders").Nodes.Cast<TreeNode>().First(n => n.Text == sText);
        }

        /// <summary>Runs an export as ActionEngine.Execute does once its folder is chosen.</summary>
        private static void Export(int iAction, string sDest, Action whileOpen = null)
        {
            // Index 0 is the copy export and 1 the move export, as the tests below use them; the
            // cast fails for any other action.
            ExportForm export = (ExportForm)Program.Config.actionFactory.Actions[iAction];
            export.sExportDir = sDest;
            ActionEngine engine = new ActionEngine() { action = export, fileOrganiser = Program.Config.fileOrganiser };
            // Done once Run returns: under Mono the dialog may hide before its modal loop ends,
            // and a Run posted in between is refused as already shown.
            bool bDone = false;
            // Both delegates reach the engine's private RunThread and Join, standing in for what
            // Execute passes once a folder is chosen.
            Post(f => { export.Run(() => (bool)Call(engine, "RunThread"), () => (bool)Call(engine, "Join")); bDone = true; });
            // Runs on the test thread while the export is still open, so it can answer the dialogs
            // the export raises.
            whileOpen?.Invoke();
            WaitFor(f => bDone);
        }

        [Fact]
        public void Export_copies_or_moves_the_files_into_their_level_folders_and_a_file_already_there_takes_the_compare_choice()
        {
            // NewMedia holds a.txt, grouped as 2020/05/14, and sub/b.txt, grouped as 2021/01/02;
            // each file's text is its own name.
            WithMainForm(form =>
            {
                string sFolder = NewMedia(), sCopy = NewFolder(), sMove = NewFolder();
                DropAndFinish(sFolder);
                WaitForTree("2020/05/14", "2021/01/02");

                // From the menu, unlicensed: the prompt, and no file changes.
                Post(f => Field<ToolStripMenuItem>(f, "exportCopyToolStripMenuItem").PerformClick());
                // Answer closes the open message box with No and returns its text.
                Assert.StartsWith("Not licensed", Answer(DialogResult.No));
                Assert.Empty(Directory.GetFileSystemEntries(sCopy));

                // Copy: a file already at its place is renamed, as the compare dialog's choice says.
                NewFile(sCopy, "2020/05/14/a.txt", DateTime.Now);
                FileCompare.bBC = false;
                // With these preset, pressing OK on the compare dialog takes Rename.
                FileCompare.eDC = FileCompare.EFileAction.Rename;
                Export(0, sCopy, () =>
                {
                    WaitFor(f => FindOpen<FileCompare>() != null);
                    Do(f => Field<Button>(FindOpen<FileCompare>(), "btnOK").PerformClick());
                });
                // The file made beforehand keeps a.txt, so the exported copy lands as a(1).txt;
                // its content "a.txt" shows it came from the source.
                Assert.Equal("a.txt", File.ReadAllText(Path.Combine(sCopy, "2020/05/14/a(1).txt")));
                Assert.True(File.Exists(Path.Combine(sCopy, "2021/01/02/b.txt")));
                Assert.True(File.Exists(Path.Combine(sFolder, "sub/b.txt")));

                // A file gone since it was organised is not copied, and the error says so.
                string sGone = NewFolder();
                // The organised entry now points at a missing file; the move at 483 puts it back
                // so the later exports find it.
                File.Move(Path.Combine(sFolder, "a.txt"), Path.Combine(sFolder, "a.bak"));
                Export(0, sGone, () => Assert.Contains("a.txt", Answer(DialogResult.OK)));
                File.Move(Path.Combine(sFolder, "a.bak"), Path.Combine(sFolder, "a.txt"));
                Assert.True(File.Exists(Path.Combine(sGone, "2021/01/02/b.txt")) && !File.Exists(Path.Combine(sGone, "2020/05/14/a.txt")));

                // A level folder that can't be made, here as a file holds its name, is shown too.
                string sBlocked = NewFolder();
                // An empty file named 2020 stops the 2020/05/14 folder from being made, while the
                // 2021 group still exports.
                File.WriteAllText(Path.Combine(sBlocked, "2020"), "");
                Export(0, sBlocked, () => Assert.Contains("2020", Answer(DialogResult.OK)));
                Assert.True(File.Exists(Path.Combine(sBlocked, "2021/01/02/b.txt")));

                // Move: the sources go, and so do they from the organiser.
                Export(1, sMove);
                Assert.True(File.Exists(Path.Combine(sMove, "2020/05/14/a.txt")) && File.Exists(Path.Combine(sMove, "2021/01/02/b.txt")));
                Assert.False(File.Exists(Path.Combine(sFolder, "a.txt")) || File.Exists(Path.Combine(sFolder, "sub/b.txt")));
                WaitForTree();
                // The organiser has no files left once a move has taken them from their sources.
                Assert.Equal(0, Program.Config.fileOrganiser.Count(null));
            });
        }

        [Fact]
        public void An_action_add_in_in_actions_subfolder_is_listed_after_the_exports_and_runs_on_every_organised_file()
        {
            TestProgram.Load();
            string sPath = NewFolder();
            Directory.CreateDirectory(Path.Combine(sPath, "actions", "list"));
            CompilerParameters options = new CompilerParameters(new[] { "System.dll", "System.Core.dll", "System.Drawing.dll" }, Path.Combine(sPath, "actions", "list", "list.dll"));
            // The add-in references no program assembly, so its ActionAttribute and members are
            // its own; it appends the count from ThreadInitialise and each file's level path to
            // seen.txt beside its dll.
            CompilerResults results = CodeDomProvider.CreateProvider("CSharp").CompileAssemblyFromSource(options, @"
                using System; using System.Collections; using System.IO; using System.Linq;
                public class ActionAttribute : Attribute { }
                [Action] public class ListFiles {
                    string sLog = Path.Combine(Path.GetDirectoryName(typeof(ListFiles).Assembly.Location), ""seen.txt"");
                    public bool Initialise() { return true; }
                    public bool ThreadInitialise(long lCount) { File.AppendAllText(sLog, lCount + "";""); return true; }
                    public System.Drawing.Image GetImage(bool bSmall) { return null; }
                    public string GetName() { return ""List files""; }
                    public string GetDescription() { return """"; }
                    public bool Run(Delegate run, Delegate join) { return false; }
                    public void ThreadOnItem(IList levels, FileInfo fi, object o) { File.AppendAllText(sLog, string.Join(""/"", levels.Cast<object>()) + ""/"" + fi.Name + "";""); }
                    public bool ThreadDeinitialise() { return true; }
                    public bool Deinitialise() { return true; }
                }");
            Assert.Empty(results.Errors);

            // Program.Path points at the temporary folder only while the factory loads, and the
            // finally restores it for other tests.
            string sOldPath = Program.Path;
            Program.Path = sPath;
            List<IAction> lsActions;
            try { lsActions = new ActionFactory().Actions; }
            finally { Program.Path = sOldPath; }
            // The two exports come first, so the add-in is the third.
            Assert.Equal(3, lsActions.Count);
            Assert.Equal("List files", lsActions[2].GetName());

            FileO fileO = new FileO();
            // A separate FileO organises a fresh folder whose callback accepts every file, so the
            // add-in runs on exactly these two files.
            fileO.DoOrganise(new List<string> { NewMedia() }, Program.Config.maskFactory.AllMask, Program.Config.filterFactory.DefaultFilter, (l, fie, o) => true, s => { }, null, null);
            new ActionEngine() { action = lsActions[2], fileOrganiser = fileO }.Execute();
            // Sorted because the order of the callbacks is not fixed; "2" is the count handed to
            // ThreadInitialise.
            Assert.Equal(new[] { "2", "2020/05/14/a.txt", "2021/01/02/b.txt" }, File.ReadAllText(Path.Combine(sPath, "actions", "list", "seen.txt")).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).OrderBy(s => s));
        }

        [Fact]
        public void A_group_dragged_onto_another_goes_under_it_with_its_files()
        {
            WithMainForm(form =>
            {
                DropAndFinish(NewMedia());
                WaitForTree("2020/05/14", "2021/01/02");
                Post(f =>
                {
                    // Each node is the day group under the year's one month: 02 under 2021/01 and
                    // 14 under 2020/05.
                    TreeNode tnSrc = Node(f, "2021").Nodes[0].Nodes[0], tnDst = Node(f, "2020").Nodes[0].Nodes[0];
                    Call(f, "TransferAndDo", true, Call(f, "GetLevelAtNode", tnSrc), null, Call(f, "GetLevelAtNode", tnDst), null);
                });
                // The 2021/01/02 day group now sits under 2020/05/14 as its child 02, and both
                // files stay organised.
                WaitForTree("2020/05/14/02");
                Assert.Equal(2, Program.Config.fileOrganiser.Count(null));
            });
        }

        [Fact]
        public void A_renamed_group_takes_its_alias_and_Restore_brings_back_its_value()
        {
            WithMainForm(form =>
            {
                DropAndFinish(NewMedia());
                WaitForTree("2020/05/14", "2021/01/02");
                ISortValue value = Do(f =>
                {
                    TreeNode tn = Node(f, "2021");
                    // Once aliased, the group's sort value prints as Winter, while its tooltip
                    // keeps the original value 2021.
                    Call(f, "SetNodeAlias", "Winter", tn);
                    return (ISortValue)tn.Tag;
                });
                Assert.Equal("Winter", value.ToString());
                Assert.Equal("2021", Do(f => Node(f, "2021").ToolTipText));

                Do(f =>
                {
                    typeof(MainForm).GetField("tnRClickedNode", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(f, Node(f, "2021"));
                    Field<ToolStripMenuItem>(f, "restoreToolStripMenuItem").PerformClick();
                });
                // The value read before the restore is checked, so Restore clears the alias on
                // that same object.
                Assert.Null(value.Alias);
                Assert.Equal("2021", value.ToString());
            });
        }
    }
}
