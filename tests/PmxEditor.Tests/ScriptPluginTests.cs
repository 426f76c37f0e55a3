/*
 * Drives the C# script plugin through its menu item and its script window, as a user would. The
 * helpers register the plugin's menu under a fresh root item, click the entry and find the window
 * among the open forms. They then set the code boxes and press buttons while a timer answers any
 * modal dialog. The tests cover four cases: the window's open and hide toggle, a run that renames
 * a bone, a compile error that leaves the model untouched, and a script saved as a DLL that a
 * second plugin manager loads and runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static PmxEditor.Tests.BonePluginTests;

namespace PmxEditor.Tests
{
    /// <summary>
    /// The C# script plugin (001). Its menu item opens the script window, where a script
    /// is compiled by the platform's C# compiler and run with the host's run args against the
    /// model, or saved as a plugin DLL that the plugin manager then finds and runs.
    /// </summary>
    public class ScriptPluginTests
    {
        const string Dll = "001_PESystemPluginCSScript.dll";
        const string Menu = "C#スクリプト(&S)";

        static ScriptPluginTests()
        {
            ProgramStart.Unlock();
        }

        /// <summary>
        /// Registers the manager's menu under a new root item on each call and returns the one
        /// entry with the given text; Single throws if there are none or several.
        /// </summary>
        static ToolStripItem MenuItem(PluginManager pm, string text)
        {
            var root = new ToolStripMenuItem("Plugin");
            pm.RegisterMenu(root);
            return root.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == text);
        }

        /// <summary>
        /// Clicks the plugin's menu item; returns the script window it opened.
        /// </summary>
        internal static Form OpenWindow(PluginManager pm)
        {
            var item = MenuItem(pm, Menu);
            // Opening the window must raise no modal dialog, which the empty caption list shows.
            Assert.Empty(PluginHostTests.AnswerDialogs(() => item.PerformClick()));
            // The plugin creates the window itself, so it is found by its type name among the
            // application's open forms; Single fails if none or two are open.
            return Application.OpenForms.Cast<Form>().Single(f => f.GetType().Name == "CSScriptForm");
        }

        /// <summary>
        /// Writes the script in the simple form (the tab that wraps it in the header and footer)
        /// and clicks the run button; returns the dialog captions and the output pane.
        /// </summary>
        static Tuple<List<string>, string> RunSimpleScript(Form form, string code)
        {
            Control<TextBox>(form, "txtCode").Text = code;
            // Dialogs are captured while the click runs, so a compile error's message box shows up
            // in the returned captions.
            var dialogs = PluginHostTests.AnswerDialogs(() => Control<Button>(form, "btnExec").PerformClick());
            return Tuple.Create(dialogs, Control<TextBox>(form, "txtOutMessage").Text);
        }

        [Fact]
        public void MenuOpensTheScriptWindowAndASecondClickHidesIt()
        {
            var ed = new PluginHostTestEditor(PluginHostTests.BuildModel());
            var pm = PluginHostTests.StartManager(ed, PluginHostTests.PluginFolder(Dll));
            try
            {
                var form = OpenWindow(pm);

                Assert.True(form.Visible);
                // The window opens with the tab at index 1 selected, and the full code box already
                // holds the class the script is wrapped in.
                Assert.Equal(1, Control<TabControl>(form, "tabCodes").SelectedIndex);
                Assert.Contains("class CSScriptClass : PEPluginClass", Control<TextBox>(form, "txtFullCode").Text);

                // A second click on the same menu text hides the window instead of opening
                // another; MenuItem registers the menu again only to reach the entry.
                PluginHostTests.AnswerDialogs(() => MenuItem(pm, Menu).PerformClick());
                Assert.False(form.Visible);
            }
            finally { pm.Dispose(); }
        }

        [Fact]
        public void ScriptThatRenamesABoneCompilesRunsAndTheModelHoldsTheName()
        {
            var ed = new PluginHostTestEditor(PluginHostTests.BuildModel());
            var pm = PluginHostTests.StartManager(ed, PluginHostTests.PluginFolder(Dll));
            try
            {
                // The header gives the model as pmx; "//+F" adds the footer, which writes it back.
                var r = RunSimpleScript(OpenWindow(pm), "//+F\r\npmx.Bone[2].Name = \"腕\";");

                Assert.Empty(r.Item1);
                // On success the output pane ends with the completion text.
                Assert.EndsWith("終了.", r.Item2);
                Assert.Equal(new[] { "センター", "A", "腕", "C" }, ed.Model.BoneList.Select(b => b.Name));
            }
            finally { pm.Dispose(); }
        }

        [Fact]
        public void ScriptWithACompileErrorShowsTheCompilersMessageAndChangesNothing()
        {
            var ed = new PluginHostTestEditor(PluginHostTests.BuildModel());
            var pm = PluginHostTests.StartManager(ed, PluginHostTests.PluginFolder(Dll));
            try
            {
                // Without quotes, 腕 is an unknown name, so the compiler reports CS0103 and names
                // it.
                var r = RunSimpleScript(OpenWindow(pm), "pmx.Bone[2].Name = 腕;");

                Assert.Equal(new[] { "エラー" }, r.Item1);
                Assert.Contains("CS0103", r.Item2);
                Assert.Contains("腕", r.Item2);
                Assert.Equal(new[] { "センター", "A", "B", "C" }, ed.Model.BoneList.Select(b => b.Name));
                // The failed compile ran nothing, so no update reached the editor and ModelUpdates
                // stays 0.
                Assert.Equal(0, ed.ModelUpdates);
            }
            finally { pm.Dispose(); }
        }

        [Fact]
        public void ScriptSavedAsAPluginDllIsFoundByThePluginManagerAndRuns()
        {
            string folder = PluginHostTests.PluginFolder(Dll);
            var ed = new PluginHostTestEditor(PluginHostTests.BuildModel());
            var pm = PluginHostTests.StartManager(ed, folder);
            try
            {
                var form = OpenWindow(pm);
                // Selects tab index 0 before the whole class text is put in txtFullCode. The class
                // gives its own menu text, スクリプト改名, through its PEPluginOption, and the second
                // manager finds it by that text.
                Control<TabControl>(form, "tabCodes").SelectedIndex = 0;
                Control<TextBox>(form, "txtFullCode").Text =
@"public class CSScriptClass : PEPluginClass
{
    public CSScriptClass() : base()
    {
        m_option = new PEPluginOption(false, true, ""スクリプト改名"");
    }
    public override void Run(IPERunArgs args)
    {
        IPXPmx pmx = args.Host.Connector.Pmx.GetCurrentState();
        pmx.Bone[1].Name = ""肩"";
        args.Host.Connector.Pmx.Update(pmx);
    }
}";
                var menu = (MenuStrip)Control<Control>(form, "menuStrip1");
                // Searches all drop-downs of the window's menu strip for the generate-plugin item;
                // SaveAs types script.dll into the save dialog it opens.
                var dialogs = SaveAs(() => menu.Items.OfType<ToolStripMenuItem>().SelectMany(i => i.DropDownItems.Cast<ToolStripItem>()).Single(i => i.Name == "MenuItem_GeneratePlugin").PerformClick(), "script.dll");
                Assert.Equal("結果", dialogs.Last());
                Assert.True(File.Exists(Path.Combine(folder, "script.dll")));
                // Saving only builds the DLL, so the model's bone names are as before.
                Assert.Equal(new[] { "センター", "A", "B", "C" }, ed.Model.BoneList.Select(b => b.Name));
            }
            finally { pm.Dispose(); }

            // A fresh editor and manager scan the folder, now holding script.dll, and clicking its
            // entry renames bone 1 to 肩.
            var ed2 = new PluginHostTestEditor(PluginHostTests.BuildModel());
            var pm2 = PluginHostTests.StartManager(ed2, folder);
            try
            {
                Assert.Empty(PluginHostTests.AnswerDialogs(() => MenuItem(pm2, "スクリプト改名").PerformClick()));
                Assert.Equal(new[] { "センター", "肩", "B", "C" }, ed2.Model.BoneList.Select(b => b.Name));
            }
            finally { pm2.Dispose(); }
        }

        /// <summary>
        /// Like PluginHostTests.AnswerDialogs, but a file dialog gets fileName typed into its name
        /// box and its accept button clicked.
        /// </summary>
        internal static List<string> SaveAs(Action action, string fileName)
        {
            var captions = new List<string>();
            var answered = new HashSet<Form>();
            // A WinForms timer ticks on the UI thread even while the click's modal loop runs, so
            // its handler can find and answer the dialogs the action opens.
            using (var timer = new Timer())
            {
                timer.Interval = 20;
                timer.Tick += (sender, e) =>
                {
                    foreach (Form f in Application.OpenForms)
                    {
                        // answered.Add returns false for a form already handled, so each modal
                        // form is answered once even if it stays open over later ticks.
                        if (!f.Modal || !answered.Add(f))
                            continue;
                        captions.Add(f.Text);
                        // The name box of a file dialog is taken to be an editable DropDown
                        // ComboBox of exactly that type; a form without one is closed with OK
                        // instead.
                        var name = f.Controls.OfType<ComboBox>().FirstOrDefault(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
                        if (name != null)
                        {
                            name.Text = fileName;
                            f.AcceptButton.PerformClick();
                        }
                        else
                        {
                            f.DialogResult = DialogResult.OK;
                            f.Close();
                        }
                        // One form is handled per tick; a following dialog is picked up on a later
                        // tick, 20 ms on.
                        break;
                    }
                };
                timer.Start();
                action();
                timer.Stop();
            }
            return captions;
        }
    }
}
