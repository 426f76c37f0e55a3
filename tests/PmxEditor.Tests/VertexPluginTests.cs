/*
 * Loads each plugin from a folder of its own through PluginManager, bridged to a test editor that
 * holds the model and the selections. Each test clicks the plugin's menu item and then checks the
 * model or the selection. Start builds the bridge, with Recorder proxies standing in for the
 * transform view and the view setting. Click registers the menu, checks the item's text and
 * returns the captions of any dialogs. Plugins that open a window are driven through its controls,
 * found by name, and where a test opens one, that window or the manager is disposed or closed in
 * finally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Windows.Forms;
using PEPlugin;
using PEPlugin.View;
using PmxLib;
using PXCPlugin;
using SlimDX;
using Xunit;
using static PmxEditor.Tests.BonePluginTests;

namespace PmxEditor.Tests
{
    /// <summary>
    /// The vertex, face and selection plugins, each found in a _plugin folder, listed on
    /// the menu under its option text and run from there against a model through the editor's
    /// classes.
    /// </summary>
    public class VertexPluginTests
    {
        static VertexPluginTests()
        {
            ProgramStart.Unlock();
        }

        /// <summary>
        /// Answers an interface with default values and keeps what was set on it: the main
        /// window's transform view and view setting, which the test editor does not play.
        /// </summary>
        internal class Recorder<T> : RealProxy
        {
            /// <summary>
            /// Holds the last value given to each setter, keyed by property name.
            /// </summary>
            public readonly Dictionary<string, object> Set = new Dictionary<string, object>();
            public Recorder() : base(typeof(T)) { }
            /// <summary>
            /// Casts the transparent proxy to T; every call made on it goes to Invoke.
            /// </summary>
            public T Proxy { get { return (T)GetTransparentProxy(); } }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                var m = (MethodInfo)call.MethodBase;
                // A setter named set_Foo stores its one argument under Foo, and a later set of the
                // same property overwrites it.
                if (m.Name.StartsWith("set_"))
                    Set[m.Name.Substring(4)] = call.InArgs[0];
                // Value-type results get a zeroed instance and everything else gets null.
                // System.Void is itself a value type, so the second check keeps void methods from
                // reaching Activator.
                object ret = m.ReturnType.IsValueType && m.ReturnType != typeof(void) ? Activator.CreateInstance(m.ReturnType) : null;
                return new ReturnMessage(ret, null, 0, call.LogicalCallContext, call);
            }
        }

        /// <summary>
        /// PluginHostTests.StartManager with the plugin copied alone into a new _plugin folder, and
        /// a transform view and view setting beside the model view.
        /// </summary>
        internal static PluginManager Start(PluginHostTestEditor ed, string dll, Recorder<IPEViewSettingConnector> setting = null)
        {
            // The test editor serves as all three model and form connectors. A setting recorder
            // passed in lets the caller read back what the plugin set on the view setting; without
            // one, a throwaway recorder is used.
            var bridge = new PluginBridge();
            bridge.PmdConnector = ed;
            bridge.PmxConnector = ed;
            bridge.FormConnector = ed;
            bridge.ViewConnector = new PEViewConnector(ed, (setting ?? new Recorder<IPEViewSettingConnector>()).Proxy, null,
                new Recorder<IPETransformViewConnector>().Proxy, null);
            bridge.CPluginConnector = new PXCPluginConnector();
            var pm = new PluginManager(bridge);
            pm.FindPlugins(PluginHostTests.PluginFolder(dll));
            return pm;
        }

        /// <summary>
        /// Clicks the plugin's menu item, found under its option text; returns the captions of
        /// the dialogs it showed.
        /// </summary>
        internal static List<string> Click(PluginManager pm, string menu, DialogResult answer = DialogResult.OK)
        {
            var root = new ToolStripMenuItem("Plugin");
            pm.RegisterMenu(root);
            // Single fails unless the root got exactly one item, the one plugin loaded.
            var item = root.DropDownItems.Cast<ToolStripItem>().Single();
            Assert.Equal(menu, item.Text);
            return PluginHostTests.AnswerDialogs(() => item.PerformClick(), answer);
        }

        /// <summary>
        /// Bones center(0), A(1), B(2) up the Y axis; vertices 0/1, 2/3 mirrored across X = 0,
        /// 4 and 5 on the centre plane, 6 and 7 off to the side; faces F0(0,1,4) F1(0,2,5) in
        /// material m0, F2(1,3,5) F3(6,7,2) in m1.
        /// </summary>
        static PmxS VertexModel()
        {
            var pmx = new PmxS();
            // A and B are added after what Initialize sets up, as bones 1 and 2, and each is a
            // child of the bone before it.
            pmx.Initialize();
            for (int i = 0; i < 2; i++)
            {
                var b = new PmxBone();
                b.Name = i == 0 ? "A" : "B";
                b.Parent = i;
                b.Position = new Vector3(0, i + 1, 0);
                pmx.BoneList.Add(b);
            }
            var pos = new[] { new Vector3(1, 1, 0), new Vector3(-1, 1, 0), new Vector3(2, 0, 0), new Vector3(-2, 0, 0),
                new Vector3(0, 3, 0), new Vector3(0, -3, 0), new Vector3(3, 3, 3), new Vector3(4, 3, 3) };
            // Vertex 1's normal is not the mirror of vertex 0's, so a mirrored copy shows as a
            // change: mirroring (−0.8, 0.6, 0) across X = 0 gives (0.8, 0.6, 0).
            var nor = new[] { new Vector3(0.6f, 0.8f, 0), new Vector3(-0.8f, 0.6f, 0), new Vector3(0, 0, 1), new Vector3(0, 0, -1),
                new Vector3(0, 1, 0), new Vector3(0, -1, 0), new Vector3(1, 0, 0), new Vector3(1, 0, 0) };
            for (int i = 0; i < pos.Length; i++)
            {
                var v = new PmxVertex();
                v.Position = pos[i];
                v.Normal = nor[i];
                // Vertices 0 and 1 go fully to bone 1 and the rest to bone 2. The second weight
                // slot is left as it is, and the weight test reads it as bone −1.
                v.Weight[0].Bone = i < 2 ? 1 : 2;
                v.Weight[0].Value = 1f;
                pmx.VertexList.Add(v);
            }
            pmx.FaceList.AddRange(new[] { 0, 1, 4, 0, 2, 5, 1, 3, 5, 6, 7, 2 });
            for (int i = 0; i < 2; i++)
            {
                var m = new PmxMaterial();
                m.Name = "m" + i;
                // FaceCount counts FaceList entries: 6 gives each material two triangles, F0 and
                // F1 to m0, and F2 and F3 to m1.
                m.FaceCount = 6;
                pmx.MaterialList.Add(m);
            }
            return pmx;
        }

        static Vector3[] Normals(PmxS pmx) { return pmx.VertexList.Select(v => v.Normal).ToArray(); }
        static Vector3[] Positions(PmxS pmx) { return pmx.VertexList.Select(v => v.Position).ToArray(); }

        internal static void Near(Vector3 expected, Vector3 actual)
        {
            Assert.True((expected - actual).Length() < 1e-4f, expected + " != " + actual);
        }

        [Fact]
        public void MirrorNormalLeftGivesTheRightVertexTheMirroredNormalOfTheLeftOne()
        {
            var ed = new PluginHostTestEditor(VertexModel());
            var before = Normals(ed.Model);
            ed.SelectedVertices = new[] { 1, 0 };

            // An empty list means the plugin showed no dialog.
            Assert.Empty(Click(Start(ed, "005_ChangeMirrorVertexNormalL.dll"), "[VERTEX] 選択した２頂点の法線を対称にする（左側基準）"));

            var after = Normals(ed.Model);
            // Vertex 0 takes vertex 1's normal with X negated, and every other normal is
            // unchanged.
            Near(new Vector3(0.8f, 0.6f, 0), after[0]);
            Assert.Equal(before.Skip(1), after.Skip(1));
        }

        [Fact]
        public void MirrorPositionRightMovesTheLeftVertexToTheMirrorOfTheRightOne()
        {
            var pmx = VertexModel();
            // Vertex 3 is moved off the mirror of vertex 2, so the plugin's reset of it shows in
            // the result.
            pmx.VertexList[3].Position = new Vector3(-2.5f, 0.5f, 1);
            var ed = new PluginHostTestEditor(pmx);
            var before = Positions(pmx);
            ed.SelectedVertices = new[] { 3, 2 };

            Assert.Empty(Click(Start(ed, "045_ChangeMirrorVertexPositionR.dll"), "[VERTEX] 選択した２頂点の位置を対称にする（右側基準）"));

            var after = Positions(ed.Model);
            // Vertex 3 becomes the mirror of vertex 2's (2, 0, 0), so here the vertex at positive
            // X is kept and the other is moved.
            Near(new Vector3(-2, 0, 0), after[3]);
            Assert.Equal(before.Where((v, i) => i != 3), after.Where((v, i) => i != 3));
        }

        [Theory]
        [InlineData("005_ChangeMirrorVertexNormalL.dll", "[VERTEX] 選択した２頂点の法線を対称にする（左側基準）")]
        [InlineData("045_ChangeMirrorVertexPositionR.dll", "[VERTEX] 選択した２頂点の位置を対称にする（右側基準）")]
        public void MirrorPairPluginsWantExactlyTwoVerticesAndSayNotAndChangeNothing(string dll, string menu)
        {
            var ed = new PluginHostTestEditor(VertexModel());
            var normals = Normals(ed.Model);
            var positions = Positions(ed.Model);
            ed.SelectedVertices = new[] { 0, 1, 2 };

            // With three vertices selected, one dialog with an empty caption appears, and neither
            // normals nor positions move.
            Assert.Equal(new[] { "" }, Click(Start(ed, dll), menu));

            Assert.Equal(normals, Normals(ed.Model));
            Assert.Equal(positions, Positions(ed.Model));
        }

        [Fact]
        public void AverageNormalAveragesEachSelectedVertexWithTheCoincidentOnesNotFacingAway()
        {
            var pmx = VertexModel();
            // Beside vertex 0: one at its place facing along +Y, one facing away (left out).
            foreach (var n in new[] { new Vector3(0, 1, 0), new Vector3(-0.6f, -0.8f, 0) })
            {
                var v = new PmxVertex();
                // Both added vertices, 8 and 9, sit 0.005 from vertex 0. The second one's normal
                // is exactly opposite vertex 0's (0.6, 0.8, 0).
                v.Position = new Vector3(1, 1.005f, 0);
                v.Normal = n;
                pmx.VertexList.Add(v);
            }
            var ed = new PluginHostTestEditor(pmx);
            var before = Normals(pmx);
            ed.SelectedVertices = new[] { 0, 2 };

            Assert.Empty(Click(Start(ed, "043_AverageVertexNormal.dll"), "[VERTEX] 近傍頂点の法線平均（鋭角位置のみ）"));

            var after = Normals(ed.Model);
            // (0.3, 0.9, 0) is the plain mean of (0.6, 0.8, 0) and (0, 1, 0), not rescaled to
            // length 1. Vertex 2 has no coincident vertex and keeps its normal, and the added
            // vertices keep theirs.
            Near(new Vector3(0.3f, 0.9f, 0), after[0]);
            Assert.Equal(before.Skip(1), after.Skip(1));
        }

        [Fact]
        public void SphericalNormalPointsTheSelectedNormalsAwayFromTheCentreOfTheSelection()
        {
            var ed = new PluginHostTestEditor(VertexModel());
            var before = Normals(ed.Model);
            ed.SelectedVertices = new[] { 0, 1, 4 };
            ed.SelectedBones = new[] { 1 };
            // The script plugin opens its own window, which is found afterwards among the open
            // forms.
            Assert.Empty(Click(Start(ed, "088_PECSScriptPlugin.dll"), "法線球面化"));
            var form = OpenForm("PECSScriptPlugin.myForm");
            try
            {
                var buttons = form.Controls.OfType<Button>().ToList();
                // 重1: the centre is the mean of the selected vertices and bones, (0, 1.5, 0).
                buttons.Single(b => b.Text == "重1").PerformClick();
                Assert.Equal(new[] { 0m, 1.5m, 0m }, form.Controls.OfType<NumericUpDown>().Select(n => n.Value));
                var dialogs = PluginHostTests.AnswerDialogs(() => buttons.Single(b => b.Text == "選択頂点に適用").PerformClick());
                Assert.Empty(dialogs);
            }
            finally
            {
                // Disposed in finally so the window cannot stay open for a later test that looks
                // forms up by type.
                form.Dispose();
            }

            var after = Normals(ed.Model);
            // For vertex 0 the offset from (0, 1.5, 0) is (1, −0.5, 0), of length √1.25, so its
            // unit normal is (s, −0.5s, 0) with s = 1 / √1.25. Vertex 4's offset (0, 1.5, 0) gives
            // (0, 1, 0).
            float s = 1 / (float)Math.Sqrt(1.25);
            Near(new Vector3(s, -0.5f * s, 0), after[0]);
            Near(new Vector3(-s, -0.5f * s, 0), after[1]);
            Near(new Vector3(0, 1, 0), after[4]);
            Assert.Equal(before.Where((v, i) => i != 0 && i != 1 && i != 4), after.Where((v, i) => i != 0 && i != 1 && i != 4));
        }

        [Fact]
        public void SelectMirrorVertexAddsTheMirroredVerticesToTheSelection()
        {
            var ed = new PluginHostTestEditor(VertexModel());
            ed.SelectedVertices = new[] { 0, 2, 4 };

            // The mirrors are appended after the old selection in its order: 0 gives 1, 2 gives 3
            // and 4 gives itself, and the repeat of 4 is kept.
            Assert.Empty(Click(Start(ed, "074_SelectMirrorVertex.dll"), "[VERTEX] 選択頂点の鏡像位置にある頂点を選択"));

            // Vertex 4 lies on the centre plane and is its own mirror.
            Assert.Equal(new[] { 0, 2, 4, 1, 3, 4 }, ed.SelectedVertices);
        }

        [Fact]
        public void SelectMirrorVertexWithNoMirrorFoundSaysSoAndKeepsTheSelection()
        {
            var ed = new PluginHostTestEditor(VertexModel());
            ed.SelectedVertices = new[] { 6 };

            // Vertex 6 at (3, 3, 3) has no vertex at (−3, 3, 3), so one dialog with an empty
            // caption appears and the selection is left alone.
            Assert.Equal(new[] { "" }, Click(Start(ed, "074_SelectMirrorVertex.dll"), "[VERTEX] 選択頂点の鏡像位置にある頂点を選択"));

            Assert.Equal(new[] { 6 }, ed.SelectedVertices);
        }

        [Fact]
        public void SelectNextFaceSelectsTheVisibleFacesSharingAVertexWithTheSelectedOnes()
        {
            var ed = new PluginHostTestEditor(VertexModel());
            // SelectedFaces holds FaceList slots, three per face, so 0, 1, 2 is face F0; the check
            // below divides by 3 to get faces back.
            ed.SelectedFaces = new[] { 0, 1, 2 };
            // The view's unmasked vertices (GetVertexIndices): all but 3.
            ed.SelectedMaterials = new[] { 0, 1, 2, 4, 5, 6, 7 };

            Assert.Empty(Click(Start(ed, "075_SelectNextFace.dll"), "[FACE] 選択している面と頂点を共有する面を選択"));

            // F1 shares vertex 0 with F0; F2 shares vertex 1 but has the masked vertex 3; F3
            // shares none.
            Assert.Equal(new[] { 0, 1 }, ed.SelectedFaces.Select(slot => slot / 3).Distinct().OrderBy(f => f));
        }

        [Fact]
        public void VertexListShowsTheSelectedVerticesAndADoubleClickedRowBecomesTheSelection()
        {
            var ed = new PluginHostTestEditor(VertexModel());
            ed.SelectedVertices = new[] { 2, 5, 6 };
            var pm = Start(ed, "076_SelectVertexList.dll");
            Assert.Empty(Click(pm, "[VERTEX] 選択頂点の個別選択"));
            try
            {
                var grid = Control<DataGridView>(OpenForm("SelectVertexList.MainForm"), "ViewVertexList");
                Assert.Equal(new[] { 2, 5, 6 }, grid.Rows.Cast<DataGridViewRow>().Select(r => (int)r.Cells["Index"].Value));

                // OnCellDoubleClick is protected, so it is called by reflection to raise the
                // double-click on column 0 of row 1, the row of vertex 5.
                typeof(DataGridView).GetMethod("OnCellDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(grid, new object[] { new DataGridViewCellEventArgs(0, 1) });

                Assert.Equal(new[] { 5 }, ed.SelectedVertices);
            }
            finally
            {
                pm.Dispose();
            }
        }

        [Fact]
        public void MirrorOperationsFormMovesMirroredPairsCopiesNormalsAndSelectsMirrors()
        {
            var ed = new PluginHostTestEditor(VertexModel());
            var before = Positions(ed.Model);
            var pm = Start(ed, "091_TVertex.dll");
            Assert.Empty(Click(pm, "[VERTEX] 選択頂点の鏡像操作"));
            try
            {
                var form = OpenForm("TVertex.MainForm");
                Control<NumericUpDown>(form, "C_Offset").Value = 0.5m;
                Func<string, List<string>> press = name => PluginHostTests.AnswerDialogs(() => Control<Button>(form, name).PerformClick());

                ed.SelectedVertices = new[] { 0, 1 };
                Assert.Empty(press("B_X"));
                Assert.Empty(press("ChangeMirrorVertexNormalL"));
                ed.SelectedVertices = new[] { 2 };
                // SelectMirrorVertex extends the selection to 2 and 3, the pair that B_N then
                // works on.
                Assert.Empty(press("SelectMirrorVertex"));
                Assert.Equal(new[] { 2, 3 }, ed.SelectedVertices);
                Assert.Empty(press("B_N"));

                var p = Positions(ed.Model);
                // B_X moved the pair 0.5 apart along X, vertex 0 to 1.5 and vertex 1 to −1.5. B_N
                // moved vertices 2 and 3 by 0.5 along their own normals, (0, 0, 1) and (0, 0, −1).
                Near(new Vector3(1.5f, 1, 0), p[0]);
                Near(new Vector3(-1.5f, 1, 0), p[1]);
                Near(new Vector3(2, 0, 0.5f), p[2]);
                Near(new Vector3(-2, 0, -0.5f), p[3]);
                // Vertices 4 to 7 were never selected for a move and keep their places.
                Assert.Equal(before.Skip(4), p.Skip(4));
                Near(new Vector3(0.8f, 0.6f, 0), ed.Model.VertexList[0].Normal);

                // Three vertices for a pair operation: a message, and nothing moves.
                ed.SelectedVertices = new[] { 4, 5, 6 };
                Assert.Single(press("ChangeMirrorVertexPositionR"));
                Assert.Equal(p, Positions(ed.Model));
            }
            finally
            {
                pm.Dispose();
            }
        }

        [Fact]
        public void WeightControlWritesTheTypeBonesAndSliderWeightsToTheListedVertices()
        {
            var ed = new PluginHostTestEditor(VertexModel());
            ed.SelectedVertices = new[] { 2, 6 };
            var pm = Start(ed, "100_WeightControl.dll");
            Assert.Empty(Click(pm, "[VERTEX] ウェイト調整"));
            try
            {
                var form = OpenForm("WeightControl.MainForm");
                Func<string, List<string>> press = name => PluginHostTests.AnswerDialogs(() => Control<Button>(form, name).PerformClick());
                // bGetSelectedVertex lists the selected vertices 2 and 6 in the form.
                Assert.Empty(press("bGetSelectedVertex"));
                var list = Control<ListBox>(form, "VertexListBox");
                Assert.Equal(2, list.Items.Count);
                list.SetSelected(1, true);

                // A bone too many for BDEF1: refused, the model keeps its weights.
                Control<RadioButton>(form, "rBDEF1").Checked = true;
                Control<ComboBox>(form, "cBone2").SelectedIndex = 1;
                Assert.Equal(new[] { "エラー" }, press("bUpdate"));
                Assert.Equal(new[] { 2, 2 }, new[] { 2, 6 }.Select(i => ed.Model.VertexList[i].Weight[0].Bone));
                Assert.Equal(new[] { -1, -1 }, new[] { 2, 6 }.Select(i => ed.Model.VertexList[i].Weight[1].Bone));

                // BDEF2 on A and B, 0.5/0.5 moved by one step of the first bone's + button.
                Control<RadioButton>(form, "rBDEF2").Checked = true;
                // The bone boxes list one entry above the bone index: entry 2 is bone 1 (A) and
                // entry 3 is bone 2 (B), as the checks after the form closes show.
                Control<ComboBox>(form, "cBone1").SelectedIndex = 2;
                Control<ComboBox>(form, "cBone2").SelectedIndex = 3;
                Control<TextBox>(form, "tWeight1").Text = "0.5";
                Control<TextBox>(form, "tWeight2").Text = "0.5";
                // One press of the first bone's + button moves the pair from 0.5/0.5 to 0.51/0.49,
                // a step of 0.01.
                Assert.Empty(press("tBarBone1P"));
                Assert.Empty(press("bUpdate"));
            }
            finally
            {
                pm.Dispose();
            }

            foreach (int i in new[] { 2, 6 })
            {
                var v = ed.Model.VertexList[i];
                Assert.Equal(PmxVertex.DeformType.BDEF2, v.Deform);
                Assert.Equal(new[] { 1, 2 }, v.Weight.Take(2).Select(w => w.Bone));
                Assert.Equal(0.51f, v.Weight[0].Value, 4);
                Assert.Equal(0.49f, v.Weight[1].Value, 4);
            }
            // Vertex 3 was not listed and keeps its single bone 2 at weight 1.
            Assert.Equal(2, ed.Model.VertexList[3].Weight[0].Bone);
            Assert.Equal(1f, ed.Model.VertexList[3].Weight[0].Value);
        }

        [Fact]
        public void WeightControlWritesBonesOfTheReloadedModel()
        {
            var ed = new PluginHostTestEditor(VertexModel());
            ed.SelectedVertices = new[] { 2, 6 };
            var pm = Start(ed, "100_WeightControl.dll");
            Assert.Empty(Click(pm, "[VERTEX] ウェイト調整"));
            // The newest one: another run's form may still be open.
            var form = Application.OpenForms.Cast<Form>().Last(f => f.GetType().FullName == "WeightControl.MainForm");
            try
            {
                Func<string, List<string>> press = name => PluginHostTests.AnswerDialogs(() => Control<Button>(form, name).PerformClick());
                Assert.Empty(press("bGetSelectedVertex"));
                // The model is edited in the host, then reloaded: the bone boxes list its bones.
                ed.Model.BoneList.Add(new PmxBone() { Name = "C", Parent = 0 });
                Assert.Empty(press("bReload"));
                Control<ListBox>(form, "VertexListBox").SetSelected(1, true);

                Control<RadioButton>(form, "rBDEF1").Checked = true;
                // Entry 2 gives bone 1 (A), and the other three boxes are set back to entry 0.
                Control<ComboBox>(form, "cBone1").SelectedIndex = 2;
                foreach (var c in new[] { "cBone2", "cBone3", "cBone4" })
                    Control<ComboBox>(form, c).SelectedIndex = 0;
                Assert.Empty(press("bUpdate"));
            }
            finally
            {
                form.Dispose();
                pm.Dispose();
            }

            // The host's model still has all four bones after the plugin's update.
            Assert.Equal(4, ed.Model.BoneList.Count);
            Assert.Equal(new[] { 1, 1 }, new[] { 2, 6 }.Select(i => ed.Model.VertexList[i].Weight[0].Bone));
        }

        [Fact]
        public void WeightTargetReplaceMovesTheSourceBoneWeightsToTheTargetWithinTheTickedMaterials()
        {
            // PMD-style vertices, as the plugin reads them: two bones each (the second one the
            // center, weight 0).
            var pmx = VertexModel();
            foreach (var v in pmx.VertexList)
            {
                v.Weight[1].Bone = 0;
                v.Deform = PmxVertex.DeformType.BDEF2;
            }
            var ed = new PluginHostTestEditor(pmx);
            Assert.Empty(Click(Start(ed, "101_ResourceLoader.dll"), "权重对象骨骼置换"));
            var form = OpenForm("WeightTargetReplace.Form1");
            try
            {
                Func<List<string>> go = () => PluginHostTests.AnswerDialogs(() => Control<Button>(form, "btnGo").PerformClick());
                // No source bone chosen: the form says so and nothing changes.
                Control<ComboBox>(form, "cbBoneSrc1").SelectedIndex = -1;
                Assert.Empty(go());
                Assert.Equal("骨骼没有被选中。", Control<Label>(form, "lblMessage").Text);

                // B → A, material m1 unticked: of B's vertices only 4 has no face in m1.
                Control<ComboBox>(form, "cbBoneSrc1").SelectedIndex = 2;
                // In these boxes the entry is the bone index itself: source entry 2 is B and
                // target entry 1 is A.
                Control<ComboBox>(form, "cbBoneDst1").SelectedIndex = 1;
                Control<CheckedListBox>(form, "listMaterials").SetItemChecked(1, false);
                Assert.Empty(go());
            }
            finally
            {
                // Closed in finally so the form does not linger for later tests.
                form.Close();
            }

            // Vertices 2 to 7 carry B. m1's faces F2 and F3 use vertices 1, 2, 3, 5, 6 and 7,
            // which leaves vertex 4 as the only one moved to A; vertices 0 and 1 were on A
            // already.
            Assert.Equal(new[] { 1, 1, 2, 2, 1, 2, 2, 2 }, ed.Model.VertexList.Select(v => v.Weight[0].Bone));
        }
    }
}
