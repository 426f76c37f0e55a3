using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PEPlugin.Form;
using PmxLib;
using SlimDX;
using Xunit;
using static PmxEditor.Tests.BonePluginTests;

namespace PmxEditor.Tests
{
    /// <summary>
    /// The morph plugins: each found in a _plugin folder, listed under its option text
    /// and run from that menu item (or its form) against a model with several morphs.
    /// </summary>
    public class MorphPluginTests
    {
        /// <summary>
        /// Runs once, before the first test of this class, so every plugin run below sees the state
        /// ProgramStart.Unlock sets.
        /// </summary>
        static MorphPluginTests()
        {
            ProgramStart.Unlock();
        }

        /// <summary>
        /// The humanoid of BonePluginTests with vertices 0–3 at (-1,0,0), (1,1,0), (2,-1,1),
        /// (-2,2,-1); a second material "face" on vertices 4, 5 (shared with "body") and 6; morphs
        /// vmA (vertex: 0,1,2), vmB (vertex: 1,3), bm (bone 左腕), gm (group: vmA 0.5) on panels
        /// 1–4, all in the expression frame.
        /// </summary>
        static PmxS MorphModel()
        {
            var pmx = Humanoid();
            var pos = new[] { new Vector3(-1, 0, 0), new Vector3(1, 1, 0), new Vector3(2, -1, 1), new Vector3(-2, 2, -1) };
            for (int i = 0; i < pos.Length; i++)
                pmx.VertexList[i].Position = pos[i];
            // These three face indices follow the body's faces, so the "face" material's FaceCount
            // of 3 takes exactly them.
            pmx.FaceList.AddRange(new[] { 4, 5, 6 });
            pmx.MaterialList.Add(new PmxMaterial() { Name = "face", FaceCount = 3 });
            var vmA = new PmxMorph() { Name = "vmA", Panel = 1, Kind = PmxMorph.OffsetKind.Vertex };
            vmA.OffsetList.Add(new PmxVertexMorph(0, new Vector3(1, 0, 0)));
            vmA.OffsetList.Add(new PmxVertexMorph(1, new Vector3(0, 2, 0)));
            vmA.OffsetList.Add(new PmxVertexMorph(2, new Vector3(0, 0, 3)));
            var vmB = new PmxMorph() { Name = "vmB", Panel = 2, Kind = PmxMorph.OffsetKind.Vertex };
            vmB.OffsetList.Add(new PmxVertexMorph(1, new Vector3(0, 1, 0)));
            vmB.OffsetList.Add(new PmxVertexMorph(3, new Vector3(-1, 0, 0)));
            var bm = new PmxMorph() { Name = "bm", Panel = 3, Kind = PmxMorph.OffsetKind.Bone };
            bm.OffsetList.Add(new PmxBoneMorph() { Index = Index(pmx, "左腕"), Translation = new Vector3(0, 0, 1) });
            var gm = new PmxMorph() { Name = "gm", Panel = 4, Kind = PmxMorph.OffsetKind.Group };
            // Index 0 is vmA's position in MorphList, so vmA must stay first in the AddRange
            // below.
            gm.OffsetList.Add(new PmxGroupMorph() { Index = 0, Ratio = 0.5f });
            pmx.MorphList.AddRange(new[] { vmA, vmB, bm, gm });
            // One element per morph index 0–3; a morph left out of the frame would not be among
            // the expression morphs.
            for (int i = 0; i < 4; i++)
                pmx.ExpNode.ElementList.Add(PmxNode.NodeElement.MorphElement(i));
            return pmx;
        }

        static PmxMorph Morph(PmxS pmx, string name)
        {
            // Single throws when no morph or more than one morph has the name, so a plugin adding
            // a duplicate name fails here.
            return pmx.MorphList.Single(m => m.Name == name);
        }

        /// <summary>A vertex morph's offsets as vertex index → offset.</summary>
        static Dictionary<int, Vector3> Offsets(PmxMorph m)
        {
            // ToDictionary throws on a repeated vertex index, so two offsets on one vertex fail
            // the test rather than merge.
            return m.OffsetList.Cast<PmxVertexMorph>().ToDictionary(o => o.Index, o => o.Offset);
        }

