/*
 * Builds a checker plugin from the script window's checker template, then checks its results in a
 * second plugin manager. The first manager opens the script window and answers the confirm dialog
 * of the new-checker item. It then uncomments the template's result lines and saves the code as
 * checker.dll in the plugin folder. After that manager is disposed, a second one is started on the
 * same folder and loads the DLL as its one checker. CheckPmx is then called with one of its three
 * flags set at a time.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static PmxEditor.Tests.BonePluginTests;

namespace PmxEditor.Tests
{
    /// <summary>
    /// The checker template of the C# script plugin (001): 新規作成 - 状態検証 gives a checker whose
    /// commented lines return results with Filter 0, 1 and 2. Uncommented and saved as a plugin
    /// DLL, the checker's results show under the state view's ○, △ and × boxes.
    /// </summary>
    public class ScriptCheckerTemplateTests
    {
        /// <summary>
        /// Runs the library unlocks before any test of this class; ProgramStart does them only once
        /// in a run.
        /// </summary>
        static ScriptCheckerTemplateTests()
        {
            ProgramStart.Unlock();
        }

        [Fact]
        public void CheckerFromTheTemplateBuildsAndItsResultsShowUnderTheBoxesItsNumbersName()
        {
            string folder = PluginHostTests.PluginFolder("001_PESystemPluginCSScript.dll");
            var ed = new PluginHostTestEditor(PluginHostTests.BuildModel());
            var pm = PluginHostTests.StartManager(ed, folder);
            try
            {
                var form = ScriptPluginTests.OpenWindow(pm);
                var menu = (MenuStrip)Control<Control>(form, "menuStrip1");
                var items = menu.Items.OfType<ToolStripMenuItem>().SelectMany(i => i.DropDownItems.Cast<ToolStripItem>()).ToList();

                Assert.Equal(new[] { "確認" }, PluginHostTests.AnswerDialogs(() => items.Single(i => i.Name == "MenuItem_New_Checker").PerformClick(), DialogResult.Yes));
                var code = Control<TextBox>(form, "txtFullCode");
                // Removing the comment marker makes the template's result lines live code, so the
                // built checker returns something for each filter.
                code.Text = code.Text.Replace("// yield return", "yield return");
                var dialogs = ScriptPluginTests.SaveAs(() => items.Single(i => i.Name == "MenuItem_GeneratePlugin").PerformClick(), "checker.dll");
                Assert.Equal("結果", dialogs.Last());
                Assert.True(File.Exists(Path.Combine(folder, "checker.dll")));
            }
            finally { pm.Dispose(); }

            // The second manager scans the folder after the first is disposed, with checker.dll
            // now in it, so the checker count is read from a fresh load.
            var pm2 = PluginHostTests.StartManager(new PluginHostTestEditor(PluginHostTests.BuildModel()), folder);
            try
            {
                Assert.Equal(1, pm2.CheckerPluginCount);
                var pmx = PluginHostTests.BuildModel();
                Assert.Equal("○", pm2.CheckPmx(pmx, true, false, false).Trim());
                Assert.Equal("△", pm2.CheckPmx(pmx, false, true, false).Trim());
                Assert.Equal("×", pm2.CheckPmx(pmx, false, false, true).Trim());
            }
            finally { pm2.Dispose(); }
        }
    }
}
