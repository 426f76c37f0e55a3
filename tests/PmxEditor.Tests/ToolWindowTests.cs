/*
 * Drives the name editor through its own private toolbar controls, reached by reflection, and
 * checks that a replace followed by an update renames one bone in the model, raises NameUpdated
 * with the bone type, and is taken back by one Undo.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PmxViewForm;
using Xunit;

namespace PmxEditor.Tests
{
    /// <summary>
    /// The editor's tool windows, driven through their own controls under Xvfb: renaming in the
    /// name editor (the windows the 3D view opens: ToolWindowTests.Views.cs).
    /// </summary>
    public partial class ToolWindowTests
    {
        static ToolWindowTests()
        {
            ProgramStart.Unlock();
        }

        /// <summary>
        /// Looks the field up on the runtime type, public or not. A name that is not found leaves f
        /// null, so GetValue throws and the test fails here rather than later.
        /// </summary>
        static T Field<T>(object owner, string name)
        {
            var f = owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
            return (T)f.GetValue(owner);
        }

        [Fact]
        public void NameEditView_ReplaceAndUpdate_RenamesTheModelAndUndoTakesItBack()
        {
            var pmx = PluginHostTests.BuildModel();
            var undo = new LegacyUndoManager(pmx);
            using (var view = new NameEditView(() => pmx, undo))
            {
                NameEditView.ObjectType? updated = null;
                view.NameUpdated += (sender, e) => updated = e.UpdateType;
                view.SetObjectType(NameEditView.ObjectType.Bone);

                Field<ToolStripTextBox>(view, "txtReplaceSrc").Text = "B";
                Field<ToolStripTextBox>(view, "txtReplaceDst").Text = "腕";
                Field<ToolStripButton>(view, "btnReplace").PerformClick();
                // AnswerDialogs answers every dialog the update shows with Yes and returns their
                // captions; exactly one is expected.
                var dialogs = PluginHostTests.AnswerDialogs(
                    () => Field<ToolStripButton>(view, "btnUpdateName").PerformClick(), DialogResult.Yes);

                Assert.Single(dialogs);
                Assert.Equal(new[] { "センター", "A", "腕", "C" }, pmx.BoneList.Select(b => b.Name));
                Assert.Equal("腕_e", pmx.BoneList[2].NameE);
                Assert.Equal(NameEditView.ObjectType.Bone, updated);

                // A single Undo restores the old names, so the whole update was recorded as one
                // step.
                undo.Undo();
                Assert.Equal(new[] { "センター", "A", "B", "C" }, pmx.BoneList.Select(b => b.Name));
            }
        }
    }
}