        /// <summary>
        /// Takes (int index, Vector3 offset) pairs; an odd count or another type throws before
        /// anything is compared.
        /// </summary>
        static void AssertOffsets(PmxMorph m, params object[] indexAndOffset)
        {
            var expected = new Dictionary<int, Vector3>();
            for (int i = 0; i < indexAndOffset.Length; i += 2)
                expected.Add((int)indexAndOffset[i], (Vector3)indexAndOffset[i + 1]);
            Assert.Equal(expected, Offsets(m));
        }

        static void AssertNear(Quaternion expected, Quaternion actual)
        {
            // q and -q are the same rotation, hence the absolute value. For unit quaternions the
            // dot is cos(θ/2), so 0.9999 allows θ up to about 2·acos(0.9999) ≈ 0.028 rad ≈ 1.6°.
            Assert.True(Math.Abs(Quaternion.Dot(expected, actual)) > 0.9999f, expected + " != " + actual);
        }

        [Fact]
        public void CreateUnvisibleReverseMorphAddsTheNegatedVertexMorphOfTheSelectedOne()
        {
            var ed = new PluginHostTestEditor(MorphModel());
            ((IPEFormConnector)ed).SelectedExpressionIndex = 0;

            var msgs = Run(ed, "025_CreateUnvisibleReverseMorph.dll", "[MORPH] 頂点モーフからその逆モーフを作成");

            Assert.Equal(new[] { "vmAの位置に収束するモーフ：vmA_reverseを追加しました。" }, msgs);
            var pmx = ed.Model;
            var r = pmx.MorphList.Last();
            Assert.Equal("vmA_reverse", r.Name);
            Assert.Equal(PmxMorph.OffsetKind.Vertex, r.Kind);
            // Each offset of vmA negated: (1,0,0) → (-1,0,0), (0,2,0) → (0,-2,0), (0,0,3) →
            // (0,0,-3).
            AssertOffsets(r, 0, new Vector3(-1, 0, 0), 1, new Vector3(0, -2, 0), 2, new Vector3(0, 0, -3));
        }

        [Fact]
        public void CreateUnvisibleReverseMorphOfABoneMorphSaysSo()
        {
            var pmx = MorphModel();
            // The snapshot is taken before the run; on a refusal the model must come back
            // unchanged.
            string before = Dump(pmx);
            var ed = new PluginHostTestEditor(pmx);
            ((IPEFormConnector)ed).SelectedExpressionIndex = 2;

            var msgs = Run(ed, "025_CreateUnvisibleReverseMorph.dll", "[MORPH] 頂点モーフからその逆モーフを作成");

            Assert.Equal(new[] { "bmは頂点モーフではありません。" }, msgs);
            Assert.Equal(before, Dump(ed.Model));
        }

        [Fact]
        public void BoneTestAddsATAndTABoneMorphsOfShouldersArmsAndElbowsThatUndoEachOther()
        {
            var ed = new PluginHostTestEditor(MorphModel());

            var msgs = Run(ed, "052_BONETEST.dll", "[MORPH] A→T T→Aへのボーンモーフ作成");

            Assert.Equal(new[] { "Aスタンス⇔Tスタンスモーフを作成しました。" }, msgs);
            var pmx = ed.Model;
            var a2t = Morph(pmx, "A2T").OffsetList.Cast<PmxBoneMorph>().ToList();
            var t2a = Morph(pmx, "T2A").OffsetList.Cast<PmxBoneMorph>().ToList();
            var bones = new[] { "右肩", "右腕", "右ひじ", "左肩", "左腕", "左ひじ" }.Select(n => Index(pmx, n));
            Assert.Equal(bones, a2t.Select(o => o.Index));
            Assert.Equal(bones, t2a.Select(o => o.Index));
            for (int i = 0; i < 6; i++)
                AssertNear(Quaternion.Identity, a2t[i].Rotaion * t2a[i].Rotaion);
            // The shoulders (45° down from the horizontal) are turned level.
            Assert.True(Math.Abs(Quaternion.Dot(Quaternion.Identity, a2t[0].Rotaion)) < 0.99f);
        }

