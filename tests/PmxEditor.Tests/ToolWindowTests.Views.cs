/*
 * UI tests of the tool windows that the editor's 3D view opens. Each test builds a model with
 * PluginHostTests.BuildModel, opens a PMXView on it through OpenView, works controls fetched with
 * Field by their field names, and checks the model and undo state. Modal dialogs are answered
 * either by a timer that clicks their accept button or through PluginHostTests.AnswerDialogs, so
 * no user is needed. The transform view tests drive the pose slider and undo, the morph editor
 * test appends a morph, the skeleton view test saves and reloads bones, and the store form test
 * moves an entry down.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PmxLib;
using PmxViewForm;
using SlimDX;
using Xunit;

namespace PmxEditor.Tests
{
    /// <summary>
    /// The tool windows the 3D view opens, with a model: the pose slider of the transform view,
    /// a morph made in the morph editor, and the skeleton view's save and load.
    /// </summary>
    public partial class ToolWindowTests
    {
        /// <summary>
        /// The editor's 3D view with a model, the way the main window sets it up; its tool windows
        /// are created by the view itself.
        /// </summary>
        static PMXView OpenView(PmxS pmx)
        {
            var view = new PMXView();
            view.SetUndoManager(new LegacyUndoManager(pmx));
            view.PmxDraw.SetPMX(pmx);
            view.Show();
            return view;
        }

        /// <summary>
        /// Presses the accept button of the file dialog the action opens, so the dialog takes the
        /// file name the code put in it.
        /// </summary>
        static void AcceptFileDialog(Action action)
        {
            // A WinForms timer ticks through the message loop, which the modal dialog opened by
            // action keeps running; each 50 ms tick looks for a modal form with an accept button.
            using (var timer = new Timer())
            {
                timer.Interval = 50;
                timer.Tick += (sender, e) =>
                {
                    foreach (Form f in Application.OpenForms)
                    {
                        if (f.Modal && f.AcceptButton != null)
                        {
                            // The timer stops before the click, so only one dialog is accepted.
                            timer.Stop();
                            f.AcceptButton.PerformClick();
                            break;
                        }
                    }
                };
                timer.Start();
                action();
                // This also stops the timer when action opened no dialog, so it cannot fire after
                // the test moves on.
                timer.Stop();
            }
        }

        static void Near(Vector3 expected, Vector3 actual)
        {
            // A distance of under 0.001 allows for float error from the rotations.
            Assert.True(Vector3.Distance(expected, actual) < 1e-3f, "expected " + expected + " got " + actual);
        }

        [Fact]
        public void TransformView_PoseSlider_RotatesTheBoneAndUndoTakesItBack()
        {
            var pmx = PluginHostTests.BuildModel();
            using (var view = OpenView(pmx))
            {
                var tv = view.TransView;
                tv.Show();
                var draw = tv.TransDraw;
                int undoCount = draw.TransUndoManager.UndoCount;
                // This is a quarter turn about Z, the pose B the slider blends towards.
                var rot = Quaternion.RotationAxis(Vector3.UnitZ, (float)Math.PI / 2);
                var poseB = new Vpd();
                poseB.PoseList.Add(new Vpd.PoseData("B", rot, Vector3.Zero));
                tv.SliderView.SetPoseB(poseB);

                // At a slider value of 1.0 the bone gets all of pose B's rotation.
                Field<PSliderCtrl>(tv.SliderView, "pSlider").SetValue(1.0);

                // The absolute dot product accepts both q and -q, which are the same rotation;
                // index 2 is bone B, after センター and A.
                Assert.True(Math.Abs(Quaternion.Dot(rot, draw.TransformModel[2].Rotation)) > 0.999f);
                // vertex 0 hangs on bone B at (0,2,0): a quarter turn about Z takes (0,0,0) to (2,2,0)
                Near(new Vector3(2, 2, 0), draw.GetTransformedShapePmx().VertexList[0].Position);
                // Setting the slider records exactly one undo step.
                Assert.Equal(undoCount + 1, draw.TransUndoManager.UndoCount);

                Field<ToolStripMenuItem>(tv, "MenuItem_Undo").PerformClick();

                Assert.Equal(Quaternion.Identity, draw.TransformModel[2].Rotation);
                Near(Vector3.Zero, draw.GetTransformedShapePmx().VertexList[0].Position);
                Assert.Equal(1, draw.TransUndoManager.RedoCount);
            }
        }

        [Fact]
        public void TransformView_PoseSliderMovedTwiceByKey_UndoTakesBackTheSecondStepOnly()
        {
            var pmx = PluginHostTests.BuildModel();
            using (var view = OpenView(pmx))
            {
                var tv = view.TransView;
                tv.Show();
                var poseB = new Vpd();
                poseB.PoseList.Add(new Vpd.PoseData("B", Quaternion.RotationAxis(Vector3.UnitZ, (float)Math.PI / 2), Vector3.Zero));
                tv.SliderView.SetPoseB(poseB);
                var slider = Field<PSliderCtrl>(tv.SliderView, "pSlider");

                // as an arrow key or the wheel moves it: the track bar's value, with no drag
                slider.SliderValue = 50;
                slider.SliderValue = 100;
                Field<ToolStripMenuItem>(tv, "MenuItem_Undo").PerformClick();

                var half = Quaternion.RotationAxis(Vector3.UnitZ, (float)Math.PI / 4);
                Assert.True(Math.Abs(Quaternion.Dot(half, tv.TransDraw.TransformModel[2].Rotation)) > 0.999f);
            }
        }

        [Fact]
        public void MorphEditView_AppendsAMorphOfTheEditedShape()
        {
            var pmx = PluginHostTests.BuildModel();
            using (var view = OpenView(pmx))
            {
                var me = view.MorphEditView;
                me.Show();
                // Checking the box puts the view into morph edit mode, as the next assertion
                // checks.
                Field<CheckBox>(me, "chkMorphEditStart").Checked = true;
                Assert.Equal(PMXView.ExEditMode.MorphEdit, view.ExEditState);

                // Only vertex 1 moves, by +1 in z, so the new morph should hold one offset.
                pmx.VertexList[1].Position += new Vector3(0, 0, 1);
                Field<TextBox>(me, "txtMorphName").Text = "edited";
                // The append asks one question, answered Yes.
                var dialogs = PluginHostTests.AnswerDialogs(() => Field<Button>(me, "btnMorphAppend").PerformClick(), DialogResult.Yes);

                Assert.Single(dialogs);
                var m = pmx.MorphList.Last();
                Assert.Equal("edited", m.Name);
                var off = Assert.IsType<PmxVertexMorph>(Assert.Single(m.OffsetList));
                // The offset is the edited position minus the original one: (0, 0, 1) on vertex 1.
                Assert.Equal(1, off.Index);
                Near(new Vector3(0, 0, 1), off.Offset);
                // The new morph is also added to the expression frame as the last morph index.
                Assert.Contains(pmx.ExpNode.ElementList, e => e.ElementType == PmxNode.ElementType.Morph && e.Index == pmx.MorphList.Count - 1);

                // ending the edit puts the vertices back and keeps the new morph
                PluginHostTests.AnswerDialogs(() => Field<CheckBox>(me, "chkMorphEditStart").Checked = false, DialogResult.Yes);
                Assert.Equal(PMXView.ExEditMode.None, view.ExEditState);
                // Vertex 1 is back at its original (1, 0, 0) once the edit ends.
                Near(new Vector3(1, 0, 0), view.PmxDraw.Pmx.VertexList[1].Position);
                Assert.Equal("edited", view.PmxDraw.Pmx.MorphList.Last().Name);
            }
        }

        [Fact]
        public void SkeletonView_SaveAndLoad_KeepsTheBones()
        {
            var pmx = PluginHostTests.BuildModel();
            pmx.InitializeSkeleton();
            string path = Path.Combine(Path.GetTempPath(), "ed_skeleton_" + Guid.NewGuid().ToString("N") + ".psk");
            try
            {
                using (var view = OpenView(pmx))
                {
                    var sk = view.SkeletonView;
                    // The private path is set through reflection, so the save dialog opens on the
                    // temp path that AcceptFileDialog then accepts.
                    typeof(PmxSkeletonView).GetField("m_pksPath", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(sk, path);
                    AcceptFileDialog(() => Field<ToolStripMenuItem>(sk, "MenuItem_SaveSkeletonAll").PerformClick());
                    Assert.True(File.Exists(path));

                    var empty = new PmxS();
                    empty.Initialize();
                    // The view is switched to an empty model, so every bone checked below can only
                    // have come from the file.
                    view.PmxDraw.SetPMX(empty);
                    bool loaded = false;
                    var dialogs = PluginHostTests.AnswerDialogs(() => loaded = sk.LoadSkeleton(path, false));

                    Assert.True(loaded);
                    Assert.Single(dialogs);     // the load selection
                    Assert.Equal(new[] { "センター", "A", "B", "C" }, empty.BoneList.Select(b => b.Name));
                    Assert.Equal(new[] { -1, 0, 1, 2 }, empty.BoneList.Select(b => b.Parent));
                    // Bone C is read back at (0, 3, 0).
                    Near(new Vector3(0, 3, 0), empty.BoneList[3].Position);
                    Assert.Equal(new[] { "body0", "body1" }, empty.BodyList.Select(b => b.Name));
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void PmxStoreForm_MoveDown_SwapsTheEntryWithTheNextOne()
        {
            var list = Enumerable.Range(0, 3).Select(i => new PmxStoreForm.PMXStoreInfo(PluginHostTests.BuildModel())).ToList();
            var a = list[0];
            var b = list[1];
            using (var view = OpenView(PluginHostTests.BuildModel()))
            using (var form = new PmxStoreForm(list, view.PmxDraw.Manager))
            {
                // The first entry is selected, so Down swaps it with the second one, and the
                // selection follows to index 1.
                Field<ListBox>(form, "lstPmx").SelectedIndex = 0;

                Field<ToolStripMenuItem>(form, "MenuItem_Down").PerformClick();

                Assert.Same(b, form.PmxList[0]);
                Assert.Same(a, form.PmxList[1]);
                Assert.Equal(1, form.SelectedPmx);
            }
        }
    }
}
