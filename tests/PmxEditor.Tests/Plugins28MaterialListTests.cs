using System.Windows.Forms;
using Xunit;
using static PmxEditor.Tests.Plugins15Tests;

namespace PmxEditor.Tests
{
    /// <summary>
    /// Issue 28, item 8: 097_ViewMaterialList's grid, run from its menu item through the plugin
    /// manager, takes a cell edited as a user edits it into the model.
    /// </summary>
    public class Plugins28MaterialListTests
    {
        static Plugins28MaterialListTests()
        {
            ProgramStart.Unlock();
        }

        [Fact]
        public void MaterialListTakesANameTypedIntoItsGridIntoTheModel()
        {
            var ed = new PluginHostTestEditor(PluginHostTests.BuildModel());
            Assert.Empty(Run(ed, "097_ViewMaterialList.dll", "[View] 材質情報一覧"));
            var form = OpenForm("ViewMaterialList.MainForm");
            try
            {
                var grid = Control<DataGridView>(form, "MaterialList");
                grid.CurrentCell = grid["Name", 0];
                Assert.True(grid.BeginEdit(false));
                grid.EditingControl.Text = "改名";
                Assert.True(grid.EndEdit());
                Assert.Equal("改名", ed.Model.MaterialList[0].Name);
            }
            finally
            {
                form.Dispose();
            }
        }
    }
}