        [Fact]
        public void BoneTestWithoutAnElbowSaysSoAndLeavesTheModel()
        {
            var pmx = MorphModel();
            // Renamed so a lookup by name finds no right elbow; the snapshot below includes the
            // rename.
            Bone(pmx, "右ひじ").Name = "右ひじX";
            string before = Dump(pmx);
            var ed = new PluginHostTestEditor(pmx);

            var msgs = Run(ed, "052_BONETEST.dll", "[MORPH] A→T T→Aへのボーンモーフ作成");

            Assert.Equal(new[] { "右ひじボーンが存在しません。" }, msgs);
            Assert.Equal(before, Dump(ed.Model));
        }

        [Fact]
        public void CreateMorphMeterAddsThePanelModelAndAMeterRowForEachExpressionMorph()
        {
            var pmx = MorphModel();
            int bones = pmx.BoneList.Count, materials = pmx.MaterialList.Count, vertices = pmx.VertexList.Count;
            var ed = new PluginHostTestEditor(pmx);

            var msgs = Run(ed, "057_CreateMorphMeter.dll", "[MORPH] モーフメータモデルの追加（表示パネル生成版）");

            Assert.StartsWith("モーフメーターモデルを追加しました。", msgs.Single());
            pmx = ed.Model;
            // 6 meter materials and 8 panels; a parent, 8 panel bones and a moving bone for the
            // bone and the group morph's rows.
            Assert.Equal(materials + 6 + 8, pmx.MaterialList.Count);
            Assert.Equal(bones + 1 + 8 + 2, pmx.BoneList.Count);
            // 8·4 + 4·8 = 64 new vertices in all.
            Assert.Equal(vertices + 8 * 4 + 4 * 8, pmx.VertexList.Count);
            var frame = pmx.NodeList.Single(n => n.Name == "モーフパネル");
            Assert.Equal(9, frame.ElementList.Count);
            // The vertex morph's bar grows by the meter width; the bone morph moves its row's bone.
            var vmA = Morph(pmx, "vmA").OffsetList.Cast<PmxVertexMorph>().ToList();
            // vmA's 3 original offsets stay first; the meter adds 2 more.
            Assert.Equal(5, vmA.Count);
            // The meter width here is 5, so each added offset is (5,0,0).
            Assert.All(vmA.Skip(3), o => Assert.Equal(new Vector3(5, 0, 0), o.Offset));
            var bm = Morph(pmx, "bm").OffsetList.Cast<PmxBoneMorph>().Last();
            // The row bones are numbered by morph index: bm is morph 2, and gm (index 3) gets the
            // helper "MorphCheckBone_3_CheckGroupe".
            Assert.Equal("MorphCheckBone_2", pmx.BoneList[bm.Index].Name);
            Assert.Equal(new Vector3(5, 0, 0), bm.Translation);
            var helper = Morph(pmx, "MorphCheckBone_3_CheckGroupe");
            // Panel 0 keeps the helper out of the visible panels.
            Assert.Equal(0, helper.Panel);
            // gm now also drives the helper, by its index in MorphList.
            Assert.Equal(pmx.MorphList.IndexOf(helper), Morph(pmx, "gm").OffsetList.Cast<PmxGroupMorph>().Last().Index);
        }

        [Fact]
        public void CreateMorphMeterOverTheMorphLimitSaysSoAndLeavesTheModel()
        {
            var pmx = MorphModel();
            // The 4 model morphs plus 252 empty ones ("m4" … "m255") bring the count to 256, where
            // the plugin refuses.
            while (pmx.MorphList.Count < 256)
                pmx.MorphList.Add(new PmxMorph() { Name = "m" + pmx.MorphList.Count, Kind = PmxMorph.OffsetKind.Vertex });
            string before = Dump(pmx);
            var ed = new PluginHostTestEditor(pmx);

            var msgs = Run(ed, "057_CreateMorphMeter.dll", "[MORPH] モーフメータモデルの追加（表示パネル生成版）");

            Assert.Equal(new[] { "モーフの上限を超えています。" }, msgs);
            Assert.Equal(before, Dump(ed.Model));
        }

