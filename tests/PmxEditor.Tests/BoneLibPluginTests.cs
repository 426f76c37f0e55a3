/*
 * Builds a small two-sided skeleton model, puts one bone plugin DLL in a plugin folder (with the
 * shared library DLL it needs), runs it through the plugin manager against a test editor, and
 * checks the dialogs it showed and the bones, weights, morphs and display frames it left. Each
 * test gets a fresh model from Editor, so no model state is shared between tests. Run finds the
 * plugin by the menu text listed in Plugins, so that text must match what the plugin registers.
 * Snapshot turns the model into one string, so tests that expect no change compare it before and
 * after the run.
 */
using System;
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
    /// The bone plugins that use the shared Lib (092's; 083's for 083 itself and 090),
    /// found in a _plugin folder and run from the menu against a model.
    /// </summary>
    public class BoneLibPluginTests
    {
        /// <summary>
        /// The shared library that Run puts beside every plugin except 083 itself and 090.
        /// </summary>
        const string Lib092 = "092_UnvisibleMaterialMorph.dll";
        /// <summary>
        /// A plugin of its own and also the library Run puts beside 090; when 083 itself is run,
        /// Run puts only this one DLL in the folder.
        /// </summary>
        const string Lib083 = "083_SetUpArm.dll";

        /// <summary>
        /// Pairs of DLL file name and the menu text the plugin is expected to register. Run looks
        /// the text up by file name with Single, so each file name may appear only once, and the
        /// first test requires each text to appear exactly once in the menu.
        /// </summary>
        static readonly string[][] Plugins =
        {
            new[] { Lib083, "腕のLocal軸とか先とか接続とか調整" },
            new[] { "002_RemoveTargetBone.dll", "[BONE] 選択したボーンの「～先」ボーンを削除して相対表示に" },
            new[] { "035_CreateTargetBone.dll", "[BONE] 選択したボーンの相対表示先を「～先」ボーンに" },
            new[] { "014_CloneBone.dll", "[BONE] 選択したボーンの複製を作成" },
            new[] { "015_MouthPlus.dll", "[BONE] 口角ボーン作成" },
            new[] { "066_MouthPlusType2.dll", "[BONE] 口角ボーン作成（ベクトル長でウェイト算出 tda式等用）" },
            new[] { "024_SetRTIK.dll", "[BONE] IKの移動・回転をONにする。" },
            new[] { "034_CheckIK.dll", "[BONE] IK TargetCheck" },
            new[] { "038_ShiftBonePosition.dll", "[BONE] Boneの位置をちょっとずらす" },
            new[] { "062_EyeLidBone.dll", "[BONE] 上まぶた・下まぶた・眉ボーン作成" },
            new[] { "063_MaterialVertex2Bone.dll", "[BONE] 材質頂点からボーンを生成" },
            new[] { "071_RemoveGrip.dll", "握り・拡散ボーンの削除" },
            new[] { "090_StandardBoneFrame.dll", "[BONE]標準ミクさん仕様の表示枠の作成と整理" },
        };

        /// <summary>
        /// Three joints per finger in this order. BuildBoneModel parents entry i to the wrist when
        /// i % 3 == 0 and to the entry before it otherwise, and gives the third joint of each
        /// finger an offset tail.
        /// </summary>
        static readonly string[] Fingers = { "親指０", "親指１", "親指２", "人指１", "人指２", "人指３", "中指１", "中指２", "中指３", "薬指１", "薬指２", "薬指３", "小指１", "小指２", "小指３" };

        static BoneLibPluginTests()
        {
            ProgramStart.Unlock();
        }

        /// <summary>
        /// The standard skeleton on both sides: body, neck, head, eyes; shoulder, arm, twist, elbow,
        /// twist, wrist (tail bone 手先), fifteen fingers (each last joint with an offset tail);
        /// legs and foot IKs (左足ＩＫ off its target with rotation off, 右足ＩＫ on its target).
        /// Mouth vertices 0-3 (material 口) and eye vertices 4-15 (material 目: corners 4-7, upper
        /// lids 8-9, lower lids 10-11, eyeballs 12-13 on the eye bones, brows 14-15), all on 頭.
        /// Vertex morphs あ, い (mouth), まばたき (eyes), 上 (brows). The frame 腕 holds 左手先, 左腕.
        /// </summary>
        static PmxS BuildBoneModel()
        {
            var pmx = new PmxS();
            pmx.Initialize();
            // Parents must be added before their children, because Bone resolves the parent name
            // with FindIndex at the moment of the call, and a name not yet in the list gives -1.
            Bone(pmx, "上半身", "センター", 0, 10, 0);
            Bone(pmx, "上半身2", "上半身", 0, 12, 0);
            Bone(pmx, "首", "上半身2", 0, 14, 0);
            Bone(pmx, "頭", "首", 0, 15, 0);
            Bone(pmx, "右目", "頭", -0.3f, 15.5f, -0.5f);
            Bone(pmx, "左目", "頭", 0.3f, 15.5f, -0.5f);
            Bone(pmx, "両目", "頭", 0, 16, -0.5f);
            Bone(pmx, "下半身", "センター", 0, 10, 0);
            foreach (var side in new[] { "左", "右" })
            {
                // s mirrors the X axis: left bones sit at positive X and right bones at negative
                // X, so 左腕 is at (1, 13, 0) and 右腕 at (-1, 13, 0).
                float s = side == "左" ? 1 : -1;
                Bone(pmx, side + "肩", "上半身2", s * 0.5f, 13, 0);
                Bone(pmx, side + "腕", side + "肩", s, 13, 0);
                Bone(pmx, side + "腕捩", side + "腕", s * 2, 12.5f, 0);
                Bone(pmx, side + "ひじ", side + "腕捩", s * 3, 12, 0);
                Bone(pmx, side + "手捩", side + "ひじ", s * 4, 11.5f, 0);
                var wrist = Bone(pmx, side + "手首", side + "手捩", s * 5, 11, 0);
                Bone(pmx, side + "手先", side + "手首", s * 6, 11, 0);
                // 手先 is the bone just added, so its index is Count - 1. The ToBone flag makes Tail
                // read To_Bone instead of the offset.
                wrist.To_Bone = pmx.BoneList.Count - 1;
                wrist.SetFlag(PmxBone.BoneFlags.ToBone, true);
                for (int i = 0; i < Fingers.Length; i++)
                {
                    // Joint j = i % 3 of finger i / 3 sits at X = s·(5.5 + 0.3·j) and Z = 0.1 per
                    // finger. For example, 左人指２ (i = 4) is at (5.8, 11, 0.1).
                    var f = Bone(pmx, side + Fingers[i], side + (i % 3 == 0 ? "手首" : Fingers[i - 1]), s * (5.5f + 0.3f * (i % 3)), 11, i / 3 * 0.1f);
                    // The third joint gets an offset tail of 0.3 outward along X. The 083 and 035
                    // tests expect tip bones placed exactly at this offset, which is why the right
                    // side gets -0.3.
                    if (i % 3 == 2)
                        f.To_Offset = new Vector3(s * 0.3f, 0, 0);
                }
                Bone(pmx, side + "足", "下半身", s, 9, 0);
                Bone(pmx, side + "ひざ", side + "足", s, 5, 0);
                Bone(pmx, side + "足首", side + "ひざ", s, 1, 0);
                // Only the left IK is moved off its ankle, to Z 0.5. The right IK stays at (-1, 1,
                // 0), which is where 右足首 is, so CheckIK reports only 右足ＩＫ as sitting on its
                // target.
                var ik = Bone(pmx, side + "足ＩＫ", "センター", s, 1, s > 0 ? 0.5f : 0);
                ik.SetFlag(PmxBone.BoneFlags.IK, true);
                // Rotation is turned on only for the right IK (s < 0), so CheckIK reports rotation
                // off for 左足ＩＫ alone.
                ik.SetFlag(PmxBone.BoneFlags.Rotation, s < 0);
                ik.IK.Target = Index(pmx, side + "足首");
                ik.IK.LinkList.Add(new PmxIK.IKLink() { Bone = Index(pmx, side + "ひざ") });
                Bone(pmx, side + "つま先ＩＫ", side + "足ＩＫ", s, 0, -1);
            }

            // The values are read in pairs as xy[2i] and xy[2i+1], so the 32 values make 16
            // vertices. For example, vertex 2 is (0, 14.1) and vertex 8 is (-0.3, 15.6).
            float[] xy =
            {
                -0.2f, 14, 0.2f, 14, 0, 14.1f, 0, 13.9f,
                -0.5f, 15.5f, -0.2f, 15.5f, 0.2f, 15.5f, 0.5f, 15.5f,
                -0.3f, 15.6f, 0.3f, 15.6f, -0.3f, 15.4f, 0.3f, 15.4f,
                -0.3f, 15.5f, 0.3f, 15.5f, -0.3f, 16, 0.3f, 16,
            };
            for (int i = 0; i < xy.Length / 2; i++)
            {
                var v = new PmxVertex();
                // The eyeballs, vertices 12 and 13, sit slightly in front at Z -0.6; every other
                // vertex is at -0.5.
                v.Position = new Vector3(xy[2 * i], xy[2 * i + 1], i == 12 || i == 13 ? -0.6f : -0.5f);
                v.Normal = new Vector3(0, 0, -1);
                v.Weight[0].Bone = Index(pmx, i == 12 ? "右目" : i == 13 ? "左目" : "頭");
                v.Weight[0].Value = 1f;
                pmx.VertexList.Add(v);
            }
            // Each FaceCount must match the indices added before the next material: two mouth
            // triangles make 6 indices and six eye triangles make 18, and the materials take their
            // faces from the list in order.
            pmx.FaceList.AddRange(new[] { 0, 2, 1, 0, 1, 3 });
            pmx.MaterialList.Add(new PmxMaterial() { Name = "口", FaceCount = 6 });
            pmx.FaceList.AddRange(new[] { 4, 8, 5, 6, 9, 7, 4, 10, 5, 6, 11, 7, 12, 13, 14, 13, 15, 14 });
            pmx.MaterialList.Add(new PmxMaterial() { Name = "目", FaceCount = 18 });

            // あ moves vertex 2 up 0.2, vertex 3 down 0.2 and vertex 0 up 0.1, all on panel 3.
            Morph(pmx, "あ", 3, 2, 0, 0.2f, 0, 3, 0, -0.2f, 0, 0, 0, 0.1f, 0);
            // い moves vertex 0 toward -X and vertex 1 toward +X, but moves vertex 2 only in Z. The
            // MouthPlus theory relies on this to tell 015 and 066 apart.
            Morph(pmx, "い", 3, 0, -0.1f, 0, 0, 1, 0.1f, 0, 0, 2, 0, 0, -0.05f);
            // まばたき moves the upper lids (8-9) down 0.1, the corners (4-7) down 0.005, the lower
            // lids (10-11) up 0.05 and the eyeballs (12-13) down 0.1.
            Morph(pmx, "まばたき", 2, 8, 0, -0.1f, 0, 9, 0, -0.1f, 0, 4, 0, -0.005f, 0, 5, 0, -0.005f, 0, 6, 0, -0.005f, 0,
                7, 0, -0.005f, 0, 10, 0, 0.05f, 0, 11, 0, 0.05f, 0, 12, 0, -0.1f, 0, 13, 0, -0.1f, 0);
            // 上 moves the two brow vertices up 0.1. The empty-selection theory renames this morph,
            // so 062 finds no brow morph there.
            Morph(pmx, "上", 1, 14, 0, 0.1f, 0, 15, 0, 0.1f, 0);

            // The 090 test expects this frame to keep 左手先 first, even after the standard arm bones
            // are put in it.
            var node = new PmxNode() { Name = "腕" };
            foreach (var name in new[] { "左手先", "左腕" })
                node.ElementList.Add(new PmxNode.NodeElement() { ElementType = PmxNode.ElementType.Bone, Index = Index(pmx, name) });
            pmx.NodeList.Add(node);
            pmx.UpdateBoneIKKind();
            return pmx;
        }

        /// <summary>
        /// Appends the bone at the end of BoneList and returns it, so the caller can set its flags,
        /// tail or IK.
        /// </summary>
        static PmxBone Bone(PmxS pmx, string name, string parent, float x, float y, float z)
        {
            var b = new PmxBone() { Name = name, Parent = Index(pmx, parent), Position = new Vector3(x, y, z) };
            pmx.BoneList.Add(b);
            return b;
        }

        /// <summary>A vertex morph; offsets are given as vertex, x, y, z.</summary>
        static void Morph(PmxS pmx, string name, int panel, params float[] offsets)
        {
            var m = new PmxMorph() { Name = name, Panel = panel, Kind = PmxMorph.OffsetKind.Vertex };
            for (int i = 0; i < offsets.Length; i += 4)
                m.OffsetList.Add(new PmxVertexMorph((int)offsets[i], new Vector3(offsets[i + 1], offsets[i + 2], offsets[i + 3])));
            pmx.MorphList.Add(m);
        }

        /// <summary>
        /// Returns -1 when no bone has the name (List.FindIndex), and the first match if the name
        /// occurs more than once.
        /// </summary>
        static int Index(PmxS pmx, string bone)
        {
            return pmx.BoneList.FindIndex(b => b.Name == bone);
        }

        static PmxBone B(PmxS pmx, string bone)
        {
            // Throws unless exactly one bone has the name, so a test fails if a plugin removed the
            // bone or left a duplicate of it.
            return pmx.BoneList.Single(b => b.Name == bone);
        }

        static string Name(PmxS pmx, int bone)
        {
            // A negative index, such as an empty weight slot, gives null, which the tests compare
            // against.
            return bone < 0 ? null : pmx.BoneList[bone].Name;
        }

        /// <summary>The bone's tail bone, or null when its tail is an offset.</summary>
        static string Tail(PmxS pmx, string bone)
        {
            var b = B(pmx, bone);
            return b.GetFlag(PmxBone.BoneFlags.ToBone) ? Name(pmx, b.To_Bone) : null;
        }

        /// <summary>The vertex's weights above zero, as bone:weight.</summary>
        static string[] Weights(PmxS pmx, int vertex)
        {
            // Value > 0 drops the empty slots; the weight prints in its float form, e.g. 右眉:1.
            return pmx.VertexList[vertex].Weight.Where(w => w.Value > 0).Select(w => Name(pmx, w.Bone) + ":" + w.Value).ToArray();
        }

        /// <summary>
        /// Builds a fresh model and selects the named bones by index; a name that is not in the
        /// model would select -1.
        /// </summary>
        static PluginHostTestEditor Editor(params string[] selectedBones)
        {
            var ed = new PluginHostTestEditor(BuildBoneModel());
            ed.SelectedBones = selectedBones.Select(b => Index(ed.Model, b)).ToArray();
            return ed;
        }

        /// <summary>
        /// Runs the plugin of the menu text from a _plugin folder holding its DLL and its Lib's;
        /// returns the dialogs it showed (caption, text), each answered with OK.
        /// </summary>
        static List<Tuple<string, string>> Run(PluginHostTestEditor ed, string dll)
        {
            string menu = Plugins.Single(p => p[0] == dll)[1];
            string lib = dll == "090_StandardBoneFrame.dll" ? Lib083 : Lib092;
            var pm = PluginHostTests.StartManager(ed, PluginHostTests.PluginFolder(dll == Lib083 ? new[] { dll } : new[] { dll, lib }));
            // Single fails the test unless the menu text matches exactly one registered plugin.
            int index = pm.FindRegisteredPluginIndex(menu).Single();
            return PluginHostTests.Dialogs(() => pm.RunPlugin(index, false));
        }

        static string[] Texts(List<Tuple<string, string>> dialogs)
        {
            return dialogs.Select(d => d.Item2).ToArray();
        }

        static string Snapshot(PmxS pmx)
        {
            // Joins each bone's name, parent, position, flags, tails and append parent, each
            // vertex's weight slots, the morph names and each frame's element indices into one
            // string. An equal string before and after a run shows that none of these values
            // changed.
            return string.Join(";", pmx.BoneList.Select(b => b.Name + ":" + b.Parent + ":" + b.Position + ":" + b.Flags + ":" + b.To_Bone + ":" + b.To_Offset + ":" + b.AddParent))
                + "|" + string.Join(";", pmx.VertexList.Select(v => string.Join(",", v.Weight.Select(w => w.Bone + "/" + w.Value))))
                + "|" + string.Join(",", pmx.MorphList.Select(m => m.Name))
                + "|" + string.Join(";", pmx.NodeList.Select(n => n.Name + ":" + string.Join(",", n.ElementList.Select(e => e.Index))));
        }

        [Fact]
        public void EachPluginIsFoundAndListedUnderItsOptionText()
        {
            // Thirteen plugins plus the 092 library, so 14 DLLs. PluginCount must equal that
            // number, which means the library is counted as a plugin too.
            var dlls = Plugins.Select(p => p[0]).Concat(new[] { Lib092 }).ToArray();
            var pm = PluginHostTests.StartManager(new PluginHostTestEditor(BuildBoneModel()), PluginHostTests.PluginFolder(dlls));
            var menu = new ToolStripMenuItem("Plugin");
            pm.RegisterMenu(menu);

            Assert.Equal(dlls.Length, pm.PluginCount);
            var texts = menu.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToList();
            foreach (var p in Plugins)
                Assert.Single(texts, p[1]);
        }

        [Fact]
        public void SetUpArmLinksEachArmBoneToTheNextSetsItsAxisAndMakesTheMissingFingerTips()
        {
            var ed = Editor();

            var dialogs = Run(ed, Lib083);

            var pmx = ed.Model;
            Assert.Equal(2, dialogs.Count);
            Assert.Contains("左腕の親子関係を強制設定しました。", dialogs[0].Item2);
            Assert.Equal("腕いろいろ調整しました。", dialogs[1].Item2);
            foreach (var side in new[] { "左", "右" })
            {
                // Each arm bone's tail is expected on the next main joint, skipping the twist
                // bones in between.
                Assert.Equal(side + "ひじ", Tail(pmx, side + "腕"));
                Assert.Equal(side + "ひじ", Tail(pmx, side + "腕捩"));
                Assert.Equal(side + "手首", Tail(pmx, side + "ひじ"));
                Assert.Equal(side + "手首", Tail(pmx, side + "手捩"));
                Assert.Equal(side + "手先", Tail(pmx, side + "手首"));
                Assert.Equal(side + "親指１", Tail(pmx, side + "親指０"));
                Assert.Equal(side + "人指３", Tail(pmx, side + "人指２"));
                Assert.Equal(side + "人差指先", Tail(pmx, side + "人指３"));
            }
            var arm = B(pmx, "右腕");
            Assert.True(arm.GetFlag(PmxBone.BoneFlags.LocalFrame));
            // The right arm runs from (-1, 13) to its elbow at (-3, 12), a direction of (-2, -1).
            // Normalised that is (-2, -1)/√5, which is the local X axis expected here.
            Assert.Equal(-2 / Math.Sqrt(5), arm.LocalX.X, 5);
            Assert.Equal(-1 / Math.Sqrt(5), arm.LocalX.Y, 5);
            Assert.Equal(new Vector3(0, 0, -1), arm.LocalZ);
            // The ten new tip bones are expected as the last ten bones, left side first, thumb to
            // little finger.
            var tips = pmx.BoneList.Skip(pmx.BoneList.Count - 10).ToList();
            Assert.Equal(new[] { "左親指先", "左人差指先", "左中指先", "左薬指先", "左小指先", "右親指先", "右人差指先", "右中指先", "右薬指先", "右小指先" }, tips.Select(b => b.Name));
            Assert.Equal("左小指３", Name(pmx, tips[4].Parent));
            // The left little-finger tip is expected at the offset tail of 左小指３, which is 0.3
            // along +X.
            Assert.Equal(B(pmx, "左小指３").Position + new Vector3(0.3f, 0, 0), tips[4].Position);
            Assert.False(tips[4].GetFlag(PmxBone.BoneFlags.Visible));
        }

        [Fact]
        public void RemoveTargetBoneDeletesTheSelectedBonesTailBonesAndKeepsTheTailAsAnOffset()
        {
            var ed = Editor("左手首", "右手首");

            var dialogs = Run(ed, "002_RemoveTargetBone.dll");

            var pmx = ed.Model;
            Assert.Equal(new[] { "左手先を削除し、左手首の表示先を変更しました。", "右手先を削除し、右手首の表示先を変更しました。" }, Texts(dialogs));
            Assert.DoesNotContain(pmx.BoneList, b => b.Name.EndsWith("手先"));
            Assert.Null(Tail(pmx, "左手首"));
            // 左手首 is at (5, 11) and 左手先 at (6, 11), so the offset left behind is (1, 0, 0); on the
            // mirrored right side it is (-1, 0, 0).
            Assert.Equal(new Vector3(1, 0, 0), B(pmx, "左手首").To_Offset);
            Assert.Equal(new Vector3(-1, 0, 0), B(pmx, "右手首").To_Offset);
            Assert.Equal("左手首", Name(pmx, B(pmx, "左親指０").Parent));
        }

        [Fact]
        public void CreateTargetBoneTurnsTheSelectedOffsetTailsIntoTailBonesAndSkipsATailBone()
        {
            // 左親指２ and 右小指３ have offset tails. 左手首 already has the bone 左手先 as its tail, so it
            // only gets its own message and is left as it was.
            var ed = Editor("左親指２", "左手首", "右小指３");
            int count = ed.Model.BoneList.Count;

            var dialogs = Run(ed, "035_CreateTargetBone.dll");

            var pmx = ed.Model;
            Assert.Equal(new[] { "左親指２先を作成し、左親指２の表示先を変更しました。", "左手首は相対表示ではありません。", "右小指３先を作成し、右小指３の表示先を変更しました。" }, Texts(dialogs));
            Assert.Equal(new[] { "左親指２先", "右小指３先" }, pmx.BoneList.Skip(count).Select(b => b.Name));
            Assert.Equal("左親指２先", Tail(pmx, "左親指２"));
            Assert.Equal("右小指３先", Tail(pmx, "右小指３"));
            Assert.Equal("右小指３", Name(pmx, B(pmx, "右小指３先").Parent));
            // Right-side offsets point toward -X, so the new tip is placed 0.3 further toward
            // negative X.
            Assert.Equal(B(pmx, "右小指３").Position + new Vector3(-0.3f, 0, 0), B(pmx, "右小指３先").Position);
            Assert.Equal("左手先", Tail(pmx, "左手首"));
        }

        [Fact]
        public void CloneBoneAppendsACopyOfEachSelectedBone()
        {
            var ed = Editor("左腕", "右ひじ");
            int count = ed.Model.BoneList.Count;

            Assert.Empty(Run(ed, "014_CloneBone.dll"));

            var pmx = ed.Model;
            // The copies get a + suffix and are appended in selection order, keeping the parent
            // and position of the bone they copy.
            Assert.Equal(new[] { "左腕+", "右ひじ+" }, pmx.BoneList.Skip(count).Select(b => b.Name));
            Assert.Equal("左肩", Name(pmx, B(pmx, "左腕+").Parent));
            Assert.Equal("右腕捩", Name(pmx, B(pmx, "右ひじ+").Parent));
            Assert.Equal(B(pmx, "右ひじ").Position, B(pmx, "右ひじ+").Position);
        }

        /// <summary>
        /// Both variants make the lip and corner bones under 頭 and weigh the mouth vertices of あ
        /// (vertical) and い (horizontal) to them; 015 splits い by the direction of each offset's
        /// X, 066 by the side of the vertex, so vertex 2 (on the centre line, moving in Z) gets the
        /// right corner only in 066.
        /// </summary>
        [Theory]
        [InlineData("015_MouthPlus.dll", null)]
        [InlineData("066_MouthPlusType2.dll", "右口角")]
        public void MouthPlusMakesLipAndCornerBonesAndWeighsTheMouthVertices(string dll, string centreCorner)
        {
            var ed = Editor();
            // Material 0 is the mouth, faces 0-5, which cover vertices 0-3.
            ed.SelectedMaterials = new[] { 0 };

            Assert.Equal(new[] { "口角ボーンを作成しました。" }, Texts(Run(ed, dll)));

            var pmx = ed.Model;
            int head = Index(pmx, "頭");
            Assert.Equal(new[] { "左口角", "右口角", "下唇", "上唇" }, pmx.BoneList.Skip(head + 1).Take(4).Select(b => b.Name));
            Assert.All(pmx.BoneList.Skip(head + 1).Take(4), b => Assert.Equal(head, b.Parent));
            Assert.Equal(new Vector3(0, 14.3f, -0.5f), B(pmx, "上唇").Position);
            Assert.Equal(new Vector3(-0.3f, 14.1f, -0.5f), B(pmx, "右口角").Position);
            Assert.Equal(new[] { "上唇", "下唇", "右口角", "左口角" }, pmx.NodeList.Single(n => n.Name == "顔").ElementList.Select(e => Name(pmx, e.Index)));
            var v = pmx.VertexList;
            Assert.Equal(new[] { "上唇", "右口角" }, new[] { Name(pmx, v[0].Weight[2].Bone), Name(pmx, v[0].Weight[3].Bone) });
            Assert.Equal(0.25f, v[0].Weight[2].Value);
            Assert.Equal(new[] { "下唇", null }, new[] { Name(pmx, v[3].Weight[2].Bone), Name(pmx, v[3].Weight[3].Bone) });
            Assert.Equal(0.5f, v[3].Weight[2].Value);
            Assert.Equal("左口角", Name(pmx, v[1].Weight[3].Bone));
            Assert.Equal(centreCorner, Name(pmx, v[2].Weight[3].Bone));
            Assert.All(new[] { 0, 1, 2, 3 }, i => Assert.Equal(head, v[i].Weight[0].Bone));
            // Whatever weight moved to the new bones, 頭 must stay in slot 0 and each mouth
            // vertex's weights must still add up to 1 (to 5 decimals).
            Assert.All(new[] { 0, 1, 2, 3 }, i => Assert.Equal(1f, v[i].Weight.Sum(w => w.Value), 5));
        }

        [Fact]
        public void SetRTIKTurnsOnMoveAndRotateOfEveryIKBone()
        {
            var ed = Editor();

            var dialogs = Run(ed, "024_SetRTIK.dll");

            // Both IKs are reported, including 右足ＩＫ, whose rotation was already on.
            Assert.Equal(new[] { "左足ＩＫを移動・回転可にしました。", "右足ＩＫを移動・回転可にしました。" }, Texts(dialogs));
            foreach (var ik in new[] { "左足ＩＫ", "右足ＩＫ" })
            {
                Assert.True(B(ed.Model, ik).GetFlag(PmxBone.BoneFlags.Translation));
                Assert.True(B(ed.Model, ik).GetFlag(PmxBone.BoneFlags.Rotation));
            }
        }

        [Fact]
        public void CheckIKReportsTheIKOnItsTargetAndTheIKsWithMoveOrRotateOff()
        {
            var ed = Editor();
            string before = Snapshot(ed.Model);

            var dialogs = Run(ed, "034_CheckIK.dll");

            string nl = Environment.NewLine;
            // Each finding ends with a newline. Movement is reported off on both IKs, since
            // BuildBoneModel sets Translation on neither of them.
            Assert.Equal(new[] { "同一ポジション IK:右足ＩＫ/Target:右足首" + nl + "回転OFF 左足ＩＫ" + nl + "移動OFF 左足ＩＫ" + nl + "移動OFF 右足ＩＫ" + nl }, Texts(dialogs));
            // The check only reports, so the snapshot must be the same as before the run.
            Assert.Equal(before, Snapshot(ed.Model));
        }

        [Fact]
        public void ShiftBonePositionMovesTheSelectedBonesUpALittle()
        {
            var ed = Editor("左腕", "右足");

            Assert.Empty(Run(ed, "038_ShiftBonePosition.dll"));

            // Only Y of the selected bones moves, by 0.0001; the unselected 右腕 keeps (-1, 13, 0).
            Assert.Equal(new Vector3(1, 13.0001f, 0), B(ed.Model, "左腕").Position);
            Assert.Equal(new Vector3(-1, 9.0001f, 0), B(ed.Model, "右足").Position);
            Assert.Equal(new Vector3(-1, 13, 0), B(ed.Model, "右腕").Position);
        }

        /// <summary>
        /// Brows from 上 (each side's brow vertices bound to it), the four eye corners at the ends
        /// of each side's blink vertices (the eyeballs left out), upper and lower lids from the
        /// blink's downward and upward moves; all under 頭, right after it.
        /// </summary>
        [Fact]
        public void EyeLidBoneMakesBrowCornerAndLidBones()
        {
            var ed = Editor();

            var dialogs = Run(ed, "062_EyeLidBone.dll");

            var pmx = ed.Model;
            Assert.Equal(new[] { "まぶた・目尻・目頭・眉ボーンを作成しました。" }, Texts(dialogs));
            int head = Index(pmx, "頭");
            string[] made = { "左まぶた上", "左まぶた下", "右まぶた上", "右まぶた下", "右目尻", "右目頭", "左目尻", "左目頭", "左眉", "右眉" };
            Assert.Equal(made, pmx.BoneList.Skip(head + 1).Take(made.Length).Select(b => b.Name));
            Assert.All(pmx.BoneList.Skip(head + 1).Take(made.Length), b => Assert.Equal(head, b.Parent));
            var v = pmx.VertexList;
            // Corners are taken from the outermost and innermost blink vertices of each side. On
            // the right, vertex 4 (X -0.5) becomes 目尻 and vertex 5 (-0.2) 目頭; on the left, vertex
            // 7 (0.5) becomes 目尻 and vertex 6 (0.2) 目頭.
            Assert.Equal(v[4].Position, B(pmx, "右目尻").Position);
            Assert.Equal(v[5].Position, B(pmx, "右目頭").Position);
            Assert.Equal(v[7].Position, B(pmx, "左目尻").Position);
            Assert.Equal(v[6].Position, B(pmx, "左目頭").Position);
            Assert.Equal(v[8].Position, B(pmx, "右まぶた上").Position);
            Assert.Equal(v[11].Position, B(pmx, "左まぶた下").Position);
            Assert.Equal(v[15].Position, B(pmx, "左眉").Position);
            Assert.Equal(new[] { "右まぶた上:1" }, Weights(pmx, 8));
            Assert.Equal(new[] { "左まぶた下:1" }, Weights(pmx, 11));
            Assert.Equal(new[] { "右眉:1" }, Weights(pmx, 14));
            // Eyeball vertex 12 keeps its 右目 weight and corner vertex 4 keeps 頭.
            Assert.Equal(new[] { "右目:1" }, Weights(pmx, 12));
            Assert.Equal(new[] { "頭:1" }, Weights(pmx, 4));
            // Four lid morphs are expected between まばたき and 上.
            Assert.Equal(new[] { "あ", "い", "まばたき", "左まぶた下", "右まぶた下", "左まぶた上", "右まぶた上", "上" }, pmx.MorphList.Select(m => m.Name));
        }

        [Fact]
        public void MaterialVertex2BoneGivesEachVertexOfTheMaterialABoneUnderTheSelectedBone()
        {
            // Here the selection goes through the form side of IPEFormConnector, not through
            // SelectedBones.
            var ed = Editor();
            ((IPEFormConnector)ed).SelectedMaterialIndex = 0;
            ((IPEFormConnector)ed).SelectedBoneIndex = Index(ed.Model, "頭");
            int count = ed.Model.BoneList.Count;

            Assert.Empty(Run(ed, "063_MaterialVertex2Bone.dll"));

            var pmx = ed.Model;
            var made = pmx.BoneList.Skip(count).ToList();
            Assert.Equal(new[] { "右_口_0", "右_口_1", "左_口_2", "右_口_3" }, made.Select(b => b.Name));
            Assert.Equal(new[] { "VERTEX_0", "VERTEX_2", "VERTEX_1", "VERTEX_3" }, made.Select(b => b.NameE));
            Assert.All(made, b => Assert.Equal("頭", Name(pmx, b.Parent)));
            Assert.Equal(pmx.VertexList[2].Position, made[1].Position);
            Assert.Equal(new[] { "左_口_2:1" }, Weights(pmx, 1));
            var m = pmx.MorphList.Last();
            Assert.Equal("口_BONE", m.Name);
            Assert.Equal(PmxMorph.OffsetKind.Bone, m.Kind);
            // The bone morph's offsets refer to the four new bones by their indices, count to
            // count + 3.
            Assert.Equal(Enumerable.Range(count, 4), m.OffsetList.Select(o => o.BaseIndex));
            // Vertex 4 belongs to the eye material, so it keeps its 頭 weight.
            Assert.Equal(new[] { "頭:1" }, Weights(pmx, 4));
        }

        /// <summary>
        /// Grip and spread bones are removed: their children move to their parent, and the
        /// fingers that took their rotation take it no more.
        /// </summary>
        [Fact]
        public void RemoveGripRemovesTheGripAndSpreadBones()
        {
            var ed = Editor();
            var pmx = ed.Model;
            foreach (var side in new[] { "左", "右" })
            {
                // Each side gets 握り with a child 握り先, plus 拡散, which makes six bones in all. The
                // count check later expects all six removed.
                Bone(pmx, side + "握り", side + "手首", 0, 11, 0);
                Bone(pmx, side + "握り先", side + "握り", 0, 12, 0);
                Bone(pmx, side + "拡散", side + "手首", 0, 11, 0);
                var finger = B(pmx, side + "人指１");
                // 人指１ is moved under 拡散 and takes half of 握り's rotation, so removing both bones
                // must reparent it and clear that link.
                finger.Parent = Index(pmx, side + "拡散");
                finger.AddParent = Index(pmx, side + "握り");
                finger.AddRatio = 0.5f;
                finger.SetFlag(PmxBone.BoneFlags.AppendRotation, true);
            }
            int count = pmx.BoneList.Count;

            Assert.Equal(new[] { "握り・拡散ボーンの削除完了しました。" }, Texts(Run(ed, "071_RemoveGrip.dll")));

            pmx = ed.Model;
            Assert.Equal(count - 6, pmx.BoneList.Count);
            Assert.DoesNotContain(pmx.BoneList, b => b.Name.Contains("握り") || b.Name.Contains("拡散"));
            foreach (var side in new[] { "左", "右" })
            {
                var finger = B(pmx, side + "人指１");
                Assert.Equal(side + "手首", Name(pmx, finger.Parent));
                Assert.False(finger.GetFlag(PmxBone.BoneFlags.AppendRotation));
                // -1 means the finger has no append parent left.
                Assert.Equal(-1, finger.AddParent);
            }
        }

        /// <summary>
        /// The standard frames are added at the top in standard order (腕, already there, keeps its
        /// place), and each is given its standard bones in standard order after the others.
        /// </summary>
        [Fact]
        public void StandardBoneFrameAddsTheStandardFramesAndPutsTheStandardBonesInThem()
        {
            var ed = Editor();

            Assert.Equal(new[] { "標準ミクさん仕様の表示枠の作成と整理完了しました。" }, Texts(Run(ed, "090_StandardBoneFrame.dll")));

            var pmx = ed.Model;
            // System frames are skipped; only the user frames are compared, in list order.
            var frames = pmx.NodeList.Where(n => !n.SystemNode).ToList();
            Assert.Equal(new[] { "ＩＫ", "体(上)", "髪", "指", "体(下)", "足", "その他", "腕" }, frames.Select(n => n.Name));
            Func<string, string[]> items = f => frames.Single(n => n.Name == f).ElementList.Select(e => Name(pmx, e.Index)).ToArray();
            Assert.Equal(new[] { "左手先", "左肩", "左腕", "左腕捩", "左ひじ", "左手捩", "左手首", "右肩", "右腕", "右腕捩", "右ひじ", "右手捩", "右手首" }, items("腕"));
            Assert.Equal(new[] { "上半身2", "上半身", "首", "頭", "左目", "右目", "両目" }, items("体(上)"));
            Assert.Equal(new[] { "左足ＩＫ", "左つま先ＩＫ", "右足ＩＫ", "右つま先ＩＫ" }, items("ＩＫ"));
            // Fifteen finger joints on each side make 30 entries.
            Assert.Equal(30, items("指").Length);
            // 髪 is expected even though the model has no hair bones, so the frame is left empty.
            Assert.Empty(items("髪"));
        }

        /// <summary>
        /// Nothing selected (no bone in the view or on the form, no material), and neither 上 nor
        /// a grip bone in the model: the plugin's own message, and the model is left as it was.
        /// </summary>
        [Theory]
        [InlineData("002_RemoveTargetBone.dll", "エラー")]
        [InlineData("035_CreateTargetBone.dll", "エラー")]
        [InlineData("014_CloneBone.dll", "エラー")]
        [InlineData("015_MouthPlus.dll", "")]
        [InlineData("066_MouthPlusType2.dll", "")]
        [InlineData("038_ShiftBonePosition.dll", "")]
        [InlineData("063_MaterialVertex2Bone.dll", "")]
        [InlineData("062_EyeLidBone.dll", "エラー")]
        [InlineData("071_RemoveGrip.dll", "エラー")]
        public void NothingToWorkOnGivesTheMessageAndLeavesTheModel(string dll, string caption)
        {
            var ed = Editor();
            ((IPEFormConnector)ed).SelectedBoneIndex = -1;
            ((IPEFormConnector)ed).SelectedMaterialIndex = -1;
            // After this rename there is no morph named 上 for 062 to find.
            ed.Model.MorphList.Single(m => m.Name == "上").Name = "上げ";
            string before = Snapshot(ed.Model);

            var dialogs = Run(ed, dll);

            // Exactly one dialog is expected, whose caption is either エラー or empty depending on
            // the plugin.
            Assert.Equal(new[] { caption }, dialogs.Select(d => d.Item1));
            Assert.Equal(before, Snapshot(ed.Model));
        }
    }
}
