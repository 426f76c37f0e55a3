/*
 * Runs the morph and expression-frame plugins against a morph model with known indices and checks
 * the morph order, the frame and the remapped indices. Editor builds the model and sets the
 * selected morph; Run looks up the plugin's menu text in Plugins, puts its DLL and library in a
 * _plugin folder, starts the manager, runs the single plugin registered under that text, and
 * returns the captions of the dialogs it answered. Morphs, Frame and Snapshot turn the result into
 * strings or arrays to compare, with Snapshot used to prove a refused run left the model alone.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PEPlugin.Form;
using PmxLib;
using SlimDX;
using Xunit;

namespace PmxEditor.Tests
{
    /// <summary>
    /// The morph and expression-frame plugins that use the shared Lib (092's, 083's for
    /// 037; 017 has its own), found in a _plugin folder and run from the menu against a model.
    /// </summary>
    public class MorphLibPluginTests
    {
        const string Lib092 = "092_UnvisibleMaterialMorph.dll";
        /// <summary>
        /// Only the 037 plugin is run with this library; the listing test also loads it.
        /// </summary>
        const string Lib083 = "083_SetUpArm.dll";

        /// <summary>
        /// Each row pairs a DLL file name with the menu text the plugin registers. 092's DLL is
        /// both a plugin here and the default library.
        /// </summary>
        static readonly string[][] Plugins =
        {
            new[] { Lib092, "[MORPH] 選択した材質の透明化材質モーフの作成（PMXモード用）" },
            new[] { "017_CloneMorph.dll", "[MORPH] クローンモーフ作成" },
            new[] { "003_OrderMorph.dll", "[MORPH] モーフをパネル順に並び替え" },
            new[] { "022_OrderMorphType2.dll", "[MORPH] モーフをパネル順に並べ替え(パネルリスト内も並べ替え)" },
            new[] { "067_OrderMorphType3.dll", "[MORPH] 表情リストを表示枠の順に並び替え" },
            new[] { "018_MoveTopMoprh.dll", "[MORPH] 選択したモーフを一番上に" },
            new[] { "032_MoveBottomMorph.dll", "[MORPH] 選択したモーフを一番下に" },
            new[] { "010_AddNegaPosiMorph.dll", "[MORPH] 微調整用モーフ作成（+/-）" },
            new[] { "030_CreateHalfMorph.dll", "[MORPH] 選択したモーフの左右分割したモーフを作成する。" },
            new[] { "028_OrderMorphFrame.dll", "[MORPH] モーフ表示枠の並べ替え(眉・目・口・その他の順)" },
            new[] { "033_OrderMorphFrameType2.dll", "[MORPH] モーフ表示枠の並べ替え（口・目・眉・その他の順)" },
            new[] { "037_StandardMorphFrame.dll", "[MORPH]標準ミクさん仕様の表情枠の作成と整理" },
            new[] { "094_VertexMorph2Bonemorph.dll", "[MORPH] 頂点モーフをボーンモーフへ変換" },
        };

        static MorphLibPluginTests()
        {
            ProgramStart.Unlock();
        }

        /// <summary>
        /// BuildModel's bones, bodies and joint; vertices 0-2 at X 0,1,2 and 3 at X -1, facing -Z;
        /// materials "mat" and "mat2". Morphs (panel, kind): b1 (brow, bone), m2 (mouth, vertex
        /// on vertices 0,1,3), e1 (eye, vertex), o1 (other, material), m1 (mouth, vertex),
        /// b0 (brow, group of m1), e0 (eye, vertex). The expression frame holds m1, b1, e0.
        /// </summary>
        static PmxS BuildMorphModel()
        {
            // BuildModel has three vertices, so this one becomes vertex 3 at X -1, the only vertex
            // left of X 0.
            var pmx = PluginHostTests.BuildModel();
            var v = new PmxVertex();
            v.Position = new Vector3(-1, 0, 0);
            v.Weight[0].Bone = 2;
            v.Weight[0].Value = 1f;
            pmx.VertexList.Add(v);
            foreach (var x in pmx.VertexList)
                x.Normal = new Vector3(0, 0, -1);
            pmx.FaceList.AddRange(new[] { 0, 2, 3 });
            pmx.MaterialList.Add(new PmxMaterial() { Name = "mat2", FaceCount = 3 });

            // The model's morphs and frame are cleared so that indices are known: b1 0, m2 1, e1
            // 2, o1 3, m1 4, b0 5, e0 6.
            pmx.MorphList.Clear();
            pmx.ExpNode.ElementList.Clear();
            AddMorph(pmx, "b1", 1, PmxMorph.OffsetKind.Bone, new PmxBoneMorph() { Index = 3, Translation = new Vector3(0, 0, 1) });
            AddMorph(pmx, "m2", 3, PmxMorph.OffsetKind.Vertex, new PmxVertexMorph(0, new Vector3(0, 1, 0)),
                new PmxVertexMorph(1, new Vector3(0, 2, 0)), new PmxVertexMorph(3, new Vector3(0, 3, 0)));
            AddMorph(pmx, "e1", 2, PmxMorph.OffsetKind.Vertex, new PmxVertexMorph(2, new Vector3(0, 0, 1)));
            AddMorph(pmx, "o1", 4, PmxMorph.OffsetKind.Material, new PmxMaterialMorph() { Index = 0 });
            AddMorph(pmx, "m1", 3, PmxMorph.OffsetKind.Vertex, new PmxVertexMorph(1, new Vector3(1, 0, 0)),
                new PmxVertexMorph(2, new Vector3(2, 0, 0)));
            // b0 groups m1 by index. Several tests check this BaseIndex after morphs move, to
            // prove the reference is remapped.
            AddMorph(pmx, "b0", 1, PmxMorph.OffsetKind.Group, new PmxGroupMorph() { Index = 4, Ratio = 1f });
            AddMorph(pmx, "e0", 2, PmxMorph.OffsetKind.Vertex, new PmxVertexMorph(0, new Vector3(0, 0, -1)));
            // The frame holds m1, b1 and e0 in that order.
            foreach (int i in new[] { 4, 0, 6 })
                pmx.ExpNode.ElementList.Add(PmxNode.NodeElement.MorphElement(i));
            return pmx;
        }

        static void AddMorph(PmxS pmx, string name, int panel, PmxMorph.OffsetKind kind, params PmxBaseMorph[] offsets)
        {
            var m = new PmxMorph() { Name = name, Panel = panel, Kind = kind };
            m.OffsetList.AddRange(offsets);
            pmx.MorphList.Add(m);
        }

        /// <summary>
        /// Runs the plugin of the menu text from a _plugin folder holding its DLL and its Lib's;
        /// returns the captions of the dialogs it showed.
        /// </summary>
        static List<string> Run(PluginHostTestEditor ed, string dll, string lib = Lib092)
        {
            string menu = Plugins.Single(p => p[0] == dll)[1];
            // When the DLL is its own library (092, or 017 passing itself), the folder holds only
            // that one file.
            var pm = PluginHostTests.StartManager(ed, PluginHostTests.PluginFolder(dll == lib ? new[] { dll } : new[] { dll, lib }));
            // Single fails the test if the text is registered by none or by more than one plugin.
            int index = pm.FindRegisteredPluginIndex(menu).Single();
            return PluginHostTests.AnswerDialogs(() => pm.RunPlugin(index, false));
        }

        static PluginHostTestEditor Editor(int selectedMorph)
        {
            var ed = new PluginHostTestEditor(BuildMorphModel());
            ((IPEFormConnector)ed).SelectedExpressionIndex = selectedMorph;
            return ed;
        }

        static string[] Morphs(PmxS pmx)
        {
            return pmx.MorphList.Select(m => m.Name).ToArray();
        }

        static string[] Frame(PmxS pmx)
        {
            // Frame elements store morph indices, which are turned into names so that frame checks
            // survive reordering of the morph list.
            return pmx.ExpNode.ElementList.Select(e => pmx.MorphList[e.Index].Name).ToArray();
        }

        static string Snapshot(PmxS pmx)
        {
            // The snapshot records each morph's name, kind and offset targets, then the frame, the
            // bone count and each vertex's first-slot bone, so a run that reorders, adds or
            // reweights anything changes the string.
            return string.Join(";", pmx.MorphList.Select(m => m.Name + ":" + m.Kind + ":" + string.Join(",", m.OffsetList.Select(o => o.BaseIndex))))
                + "|" + string.Join(",", Frame(pmx)) + "|" + pmx.BoneList.Count + "|" + string.Join(",", pmx.VertexList.Select(x => x.Weight[0].Bone));
        }

        [Fact]
        public void EachPluginIsFoundAndListedUnderItsOptionText()
        {
            // Lib083 is added so the count covers every DLL in the folder, giving 14.
            var dlls = Plugins.Select(p => p[0]).Concat(new[] { Lib083 }).ToArray();
            var pm = PluginHostTests.StartManager(new PluginHostTestEditor(BuildMorphModel()), PluginHostTests.PluginFolder(dlls));
            var menu = new ToolStripMenuItem("Plugin");
            pm.RegisterMenu(menu);

            // The count equals the number of DLLs, so each DLL is expected to contribute one
            // plugin.
            Assert.Equal(dlls.Length, pm.PluginCount);
            var texts = menu.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToList();
            foreach (var p in Plugins)
                Assert.Single(texts, p[1]);
        }

        [Fact]
        public void UnvisibleMaterialMorphAddsAZeroMultiplyMorphOfTheSelectedMaterial()
        {
            var ed = Editor(0);
            // Material 1 is mat2.
            ed.SelectedMaterials = new[] { 1 };

            Assert.Empty(Run(ed, Lib092));

            var pmx = ed.Model;
            // The new morph is named after the material and inserted at index 0, which shifts
            // every other morph down by one.
            Assert.Equal(new[] { "mat2", "b1", "m2", "e1", "o1", "m1", "b0", "e0" }, Morphs(pmx));
            var m = pmx.MorphList[0];
            Assert.Equal(PmxMorph.OffsetKind.Material, m.Kind);
            Assert.Equal(4, m.Panel);
            var offset = (PmxMaterialMorph)m.OffsetList.Single();
            Assert.Equal(1, offset.Index);
            Assert.Equal(PmxMaterialMorph.OpType.Mul, offset.Op);
            Assert.Equal(new Vector4(), offset.Data.Diffuse);
            Assert.Equal(new Vector4(), offset.Data.EdgeColor);
            // The new morph is appended to the frame, and the old entries still name the same
            // morphs after the shift.
            Assert.Equal(new[] { "m1", "b1", "e0", "mat2" }, Frame(pmx));
            // b0 is now at 6, and its group target m1 moved from 4 to 5.
            Assert.Equal(5, pmx.MorphList[6].OffsetList[0].BaseIndex);
        }

        [Fact]
        public void CloneMorphPutsAGroupOfTheSelectedMorphAboveIt()
        {
            var ed = Editor(4);

            Assert.Empty(Run(ed, "017_CloneMorph.dll", "017_CloneMorph.dll"));

            var pmx = ed.Model;
            // The clone "+m1" is inserted at 4 on m1's panel, which pushes m1 to 5.
            Assert.Equal(new[] { "b1", "m2", "e1", "o1", "+m1", "m1", "b0", "e0" }, Morphs(pmx));
            var g = pmx.MorphList[4];
            Assert.Equal(PmxMorph.OffsetKind.Group, g.Kind);
            Assert.Equal(3, g.Panel);
            var offset = (PmxGroupMorph)g.OffsetList.Single();
            Assert.Equal(5, offset.Index);
            Assert.Equal(1f, offset.Ratio);
            // b0 shifts to 6 and follows m1 to index 5.
            Assert.Equal(5, pmx.MorphList[6].OffsetList[0].BaseIndex);
        }

        [Fact]
        public void CloneMorphLibInsertsAboveABoneOutsideTheFrameAtTheFront()
        {
            var ed = new PluginHostTestEditor(PluginHostTests.BuildModel());
            var lib = BonePluginTests.PluginLib(ed, "017_CloneMorph.dll", "CloneMorph.Lib");

            PEPlugin.Pmx.IPXPmx pmx = lib.PMX;
            lib.UpperInsertBoneFrameItem("frame", pmx.Bone[0], pmx.Bone[1]);
            lib.Update();

            Assert.Equal(new[] { 0, 2, 3 }, ed.Model.NodeList.Single(n => n.Name == "frame").ElementList.Select(e => e.Index));
        }

        [Fact]
        public void OrderMorphSortsTheMorphsByPanel()
        {
            var ed = Editor(0);

            Assert.Empty(Run(ed, "003_OrderMorph.dll"));

            var pmx = ed.Model;
            // Morphs are ordered by panel (1 brow, 2 eye, 3 mouth, 4 other), keeping their
            // original order within a panel, so b1 stays ahead of b0. b0 at 1 still points at m1,
            // now at 5.
            Assert.Equal(new[] { "b1", "b0", "e1", "e0", "m2", "m1", "o1" }, Morphs(pmx));
            Assert.Equal(5, pmx.MorphList[1].OffsetList[0].BaseIndex);
            Assert.Equal(new[] { "m1", "b1", "e0" }, Frame(pmx));
        }

        [Fact]
        public void OrderMorphType2SortsByPanelAndByNameWithinEachPanel()
        {
            var ed = Editor(0);

            Assert.Empty(Run(ed, "022_OrderMorphType2.dll"));

            // Within each panel the morphs are ordered by name, so b0 comes before b1.
            Assert.Equal(new[] { "b0", "b1", "e0", "e1", "m1", "m2", "o1" }, Morphs(ed.Model));
        }

        [Fact]
        public void OrderMorphType3PutsTheFrameMorphsFirstInFrameOrder()
        {
            var ed = Editor(0);

            Assert.Empty(Run(ed, "067_OrderMorphType3.dll"));

            // The frame morphs m1, b1 and e0 lead in frame order, and the rest keep their original
            // relative order.
            Assert.Equal(new[] { "m1", "b1", "e0", "m2", "e1", "o1", "b0" }, Morphs(ed.Model));
        }

        [Fact]
        public void OrderMorphType3WithTwoFrameMorphsOfOneNameShowsAnErrorAndChangesNothing()
        {
            var ed = Editor(0);
            // e0, which is in the frame, is renamed so that two frame morphs share the name b1.
            ed.Model.MorphList[6].Name = "b1";
            string before = Snapshot(ed.Model);

            var dialogs = Run(ed, "067_OrderMorphType3.dll");

            Assert.Equal(new[] { "エラー" }, dialogs);
            Assert.Equal(before, Snapshot(ed.Model));
        }

        [Theory]
        [InlineData("018_MoveTopMoprh.dll", new[] { "m1", "b1", "m2", "e1", "o1", "b0", "e0" })]
        [InlineData("032_MoveBottomMorph.dll", new[] { "b1", "m2", "e1", "o1", "b0", "e0", "m1" })]
        public void MoveMorphTakesTheSelectedMorphToTheTopOrBottom(string dll, string[] order)
        {
            var ed = Editor(4);

            Assert.Empty(Run(ed, dll));

            Assert.Equal(order, Morphs(ed.Model));
            Assert.Equal(new[] { "m1", "b1", "e0" }, Frame(ed.Model));
        }

        [Fact]
        public void AddNegaPosiMorphAddsMinusAndPlusHalfGroupsAboveTheSelectedMorph()
        {
            var ed = Editor(1);

            Assert.Empty(Run(ed, "010_AddNegaPosiMorph.dll"));

            var pmx = ed.Model;
            // m2- and m2+ are inserted above m2, which moves to 3. Each is a group on m2 with
            // ratio -0.5 or 0.5.
            Assert.Equal(new[] { "b1", "m2-", "m2+", "m2", "e1", "o1", "m1", "b0", "e0" }, Morphs(pmx));
            foreach (var x in new[] { new { i = 1, r = -0.5f }, new { i = 2, r = 0.5f } })
            {
                Assert.Equal(PmxMorph.OffsetKind.Group, pmx.MorphList[x.i].Kind);
                Assert.Equal(3, pmx.MorphList[x.i].Panel);
                var offset = (PmxGroupMorph)pmx.MorphList[x.i].OffsetList.Single();
                Assert.Equal(3, offset.Index);
                Assert.Equal(x.r, offset.Ratio);
            }
        }

        [Fact]
        public void CreateHalfMorphSplitsTheSelectedVertexMorphAtXZero()
        {
            var ed = Editor(1);

            // This plugin shows one dialog even on success.
            Assert.Single(Run(ed, "030_CreateHalfMorph.dll"));

            var pmx = ed.Model;
            Assert.Equal(new[] { "b1", "m2", "m2L", "m2R", "e1", "o1", "m1", "b0", "e0" }, Morphs(pmx));
            // The split is at X 0: vertex 1 (X 1) goes to m2L, and vertices 0 (X 0) and 3 (X -1)
            // go to m2R, which keeps vertex 3's offset (0,3,0). m2 itself keeps all three offsets.
            Assert.Equal(new[] { 1 }, pmx.MorphList[2].OffsetList.Select(o => o.BaseIndex));
            Assert.Equal(new[] { 0, 3 }, pmx.MorphList[3].OffsetList.Select(o => o.BaseIndex));
            Assert.Equal(new Vector3(0, 3, 0), ((PmxVertexMorph)pmx.MorphList[3].OffsetList[1]).Offset);
            Assert.Equal(3, pmx.MorphList[2].Panel);
            Assert.Equal(3, pmx.MorphList[1].OffsetList.Count);
            // m2R and then m2L are appended to the frame.
            Assert.Equal(new[] { "m1", "b1", "e0", "m2R", "m2L" }, Frame(pmx));
        }

        [Fact]
        public void OrderMorphFrameRebuildsTheFrameAsBrowEyeMouthOther()
        {
            var ed = Editor(0);

            Assert.Empty(Run(ed, "028_OrderMorphFrame.dll"));

            // Only the frame is rebuilt, in panel order. The morph list is left as it was.
            Assert.Equal(new[] { "b1", "b0", "e1", "e0", "m2", "m1", "o1" }, Frame(ed.Model));
            Assert.Equal(new[] { "b1", "m2", "e1", "o1", "m1", "b0", "e0" }, Morphs(ed.Model));
        }

        [Fact]
        public void OrderMorphFrameType2RebuildsTheFrameAsMouthEyeBrowOther()
        {
            var ed = Editor(0);

            Assert.Empty(Run(ed, "033_OrderMorphFrameType2.dll"));

            // The panel order here is mouth (3), eye (2), brow (1), then other (4).
            Assert.Equal(new[] { "m2", "m1", "e1", "e0", "b1", "b0", "o1" }, Frame(ed.Model));
        }

        [Fact]
        public void StandardMorphFrameMovesTheStandardMorphsToTheTopInStandardOrder()
        {
            var ed = Editor(0);
            var pmx = ed.Model;
            // m1 and e0 are renamed, and the frame is rebuilt as まばたき, b1, あ, e1.
            pmx.MorphList[4].Name = "あ";
            pmx.MorphList[6].Name = "まばたき";
            pmx.ExpNode.ElementList.Clear();
            foreach (int i in new[] { 6, 0, 4, 2 })
                pmx.ExpNode.ElementList.Add(PmxNode.NodeElement.MorphElement(i));

            Assert.Single(Run(ed, "037_StandardMorphFrame.dll", Lib083));

            // あ and まばたき are moved to the top of the frame, and b1 and e1 follow in their earlier
            // order.
            Assert.Equal(new[] { "あ", "まばたき", "b1", "e1" }, Frame(ed.Model));
        }

        [Fact]
        public void VertexMorph2BonemorphGivesEachMorphVertexABoneUnderTheSelectedBone()
        {
            var ed = Editor(1);
            ((IPEFormConnector)ed).SelectedBoneIndex = 2;

            Assert.Empty(Run(ed, "094_VertexMorph2Bonemorph.dll"));

            var pmx = ed.Model;
            Assert.Equal(new[] { "センター", "A", "B", "C", "m2_0", "m2_1", "m2_2" }, pmx.BoneList.Select(b => b.Name));
            // One bone is made per vertex of m2 (0, 1 and 3), placed at that vertex, so their X
            // values are 0, 1 and -1.
            Assert.Equal(new[] { "VERTEX_0", "VERTEX_1", "VERTEX_3" }, pmx.BoneList.Skip(4).Select(b => b.NameE));
            Assert.All(pmx.BoneList.Skip(4), b => Assert.Equal(2, b.Parent));
            Assert.Equal(new[] { 0f, 1f, -1f }, pmx.BoneList.Skip(4).Select(b => b.Position.X));
            // Vertices 0, 1 and 3 now hang on new bones 4, 5 and 6, and vertex 2 keeps bone 3.
            Assert.Equal(new[] { 4, 5, 3, 6 }, pmx.VertexList.Select(x => x.Weight[0].Bone));
            var m = pmx.MorphList.Last();
            Assert.Equal("m2_BONE", m.Name);
            Assert.Equal(PmxMorph.OffsetKind.Bone, m.Kind);
            Assert.Equal(3, m.Panel);
            Assert.Equal(new[] { 4, 5, 6 }, m.OffsetList.Select(o => o.BaseIndex));
            // The bone morph moves each new bone by its vertex's offset, giving Y 1, 2 and 3.
            Assert.Equal(new[] { 1f, 2f, 3f }, m.OffsetList.Cast<PmxBoneMorph>().Select(o => o.Translation.Y));
        }

        /// <summary>
        /// Nothing selected on the form (no morph; no material for 092): the plugin's own message,
        /// and the model is left as it was.
        /// </summary>
        [Theory]
        [InlineData(Lib092)]
        [InlineData("017_CloneMorph.dll")]
        [InlineData("018_MoveTopMoprh.dll")]
        [InlineData("032_MoveBottomMorph.dll")]
        [InlineData("010_AddNegaPosiMorph.dll")]
        [InlineData("030_CreateHalfMorph.dll")]
        [InlineData("094_VertexMorph2Bonemorph.dll")]
        public void NothingSelectedGivesTheMessageAndLeavesTheModel(string dll)
        {
            // No morph is selected, and the model has no selected material for 092.
            var ed = Editor(-1);
            string before = Snapshot(ed.Model);

            // 017 uses its own DLL as its library, and every other plugin uses 092's.
            var dialogs = Run(ed, dll, dll == "017_CloneMorph.dll" ? dll : Lib092);

            // A single dialog with an empty caption is shown.
            Assert.Equal(new[] { "" }, dialogs);
            Assert.Equal(before, Snapshot(ed.Model));
        }
    }
}