        [Fact]
        public void CreateT2AMorphAddsShoulderAndArmBoneMorphsTurningBothSidesAboutZ()
        {
            var ed = new PluginHostTestEditor(MorphModel());

            var msgs = Run(ed, "058_CreateT2AMorph.dll", "[MORPH] Tスタンス→Aスタンスへの変形ヘルパーボーンモーフ作成");

            Assert.StartsWith("Tスタンス→Aスタンスの為のボーンモーフ（T2A_SHO/T2A_ARM）を作成しました。", msgs.Single());
            var pmx = ed.Model;
            // 100° = 100·π/180 ≈ 1.745 rad.
            float deg = (float)(100 * Math.PI / 180);
            foreach (var m in new[] { new { n = "T2A_SHO+", b = "肩", s = 1 }, new { n = "T2A_ARM+", b = "腕", s = 1 },
                                      new { n = "T2A_SHO-", b = "肩", s = -1 }, new { n = "T2A_ARM-", b = "腕", s = -1 } })
            {
                var o = Morph(pmx, m.n).OffsetList.Cast<PmxBoneMorph>().ToList();
                Assert.Equal(new[] { Index(pmx, "右" + m.b), Index(pmx, "左" + m.b) }, o.Select(x => x.Index));
                // The right bone turns by -s·100° about Z and the left by +s·100°, so the + and -
                // morphs mirror each other.
                AssertNear(Quaternion.RotationAxis(Vector3.UnitZ, -m.s * deg), o[0].Rotaion);
                AssertNear(Quaternion.RotationAxis(Vector3.UnitZ, m.s * deg), o[1].Rotaion);
            }
        }

        [Fact]
        public void CreateT2AMorphWithoutTheLeftArmSaysSoAndLeavesTheModel()
        {
            var pmx = MorphModel();
            Bone(pmx, "左腕").Name = "左腕X";
            string before = Dump(pmx);
            var ed = new PluginHostTestEditor(pmx);

            var msgs = Run(ed, "058_CreateT2AMorph.dll", "[MORPH] Tスタンス→Aスタンスへの変形ヘルパーボーンモーフ作成");

            Assert.Equal(new[] { "左腕 Bone Not Found." }, msgs);
            Assert.Equal(before, Dump(ed.Model));
        }

        [Fact]
        public void CreateUnvisibleMorphMovesTheSelectedMaterialsVerticesOntoTheSelectedBone()
        {
            var pmx = MorphModel();
            var ed = new PluginHostTestEditor(pmx);
            ((IPEFormConnector)ed).SelectedBoneIndex = Index(pmx, "左腕");
            ((IPEFormConnector)ed).SetSelectedMaterialIndices(new[] { 1, 0 });

            var msgs = Run(ed, "059_CreateUnvisibleMorph.dll", "[MORPH] 材質とボーン位置から収束モーフの作成");

            Assert.Equal(new[] { "左腕の位置に収束するモーフ：face_unvisibleを追加しました。" }, msgs);
            pmx = ed.Model;
            var m = pmx.MorphList.Last();
            Assert.Equal("face_unvisible", m.Name);
            var bone = Bone(pmx, "左腕").Position;
            // Vertices 4 and 5 are in both materials and get one offset each.
            var offsets = Offsets(m);
            // Dictionary keys keep insertion order here: face's 4, 5, 6 first, then body's 0–3,
            // with the shared 4 and 5 not added again.
            Assert.Equal(new[] { 4, 5, 6, 0, 1, 2, 3 }, offsets.Keys);
            // Offset = bone − vertex, so at full weight every vertex lands on the bone.
            Assert.All(offsets, o => Assert.Equal(bone - pmx.VertexList[o.Key].Position, o.Value));
        }

        [Fact]
        public void CreateUnvisibleMorphWithNoMaterialSelectedSaysSo()
        {
            var pmx = MorphModel();
            string before = Dump(pmx);
            var ed = new PluginHostTestEditor(pmx);
            ((IPEFormConnector)ed).SelectedBoneIndex = 1;

            var msgs = Run(ed, "059_CreateUnvisibleMorph.dll", "[MORPH] 材質とボーン位置から収束モーフの作成");

            Assert.Equal(new[] { "フォームから「頂点収束位置を取得するボーン」と「対象頂点リストとなる材質（複数選択可）」を選択してください。" }, msgs);
            Assert.Equal(before, Dump(ed.Model));
        }

        /// <summary>Opens MorphCalc's form on the model; act sets its controls and clicks.</summary>
        static PmxS MorphCalc(PmxS pmx, Action<Form, PluginHostTestEditor> act)
        {
            var ed = new PluginHostTestEditor(pmx);
            // The menu run only opens the form and reports nothing.
            Assert.Empty(Run(ed, "065_MorphCalc.dll", "[MORPH] 頂点モーフのいろいろ操作"));
            var form = OpenForm("MorphCalc.MainForm");
            try
            {
                act(form, ed);
            }
            finally
            {
                // Disposed even when an assertion inside act fails, so no form is left open for
                // the next test.
                form.Dispose();
            }
            return ed.Model;
        }

        static void Select(Form f, string list, params int[] rows)
        {
            // SetSelected(r, true) adds to the selection; on a multi-select box earlier rows stay
            // selected.
            var box = Control<ListBox>(f, list);
            foreach (int r in rows)
                box.SetSelected(r, true);
        }

        /// <summary>Shows the button's tab page and clicks the button.</summary>
        static List<string> Click(Form f, string button)
        {
            var b = Control<Button>(f, button);
            // PerformClick does nothing unless the button can be selected, which needs its tab
            // page shown, so every enclosing page is selected, from the innermost out.
            for (Control c = b; c != null; c = c.Parent)
                if (c is TabPage)
                    ((TabControl)c.Parent).SelectedTab = (TabPage)c;
            return Messages(() => b.PerformClick());
        }

        [Fact]
        public void MorphCalcAddsAndSubtractsMorphsInABatchWithTheSuffix()
        {
            var pmx = MorphCalc(MorphModel(), (f, ed) =>
            {
                Select(f, "listBoxA", 0, 1);
                Select(f, "listBoxB", 1);
                Control<TextBox>(f, "suffix").Text = "+B";
                Control<RadioButton>(f, "PlusRadio").Checked = true;
                Assert.Equal(new[] { "モーフを結合いたしました。" }, Click(f, "calcexec"));
                Select(f, "listBoxA", 0);
                Select(f, "listBoxB", 1);
                Control<TextBox>(f, "suffix").Text = "-B";
                Control<RadioButton>(f, "MinusRadio").Checked = true;
                Assert.Equal(new[] { "モーフを結合いたしました。" }, Click(f, "calcexec"));
            });

            // vmA + vmB: vertex 1 gets (0,2,0)+(0,1,0) = (0,3,0); vertex 3 comes from vmB alone.
            AssertOffsets(Morph(pmx, "vmA+B"), 0, new Vector3(1, 0, 0), 1, new Vector3(0, 3, 0), 2, new Vector3(0, 0, 3), 3, new Vector3(-1, 0, 0));
            // vmB + vmB doubles it: (0,2,0) and (-2,0,0).
            AssertOffsets(Morph(pmx, "vmB+B"), 1, new Vector3(0, 2, 0), 3, new Vector3(-2, 0, 0));
            // vmA − vmB: vertex 1 gets (0,2,0)−(0,1,0) = (0,1,0); vertex 3 gets 0 − (-1,0,0) =
            // (1,0,0).
            AssertOffsets(Morph(pmx, "vmA-B"), 0, new Vector3(1, 0, 0), 1, new Vector3(0, 1, 0), 2, new Vector3(0, 0, 3), 3, new Vector3(1, 0, 0));
            // The sources are left as they were.
            AssertOffsets(Morph(pmx, "vmA"), 0, new Vector3(1, 0, 0), 1, new Vector3(0, 2, 0), 2, new Vector3(0, 0, 3));
        }

        [Fact]
        public void MorphCalcSplitsAMorphIntoItsXYZComponents()
        {
            var pmx = MorphCalc(MorphModel(), (f, ed) =>
            {
                Select(f, "listBox1A", 1);
                Assert.Equal(new[] { "モーフを軸成分に分解しました。" }, Click(f, "calcexec1"));
            });

            // Each part keeps every vertex of vmB, with zero where that axis has no movement; vmBZ
            // is all zeros but still made.
            AssertOffsets(Morph(pmx, "vmBX"), 1, new Vector3(0, 0, 0), 3, new Vector3(-1, 0, 0));
            AssertOffsets(Morph(pmx, "vmBY"), 1, new Vector3(0, 1, 0), 3, new Vector3(0, 0, 0));
            AssertOffsets(Morph(pmx, "vmBZ"), 1, new Vector3(0, 0, 0), 3, new Vector3(0, 0, 0));
        }

        [Fact]
        public void MorphCalcBlendsTheMorphsByTheirRatiosIntoANewMorph()
        {
            var pmx = MorphCalc(MorphModel(), (f, ed) =>
            {
                // The tab's list of morphs is built when a tab is clicked.
                typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(Control<TabControl>(f, "tabControl1"), new object[] { EventArgs.Empty });
                // Morph_n holds the ratio of morph n: vmA at 0.5, vmB at -2.
                Control<NumericUpDown>(f, "Morph_0").Value = 0.5M;
                Control<NumericUpDown>(f, "Morph_1").Value = -2M;
                // bm is not a vertex morph, so its ratio cannot be set.
                Assert.False(Control<NumericUpDown>(f, "Morph_2").Enabled);
                Control<TextBox>(f, "BlendMorphName").Text = "blend";
                Assert.Equal(new[] { "モーフを追加しました。" }, Click(f, "calxexec3"));
            });

            var m = Morph(pmx, "blend");
            Assert.Equal(PmxMorph.OffsetKind.Vertex, m.Kind);
            // vertex 1: 0.5·(0,2,0) + -2·(0,1,0) = (0,-1,0); vertex 3: -2·(-1,0,0) = (2,0,0).
            AssertOffsets(m, 0, new Vector3(0.5f, 0, 0), 1, new Vector3(0, -1, 0), 2, new Vector3(0, 0, 1.5f), 3, new Vector3(2, 0, 0));
        }

        [Fact]
        public void MorphCalcExcludesTheVerticesSelectedInTheViewFromACopyOfTheMorph()
        {
            var pmx = MorphCalc(MorphModel(), (f, ed) =>
            {
                Select(f, "listBox4A", 0);
                // With no vertex selected in the view, nothing is copied.
                Assert.Equal(new[] { "頂点が選択されていません。" }, Click(f, "calxexec4"));
                // Row 0 stays selected, so this picks vmA and vmB.
                Select(f, "listBox4A", 0, 1);
                ed.SelectedVertices = new[] { 1, 2 };
                Assert.Equal(new[] { "モーフから選択頂点を除外しました。" }, Click(f, "calxexec4"));
            });

            AssertOffsets(Morph(pmx, "vmA)除"), 0, new Vector3(1, 0, 0));
            AssertOffsets(Morph(pmx, "vmB)除"), 3, new Vector3(-1, 0, 0));
            // Only the copies lose vertices; vmA keeps its 3 offsets.
            Assert.Equal(3, Morph(pmx, "vmA").OffsetList.Count);
        }

        [Fact]
        public void MorphCalcSplitsAMorphIntoLeftAndRightAtTheXBoundary()
        {
            var pmx = MorphCalc(MorphModel(), (f, ed) =>
            {
                // Boundary at x = 0: vmA's vertex 0 lies at x = -1, vertices 1 and 2 at x = 1 and
                // x = 2.
                Control<NumericUpDown>(f, "SepX").Value = 0;
                Select(f, "listBox5A", 0);
                Assert.Equal(new[] { "モーフを分割しました。" }, Click(f, "calcexec5A"));
            });

            AssertOffsets(Morph(pmx, "vmAL"), 1, new Vector3(0, 2, 0), 2, new Vector3(0, 0, 3));
            AssertOffsets(Morph(pmx, "vmAR"), 0, new Vector3(1, 0, 0));
        }

        [Fact]
        public void SetHiddenMorphPutsTheSelectedMorphOnPanel0()
        {
            var ed = new PluginHostTestEditor(MorphModel());
            ((IPEFormConnector)ed).SelectedExpressionIndex = 1;

            Assert.Empty(Run(ed, "079_SetHiddenMorph.dll", "[MORPH] 隠しモーフにする"));

            // Only vmB (panel 2) moves to panel 0.
            Assert.Equal(new[] { 1, 0, 3, 4 }, ed.Model.MorphList.Select(m => m.Panel));
        }

        [Fact]
        public void SetHiddenMorphWithNoMorphSelectedSaysSo()
        {
            var pmx = MorphModel();
            string before = Dump(pmx);
            var ed = new PluginHostTestEditor(pmx);
            ((IPEFormConnector)ed).SelectedExpressionIndex = -1;

            Assert.Equal(new[] { "モーフが選択されていません。" }, Run(ed, "079_SetHiddenMorph.dll", "[MORPH] 隠しモーフにする"));
            Assert.Equal(before, Dump(ed.Model));
        }

        [Fact]
        public void SetManyHiddenMorphHidesTheMorphsPickedInItsList()
        {
            var model = MorphModel();
            string before = Dump(model);
            var ed = new PluginHostTestEditor(model);
            Assert.Empty(Run(ed, "082_SetManyHiddenMorph.dll", "[MORPH] 隠しモーフにする。（複数選択）"));
            var form = OpenForm("SetManyHiddenMorph.MainForm");
            try
            {
                // With nothing picked the plugin refuses and the model is unchanged before the
                // real run.
                Assert.Equal(new[] { "モーフが選択されていません。" }, Click(form, "exec"));
                Assert.Equal(before, Dump(ed.Model));

                // Rows 0 and 3 are vmA and gm, so panels 1,2,3,4 become 0,2,3,0.
                Select(form, "MorphList", 0, 3);
                Assert.Equal(new[] { "モーフを隠しモーフにしました。" }, Click(form, "exec"));
            }
            finally
            {
                form.Dispose();
            }
            Assert.Equal(new[] { 0, 2, 3, 0 }, ed.Model.MorphList.Select(m => m.Panel));
        }

        [Fact]
        public void UpdateVertexPositionFromMorphBakesTheSelectedMorphIntoThePositions()
        {
            var pmx = MorphModel();
            // The positions are copied as Vector3 values before the run.
            var was = pmx.VertexList.Select(v => v.Position).ToList();
            var ed = new PluginHostTestEditor(pmx);
            ((IPEFormConnector)ed).SelectedExpressionIndex = 0;

            var msgs = Run(ed, "093_UpdateVertexPositionFromMorph.dll", "[VERTEX] 頂点モーフの変形後位置に頂点の位置を変更する。");

            Assert.Equal(new[] { "vmAの変化後位置に頂点位置を変更しました。" }, msgs);
            var now = ed.Model.VertexList.Select(v => v.Position).ToList();
            was[0] += new Vector3(1, 0, 0);
            was[1] += new Vector3(0, 2, 0);
            was[2] += new Vector3(0, 0, 3);
            // Only vmA's vertices 0–2 move, each by its full offset.
            Assert.Equal(was, now);
        }

        [Fact]
        public void UpdateVertexPositionFromMorphWithNoMorphSelectedSaysSo()
        {
            var pmx = MorphModel();
            string before = Dump(pmx);
            var ed = new PluginHostTestEditor(pmx);
            ((IPEFormConnector)ed).SelectedExpressionIndex = -1;

            var msgs = Run(ed, "093_UpdateVertexPositionFromMorph.dll", "[VERTEX] 頂点モーフの変形後位置に頂点の位置を変更する。");

            Assert.Equal(new[] { "フォームから「変換後位置を取得するモーフ」を選択してください。" }, msgs);
            Assert.Equal(before, Dump(ed.Model));
        }
    }
}
