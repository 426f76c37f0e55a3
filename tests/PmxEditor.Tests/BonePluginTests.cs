/*
 * Builds small PMX models in code, runs each bone plugin DLL through a plugin manager and its
 * menu, and checks the model the editor holds afterwards along with the text of every dialog
 * shown. Most tests follow the same order: build or tweak a model, take a Dump when a refusal is
 * expected, wrap the model in a PluginHostTestEditor, set the selection the plugin reads, click
 * the menu item through Run, then read ed.Model back rather than the local variable. Plugins that
 * open a modeless form are driven by finding that form and clicking its controls by name, and the
 * form is disposed in a finally block. The helpers are internal so the other plugin test classes
 * can reuse them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using PEPlugin.Form;
using PmxLib;
using SlimDX;
using Xunit;

namespace PmxEditor.Tests
{
    /// <summary>
    /// The bone plugins: each found in a _plugin folder, listed under its option text and
    /// run from that menu item against a humanoid model.
    /// </summary>
    public class BonePluginTests
    {
        /// <summary>
        /// Runs once before any test in this class, so ProgramStart.Unlock has been called before
        /// the first plugin manager starts.
        /// </summary>
        static BonePluginTests()
        {
            ProgramStart.Unlock();
        }

        #region helpers (also used by the other plugin tests)
        /// <summary>
        /// Finds the DLL (and the libs) in a new _plugin folder, lists it on a menu and clicks the
        /// item with its option text. Returns the text of each message shown (answered with answer).
        /// </summary>
        internal static List<string> Run(PluginHostTestEditor ed, string dll, string menu, DialogResult answer = DialogResult.OK, params string[] libs)
        {
            // Each call builds a new plugin folder from the DLL followed by the libs and starts a
            // new manager on it. Two Run calls on the same editor therefore share only the editor
            // and its model, as the reciprocating and AutoToe tests rely on.
            var pm = PluginHostTests.StartManager(ed, PluginHostTests.PluginFolder(new[] { dll }.Concat(libs).ToArray()));
            // The menu hangs under a throwaway root item; Items walks it at every depth, so the
            // option may sit in a submenu.
            var root = new ToolStripMenuItem("Plugin");
            pm.RegisterMenu(root);
            // Single throws if no item or more than one item has exactly this text, so a plugin
            // listed twice or under different text fails here.
            var item = Items(root).Single(i => i.Text == menu);
            // The click happens inside Messages, so dialogs shown during it are answered with
            // answer and collected. The list is empty when the plugin shows none.
            return Messages(() => item.PerformClick(), answer);
        }

        /// <summary>
        /// A plugin's Lib, made as its run makes it: with the run arguments and the host that the
        /// plugin manager hands on.
        /// </summary>
        internal static dynamic PluginLib(PluginHostTestEditor ed, string dll, string type)
        {
            // The manager is started from a folder built with no DLLs, only so that pm.Host exists
            // to hand to the plugin's constructor.
            var pm = PluginHostTests.StartManager(ed, PluginHostTests.PluginFolder());
            var asm = Assembly.LoadFrom(Path.Combine(PluginHostTests.InstalledPluginFolder(), dll));
            // GetType returns null for a wrong type name, and CreateInstance then throws. The
            // result is dynamic, so callers reach the Lib's members without a compile-time
            // reference.
            return Activator.CreateInstance(asm.GetType(type), new PEPlugin.PERunArgs(false, asm.Location, pm.Host));
        }

        /// <summary>
        /// Yields every item below m depth first, each parent before its own children. Non-menu
        /// items such as separators are yielded but not descended into.
        /// </summary>
        static IEnumerable<ToolStripItem> Items(ToolStripMenuItem m)
        {
            foreach (ToolStripItem i in m.DropDownItems)
            {
                yield return i;
                if (i is ToolStripMenuItem)
                    foreach (var c in Items((ToolStripMenuItem)i))
                        yield return c;
            }
        }

        /// <summary>
        /// As PluginHostTests.AnswerDialogs, returning each message box's text (its caption for
        /// other dialogs).
        /// </summary>
        internal static List<string> Messages(Action action, DialogResult answer = DialogResult.OK)
        {
            // Each dialog record is a pair: the second part is used when it is not null, the first
            // otherwise.
            return PluginHostTests.Dialogs(action, answer).Select(d => d.Item2 ?? d.Item1).ToList();
        }

        /// <summary>The plugin's modeless form, shown by its run.</summary>
        internal static Form OpenForm(string typeFullName)
        {
            // Single throws when the form is not open or when two forms of that type are open, so
            // each test must dispose its form before another run could open a second one.
            return Application.OpenForms.Cast<Form>().Single(f => f.GetType().FullName == typeFullName);
        }

        internal static T Control<T>(Form f, string name) where T : Control
        {
            // Find searches nested controls too; Single requires exactly one match, and the cast
            // throws if that control is of another type.
            return (T)f.Controls.Find(name, true).Single();
        }

        /// <summary>The model's elements as text, to see that a run left it unchanged.</summary>
        internal static string Dump(PmxS pmx)
        {
            // Covers bone name, parent, position, tail, flags, fixed axis, local X and append
            // parent; vertex position and first weight bone; material names and face counts;
            // morphs; display frames; and faces. Changes to anything else, such as AddRatio, IK
            // data or other weight slots, do not show when two dumps are compared.
            var sb = new StringBuilder();
            foreach (var b in pmx.BoneList)
                sb.AppendLine(b.Name + " " + b.Parent + " " + b.Position + " " + b.To_Bone + " " + b.Flags + " " + b.Axis + " " + b.LocalX + " " + b.AddParent);
            foreach (var v in pmx.VertexList)
                sb.AppendLine(v.Position + " " + v.Weight[0].Bone);
            foreach (var m in pmx.MaterialList)
                sb.AppendLine(m.Name + " " + m.FaceCount);
            foreach (var m in pmx.MorphList)
                sb.AppendLine(m.Name + " " + m.Panel + " " + m.Kind + " " + m.OffsetList.Count);
            foreach (var n in pmx.NodeList)
                sb.AppendLine(n.Name + " " + string.Join(",", n.ElementList.Select(e => e.ElementType + ":" + e.Index)));
            // All face indices end up on one comma-separated line.
            sb.AppendLine(string.Join(",", pmx.FaceList));
            return sb.ToString();
        }

        internal static int Index(PmxS pmx, string bone)
        {
            // Returns -1 when no bone has this name; AddBone and AddVertex store that value as it
            // is.
            return pmx.BoneList.FindIndex(b => b.Name == bone);
        }

        internal static PmxBone Bone(PmxS pmx, string bone)
        {
            // Throws for a missing or a duplicated name, so a test fails right at the lookup when
            // a plugin removed or copied the bone.
            return pmx.BoneList.Single(b => b.Name == bone);
        }

        /// <summary>
        /// The parent is looked up by name when the call runs, so a parent must be added before its
        /// children. The new bone's index is returned so callers can wire tails, append parents and
        /// IK links by index.
        /// </summary>
        static int AddBone(PmxS pmx, string name, string parent, float x, float y, float z)
        {
            var b = new PmxBone();
            b.Name = name;
            b.Parent = Index(pmx, parent);
            b.Position = new Vector3(x, y, z);
            pmx.BoneList.Add(b);
            return pmx.BoneList.Count - 1;
        }

        /// <summary>
        /// Gives the vertex a single full weight on the named bone; tests follow that weight
        /// through a run by the name found at its bone index.
        /// </summary>
        static void AddVertex(PmxS pmx, string bone, float x, float y, float z)
        {
            var v = new PmxVertex();
            v.Position = new Vector3(x, y, z);
            v.Weight[0].Bone = Index(pmx, bone);
            v.Weight[0].Value = 1f;
            pmx.VertexList.Add(v);
        }

        /// <summary>
        /// A humanoid: センター, 腰 (with 腰キャンセル左/右), 下半身, 上半身; per side 肩P, 肩, 肩C,
        /// 腕, ひじ, 手首 (the left one at +X), 足, ひざ, 足首, つま先, 足ＩＫ (IK on 足首 through
        /// ひざ and 足), 足D, ひざD, 足首D and 足先EX; the frame ＩＫ with the two leg IKs; two
        /// vertices on each D bone, on 足先EX and on ひじ, two faces on one material.
        /// </summary>
        internal static PmxS Humanoid()
        {
            var pmx = new PmxS();
            pmx.Initialize();
            // Bones are added parent before child, since each AddBone finds its parent by name
            // among the bones already present.
            AddBone(pmx, "上半身", "センター", 0, 12, 0);
            AddBone(pmx, "腰", "センター", 0, 11, 0);
            AddBone(pmx, "下半身", "腰", 0, 11, 0);
            foreach (var s in new[] { "左", "右" })
            {
                // Left is +X and right is -X; both sides run the same code, so their positions
                // mirror exactly.
                float x = s == "左" ? 1 : -1;
                AddBone(pmx, s + "肩P", "上半身", x, 15, 0);
                int shoulder = AddBone(pmx, s + "肩", s + "肩P", x, 15, 0);
                // 肩C gets 肩P as its append parent with ratio -1 and the rotation append flag; the
                // shoulder-cancel and bone-remove tests look at this chain.
                int cancel = AddBone(pmx, s + "肩C", s + "肩", 2 * x, 14, 0);
                pmx.BoneList[cancel].AddParent = Index(pmx, s + "肩P");
                pmx.BoneList[cancel].AddRatio = -1f;
                pmx.BoneList[cancel].SetFlag(PmxBone.BoneFlags.AppendRotation, true);
                int arm = AddBone(pmx, s + "腕", s + "肩C", 2 * x, 14, 0);
                // Arm chain: 腕 at (2x,14), ひじ at (4x,12), 手首 at (6x,12). The angle and direction
                // values expected in later tests come from these points.
                int elbow = AddBone(pmx, s + "ひじ", s + "腕", 4 * x, 12, 0);
                AddBone(pmx, s + "手首", s + "ひじ", 6 * x, 12, 0);
                // Tails are set once the side's bones exist. elbow + 1 is 手首, added right after
                // ひじ. 手首 gets no tail, which the no-direction tests depend on.
                pmx.BoneList[shoulder].To_Bone = cancel;
                pmx.BoneList[arm].To_Bone = elbow;
                pmx.BoneList[elbow].To_Bone = elbow + 1;
                // The ToBone flag marks the tail as a bone index rather than an offset, as the PMX
                // format defines it.
                foreach (int i in new[] { shoulder, arm, elbow })
                    pmx.BoneList[i].SetFlag(PmxBone.BoneFlags.ToBone, true);
            }
            foreach (var s in new[] { "左", "右" })
            {
                float x = s == "左" ? 1 : -1;
                // Leg chain per side: 腰キャンセル under 下半身, then 足, ひざ, 足首 and つま先 downward.
                AddBone(pmx, "腰キャンセル" + s, "下半身", x, 10, 0);
                AddBone(pmx, s + "足", "腰キャンセル" + s, x, 10, 0);
                AddBone(pmx, s + "ひざ", s + "足", x, 5, 0);
                int ankle = AddBone(pmx, s + "足首", s + "ひざ", x, 1, 0);
                AddBone(pmx, s + "つま先", s + "足首", x, 0, -1);
                // 足ＩＫ hangs from センター, not from the leg, and can both rotate and translate.
                int ik = AddBone(pmx, s + "足ＩＫ", "センター", x, 1, 0);
                var b = pmx.BoneList[ik];
                b.SetFlag(PmxBone.BoneFlags.IK, true);
                b.SetFlag(PmxBone.BoneFlags.Translation, true);
                b.IK.Target = ankle;
                b.IK.LoopCount = 40;
                b.IK.Angle = 2f;
                // Links run from the bone nearest the target outward: ひざ first, then 足.
                b.IK.LinkList.Add(new PmxIK.IKLink() { Bone = Index(pmx, s + "ひざ") });
                b.IK.LinkList.Add(new PmxIK.IKLink() { Bone = Index(pmx, s + "足") });
                // The D chain mirrors the leg chain at the same positions from the same 腰キャンセル
                // parent, with 足先EX under 足首D.
                AddBone(pmx, s + "足D", "腰キャンセル" + s, x, 10, 0);
                AddBone(pmx, s + "ひざD", s + "足D", x, 5, 0);
                AddBone(pmx, s + "足首D", s + "ひざD", x, 1, 0);
                AddBone(pmx, s + "足先EX", s + "足首D", x, 0, -1);
            }
            // Two vertices per listed bone per side, 20 in all: left 足D, ひざD, 足首D, 足先EX, ひじ, then
            // the same on the right. Each vertex's Y is the vertex count before it is added, so no
            // two share a position.
            foreach (var s in new[] { "左", "右" })
                foreach (var n in new[] { "足D", "ひざD", "足首D", "足先EX", "ひじ" })
                    for (int k = 0; k < 2; k++)
                        AddVertex(pmx, s + n, k, pmx.VertexList.Count, 0);
            // Six indices form two triangles on the first six vertices, and FaceCount 6 puts all
            // of them on the one material.
            pmx.FaceList.AddRange(new[] { 0, 1, 2, 3, 4, 5 });
            var m = new PmxMaterial();
            m.Name = "body";
            m.FaceCount = 6;
            pmx.MaterialList.Add(m);
            // The ＩＫ frame lists the two 足ＩＫ bones, left first.
            var node = new PmxNode();
            node.Name = "ＩＫ";
            foreach (var s in new[] { "左", "右" })
                node.ElementList.Add(new PmxNode.NodeElement() { ElementType = PmxNode.ElementType.Bone, Index = Index(pmx, s + "足ＩＫ") });
            pmx.NodeList.Add(node);
            // Called last, after every IK bone and its links exist.
            pmx.UpdateBoneIKKind();
            return pmx;
        }

        /// <summary>
        /// Vector3 is a struct, so Normalize works on the copy passed in and the caller's value
        /// stays as it was.
        /// </summary>
        internal static Vector3 Unit(Vector3 v)
        {
            v.Normalize();
            return v;
        }

        static void AssertNear(Vector3 expected, Vector3 actual)
        {
            // Passes when the two points are less than 1e-4 apart; on failure the message shows
            // both values.
            Assert.True((expected - actual).Length() < 1e-4f, expected + " != " + actual);
        }
        #endregion

        [Fact]
        public void RemoveFootDMovesTheDWeightsToTheLegBonesAndRemovesTheDBonesAndToeEX()
        {
            var pmx = Humanoid();
            // Bone names of each vertex's weight before the run, in vertex order.
            var was = pmx.VertexList.Select(v => pmx.BoneList[v.Weight[0].Bone].Name).ToList();
            var ed = new PluginHostTestEditor(pmx);

            var msgs = Run(ed, "011_RemoveFootD.dll", "[BONE] 足Dを削除する。");

            Assert.Equal(new[] { "足D・足先EXを削除しました。" }, msgs);
            pmx = ed.Model;
            // No remaining bone name ends in D or in 足先EX.
            Assert.DoesNotContain(pmx.BoneList, b => b.Name.EndsWith("D") || b.Name.EndsWith("足先EX"));
            var now = pmx.VertexList.Select(v => pmx.BoneList[v.Weight[0].Bone].Name).ToList();
            // The expected mapping drops the D and turns 足先EX into 足首: 左ひざD becomes 左ひざ and 左足先EX
            // becomes 左足首, while 左ひじ stays as it is.
            var expected = was.Select(n => n.Replace("足先EX", "足首").Replace("D", "")).ToList();
            Assert.Equal(expected, now);
        }

        [Fact]
        public void RemoveFootDWithoutARightLegDBoneSaysSoAndLeavesTheModel()
        {
            var pmx = Humanoid();
            // Renaming one side's D bone is enough for the plugin to refuse; the dump comparison
            // shows nothing was changed partway.
            Bone(pmx, "右足D").Name = "右足X";
            string before = Dump(pmx);
            var ed = new PluginHostTestEditor(pmx);

            var msgs = Run(ed, "011_RemoveFootD.dll", "[BONE] 足Dを削除する。");

            Assert.Equal(new[] { "右足Dボーンが存在しません。" }, msgs);
            Assert.Equal(before, Dump(ed.Model));
        }

        [Theory]
        [InlineData("019_reciprocatingX.dll", "[BONE] 直線往復ボーンX", 0)]
        [InlineData("069_reciprocatingZ.dll", "[BONE] 直線往復ボーンZ", 2)]
        public void ReciprocatingAddsAnAppendChainAfterTheOneSelectedBone(string dll, string menu, int axis)
        {
            var pmx = Humanoid();
            string before = Dump(pmx);
            var ed = new PluginHostTestEditor(pmx);
            int arm = Index(pmx, "左腕");

            // Two bones selected first: the plugin refuses and the model stays as it was.
            ed.SelectedBones = new[] { arm, arm + 1 };
            Assert.Equal(new[] { "選択するボーンは一つだけです。" }, Run(ed, dll, menu));
            Assert.Equal(before, Dump(ed.Model));

            // Then one bone; the same editor runs the plugin again under a new manager.
            ed.SelectedBones = new[] { arm };
            Assert.Empty(Run(ed, dll, menu));
            pmx = ed.Model;
            // The three new bones take indices arm+1 to arm+3, pushing 左ひじ back by three.
            var added = pmx.BoneList.Skip(arm + 1).Take(3).ToList();
            Assert.Equal(new[] { "左腕_A", "左腕_B", "左腕_C" }, added.Select(b => b.Name));
            // Index is taken on the edited model; 左肩C sits before 左腕, so its index is unchanged.
            // The chain starts at 左腕's own parent.
            Assert.Equal(new[] { Index(pmx, "左肩C"), arm + 1, arm + 2 }, added.Select(b => b.Parent));
            // All three append 左腕's rotation, with ratios 1, -2 and 1 that sum to zero.
            Assert.Equal(new[] { 1f, -2f, 1f }, added.Select(b => b.AddRatio));
            Assert.All(added, b => Assert.Equal(arm, b.AddParent));
            Assert.All(added, b => Assert.True(b.GetFlag(PmxBone.BoneFlags.AppendRotation)));
            // Axis 0 puts the middle bone one unit along X and axis 2 one unit along Z. For X with
            // 左腕 at (2,14,0), it lands at (3,14,0); the last bone lands back on 左腕.
            var offset = new Vector3(axis == 0 ? 1 : 0, 0, axis == 2 ? 1 : 0);
            AssertNear(pmx.BoneList[arm].Position + offset, added[1].Position);
            AssertNear(pmx.BoneList[arm].Position, added[2].Position);
        }

        [Fact]
        public void RenameBoneName4BlenderTurnsSideSuffixesAndTailsIntoTheEditorsNamesAndTrims()
        {
            // The first four bones of the shared model get names with side suffixes, underscores,
            // spaces and a numeric tail.
            var pmx = PluginHostTests.BuildModel();
            string[] names = { "Arm_L", "足首_R_", " Hand_Left.002 ", "Leg.r" };
            for (int i = 0; i < names.Length; i++)
                pmx.BoneList[i].Name = names[i];
            pmx.MaterialList[0].Name = " mat ";
            pmx.MorphList[0].Name = "vm ";
            var ed = new PluginHostTestEditor(pmx);

            var msgs = Run(ed, "029_RenameBoneName4Blender.dll", "[BONE] ボーン名称の調整（Blenderから出力後用）");

            Assert.Equal(new[] { "Blenderの命名規則からMMDの命名規則に変換しました。" }, msgs);
            // A side suffix becomes a 左 or 右 prefix and surrounding spaces are trimmed, while a
            // .002 tail is kept: " Hand_Left.002 " becomes 左Hand.002, and 足首_R_ comes out as 右つま先.
            Assert.Equal(new[] { "左Arm", "右つま先", "左Hand.002", "右Leg" }, ed.Model.BoneList.Select(b => b.Name));
            // Material and morph names are only trimmed.
            Assert.Equal("mat", ed.Model.MaterialList[0].Name);
            Assert.Equal("vm", ed.Model.MorphList[0].Name);
        }

        [Fact]
        public void CreateAxisComponentIKAddsAnXYZIKSetAfterTheBoneSelectedInTheList()
        {
            var pmx = Humanoid();
            var ed = new PluginHostTestEditor(pmx);
            int elbow = Index(pmx, "左ひじ");
            ((IPEFormConnector)ed).SelectedBoneIndex = elbow;

            var msgs = Run(ed, "039_CreateAxisComponentIK.dll", "[BONE] XYZ軸成分分解IKの作成");

            Assert.Equal(new[] { "左ひじのX/Y/Z軸成分IKを作成しました。" }, msgs);
            pmx = ed.Model;
            // Nine bones follow the elbow in z, y, x order, each axis as +, Tgt and IK.
            Assert.Equal(new[] { "z+", "zTgt", "zIK", "y+", "yTgt", "yIK", "x+", "xTgt", "xIK" }.Select(n => "左ひじ" + n),
                pmx.BoneList.Skip(elbow + 1).Take(9).Select(b => b.Name));
            var p = pmx.BoneList[elbow].Position;
            // For each axis the IK bone sits one unit off the elbow along a different axis (x
            // along Z, y along X, z along Y). Its single link is limited on that axis alone, with
            // a high limit of 179·π/180 ≈ 3.124 radians.
            foreach (var a in new[] { new { n = "x", off = new Vector3(0, 0, 1), hi = new Vector3(1, 0, 0) },
                                      new { n = "y", off = new Vector3(1, 0, 0), hi = new Vector3(0, 1, 0) },
                                      new { n = "z", off = new Vector3(0, 1, 0), hi = new Vector3(0, 0, 1) } })
            {
                var ik = Bone(pmx, "左ひじ" + a.n + "IK");
                Assert.Equal(elbow, ik.Parent);
                AssertNear(p + a.off, ik.Position);
                Assert.Equal(Index(pmx, "左ひじ" + a.n + "Tgt"), ik.IK.Target);
                var link = ik.IK.LinkList.Single();
                Assert.Equal(Index(pmx, "左ひじ" + a.n + "+"), link.Bone);
                Assert.True(link.IsLimit);
                AssertNear(a.hi * (float)(179 * Math.PI / 180), link.High);
                // Each + bone hangs from 左腕, the elbow's parent, not from the elbow.
                Assert.Equal(Index(pmx, "左腕"), Bone(pmx, "左ひじ" + a.n + "+").Parent);
            }
        }

        [Fact]
        public void CreateAxisComponentIKWithNoBoneSelectedInTheListSaysSo()
        {
            var pmx = Humanoid();
            string before = Dump(pmx);
            var ed = new PluginHostTestEditor(pmx);
            ((IPEFormConnector)ed).SelectedBoneIndex = -1;

            var msgs = Run(ed, "039_CreateAxisComponentIK.dll", "[BONE] XYZ軸成分分解IKの作成");

            Assert.Equal(new[] { "フォームのリストからボーンを選択して下さい。" }, msgs);
            Assert.Equal(before, Dump(ed.Model));
        }

        [Fact]
        public void CreateAxisComponentIKType2PlacesTheIKsAlongTheBonesLocalAxes()
        {
            // The Local variant works from 右腕, which has a tail, so it has a direction.
            var pmx = Humanoid();
            var ed = new PluginHostTestEditor(pmx);
            int arm = Index(pmx, "右腕");
            ((IPEFormConnector)ed).SelectedBoneIndex = arm;

            var msgs = Run(ed, "053_CreateAxisComponentIKType2.dll", "[BONE] XYZ軸成分分解IKの作成(Local)");

            Assert.Equal(new[] { "右腕のX/Y/Z軸成分IKを作成しました。" }, msgs);
            pmx = ed.Model;
            // Nine new bones whose names start with 右腕.
            Assert.Equal(9, pmx.BoneList.Count(b => b.Name.StartsWith("右腕") && b.Name != "右腕"));
            var p = pmx.BoneList[arm].Position;
            // The local X axis of 右腕 runs to 右ひじ.
            var x = Unit(Bone(pmx, "右ひじ").Position - p);
            AssertNear(p + x, Bone(pmx, "右腕yIK").Position);
            AssertNear(p + x, Bone(pmx, "右腕yTgt").Position);
            foreach (var n in new[] { "x", "y", "z" })
                Assert.Equal(Index(pmx, "右腕" + n + "Tgt"), Bone(pmx, "右腕" + n + "IK").IK.Target);
        }

        [Fact]
        public void CreateAxisComponentIKType2OnABoneWithNoDirectionSaysSo()
        {
            var pmx = Humanoid();
            string before = Dump(pmx);
            var ed = new PluginHostTestEditor(pmx);
            ((IPEFormConnector)ed).SelectedBoneIndex = Index(pmx, "右手首");

            var msgs = Run(ed, "053_CreateAxisComponentIKType2.dll", "[BONE] XYZ軸成分分解IKの作成(Local)");

            Assert.Equal(new[] { "右手首に向きがありません。" }, msgs);
            Assert.Equal(before, Dump(ed.Model));
        }

        [Fact]
        public void AutoToeAddsTheToeHelpersAndIKOnBothLegsAndRefusesASecondRun()
        {
            var pmx = Humanoid();
            var ed = new PluginHostTestEditor(pmx);

            // One run makes the helper bones for both legs at once.
            var msgs = Run(ed, "042_AutoToe.dll", "[BONE] 自動つま先機能用ボーン作成");

            Assert.Equal(new[] { "自動つま先機能用のボーンを作成しました。各ボーンの調整をお願いします。" }, msgs);
            pmx = ed.Model;
            foreach (var s in new[] { "左", "右" })
            {
                Assert.Equal(Index(pmx, s + "足A+"), Bone(pmx, s + "ひざA+").Parent);
                Assert.Equal(Index(pmx, s + "ひざA+"), Bone(pmx, s + "足ATgt").Parent);
                var aik = Bone(pmx, s + "足AIK");
                Assert.Equal(Index(pmx, s + "足ATgt"), aik.IK.Target);
                Assert.Equal(new[] { Index(pmx, s + "ひざA+"), Index(pmx, s + "足A+") }, aik.IK.LinkList.Select(l => l.Bone));
                var top = Bone(pmx, s + "足ＩＫ");
                // The old 足ＩＫ loses its IK flag and becomes the parent of the new 足AIK, while
                // 足ＩＫBase under 足腹 takes over the 足首 target.
                Assert.False(top.GetFlag(PmxBone.BoneFlags.IK));
                Assert.Equal(Index(pmx, s + "足ＩＫ"), aik.Parent);
                var baseIK = Bone(pmx, s + "足ＩＫBase");
                Assert.Equal(Index(pmx, s + "足首"), baseIK.IK.Target);
                Assert.Equal(Index(pmx, s + "足腹"), baseIK.Parent);
                Assert.Equal(Index(pmx, s + "足腹"), Bone(pmx, s + "足先EX").AddParent);
                // 足先EX now appends 足腹 with ratio -1.
                Assert.Equal(-1f, Bone(pmx, s + "足先EX").AddRatio);
                // Every bone must still come after its parent once the new bones have been
                // inserted into the list.
                Assert.All(pmx.BoneList, b => Assert.True(b.Parent < pmx.BoneList.IndexOf(b)));
            }
            var frame = pmx.NodeList.Single(n => n.Name == "ＩＫ").ElementList.Select(e => pmx.BoneList[e.Index].Name);
            // The ＩＫ frame may list no bone other than these four names.
            Assert.Subset(new HashSet<string>(frame), new HashSet<string> { "左足ＩＫ", "左足腹", "右足ＩＫ", "右足腹" });

            string before = Dump(pmx);
            // A second run on the changed model finds the bones it would add and refuses without
            // touching the model.
            Assert.Equal(new[] { "既にボーンが存在します。" }, Run(ed, "042_AutoToe.dll", "[BONE] 自動つま先機能用ボーン作成"));
            Assert.Equal(before, Dump(ed.Model));
        }

        [Fact]
        public void CheckFixAxisReportsEachFixedAxisBoneAgainstTheDirectionToItsTail()
        {
            var pmx = Humanoid();
            foreach (var n in new[] { "左腕", "左ひじ", "左手首" })
                Bone(pmx, n).SetFlag(PmxBone.BoneFlags.FixAxis, true);
            var arm = Bone(pmx, "左腕");
            // 左腕's axis is exactly the unit vector toward 左ひじ, (1,-1,0)/√2.
            arm.Axis = Unit(Bone(pmx, "左ひじ").Position - arm.Position);
            // 左ひじ's axis points straight up, while its tail 左手首 lies level along +X, so the check
            // flags it.
            Bone(pmx, "左ひじ").Axis = new Vector3(0, 1, 0);
            string before = Dump(pmx);
            var ed = new PluginHostTestEditor(pmx);

            var msgs = Run(ed, "050_CheckFixAxis.dll", "[BONE] 軸制限の値をチェックする。");

            // The whole report is one message. 左手首 has the flag but no tail, and the right side
            // has no fixed-axis bones, so it does not appear.
            string report = msgs.Single();
            Assert.Contains("左腕の軸制限は正常です。", report);
            Assert.Contains("左ひじの軸制限はチェックが必要です。", report);
            Assert.Contains("左手首の軸の向きを判断できません。", report);
            Assert.DoesNotContain("右腕", report);
            Assert.Equal(before, Dump(ed.Model));
        }

        [Fact]
        public void RemoveBoneAsksForEachWeightedBoneAndRemovesTheOthersRewiringTheirChildren()
        {
            var pmx = Humanoid();
            var ed = new PluginHostTestEditor(pmx);
            // Both 肩C bones carry no vertices; 左ひじ carries two, so it is the only one asked about.
            ed.SelectedBones = new[] { Index(pmx, "左肩C"), Index(pmx, "左ひじ"), Index(pmx, "右肩C") };

            // Each question is answered No: the weighted 左ひじ stays.
            var msgs = Run(ed, "070_RemoveBone.dll", "[BONE] ボーンを削除する。", DialogResult.No);

            // Two messages: one question for 左ひじ, then the summary of removed bones.
            Assert.Equal(2, msgs.Count);
            Assert.StartsWith("左ひじにはウェイトが設定されています。", msgs[0]);
            Assert.Contains("以下のボーンを削除しました。", msgs[1]);
            pmx = ed.Model;
            Assert.DoesNotContain(pmx.BoneList, b => b.Name.EndsWith("肩C"));
            // Each removed 肩C's child 腕 moves up to 肩C's parent 肩.
            Assert.Equal(Index(pmx, "左肩"), Bone(pmx, "左腕").Parent);
            Assert.Equal(Index(pmx, "右肩"), Bone(pmx, "右腕").Parent);
            // 左ひじ stayed, so it still hangs from 左腕, found by name because the removals shift
            // indices.
            Assert.Equal(Index(pmx, "左腕"), Bone(pmx, "左ひじ").Parent);
        }

        [Fact]
        public void RemoveBoneWithNothingSelectedSaysSo()
        {
            var pmx = Humanoid();
            string before = Dump(pmx);
            var ed = new PluginHostTestEditor(pmx);

            var msgs = Run(ed, "070_RemoveBone.dll", "[BONE] ボーンを削除する。");

            Assert.Equal(new[] { "削除するボーンを選択して下さい。" }, msgs);
            Assert.Equal(before, Dump(ed.Model));
        }

        [Fact]
        public void RemoveShoulderCancelPutsTheArmBackUnderTheShoulderOnBothSides()
        {
            var ed = new PluginHostTestEditor(Humanoid());

            var msgs = Run(ed, "072_RemoveShoulderCancel.dll", "肩キャンセル削除");

            Assert.Equal(new[] { "肩キャンセルを削除しました。" }, msgs);
            var pmx = ed.Model;
            // Both 肩P and 肩C are gone on each side.
            Assert.DoesNotContain(pmx.BoneList, b => b.Name.EndsWith("肩P") || b.Name.EndsWith("肩C"));
            foreach (var s in new[] { "左", "右" })
            {
                Assert.Equal(Index(pmx, s + "肩"), Bone(pmx, s + "腕").Parent);
                // 肩 takes 肩P's old parent 上半身, 腕 goes under 肩, and 肩's tail, which was 肩C, now
                // points at 腕.
                Assert.Equal(Index(pmx, "上半身"), Bone(pmx, s + "肩").Parent);
                Assert.Equal(Index(pmx, s + "腕"), Bone(pmx, s + "肩").To_Bone);
            }
        }

        [Fact]
        public void RemoveShoulderCancelWithoutOneSidesCancelBoneSaysSoAndLeavesTheModel()
        {
            var pmx = Humanoid();
            // Missing the cancel bone on one side is enough for a refusal with no change.
            Bone(pmx, "右肩C").Name = "右肩X";
            string before = Dump(pmx);
            var ed = new PluginHostTestEditor(pmx);

            var msgs = Run(ed, "072_RemoveShoulderCancel.dll", "肩キャンセル削除");

            Assert.Equal(new[] { "肩キャンセルボーンは存在しません。" }, msgs);
            Assert.Equal(before, Dump(ed.Model));
        }

        [Fact]
        public void RemoveWaistReparentsTheChildrenOfTheWaistAndItsCancelBones()
        {
            var ed = new PluginHostTestEditor(Humanoid());

            var msgs = Run(ed, "073_RemoveWaist.dll", "[BONE] 腰ボーンを削除する。");

            Assert.Equal(new[] { "腰ボーンを削除しました。" }, msgs);
            var pmx = ed.Model;
            // 腰 and both 腰キャンセル bones go, since every name starting with 腰 is absent.
            Assert.DoesNotContain(pmx.BoneList, b => b.Name.StartsWith("腰"));
            // 下半身 takes 腰's parent at index 0, and the legs and D legs that hung from 腰キャンセル move
            // to 下半身.
            Assert.Equal(0, Bone(pmx, "下半身").Parent);
            foreach (var s in new[] { "左", "右" })
            {
                Assert.Equal(Index(pmx, "下半身"), Bone(pmx, s + "足").Parent);
                Assert.Equal(Index(pmx, "下半身"), Bone(pmx, s + "足D").Parent);
            }
        }

        [Fact]
        public void RemoveWaistWithoutAWaistBoneSaysSo()
        {
            var pmx = Humanoid();
            Bone(pmx, "腰").Name = "腰X";
            string before = Dump(pmx);
            var ed = new PluginHostTestEditor(pmx);

            var msgs = Run(ed, "073_RemoveWaist.dll", "[BONE] 腰ボーンを削除する。");

            Assert.Equal(new[] { "腰ボーンが存在しません。" }, msgs);
            Assert.Equal(before, Dump(ed.Model));
        }

        [Fact]
        public void SortBonePutsEveryParentBeforeItsChildren()
        {
            // センター, then 手首 under ひじ under 腕 under センター, each before its parent; a
            // vertex on each.
            var pmx = new PmxS();
            pmx.Initialize();
            string[] names = { "手首", "ひじ", "腕", "首" };
            int[] parent = { 2, 3, 0, 0 };
            for (int i = 0; i < names.Length; i++)
            {
                pmx.BoneList.Add(new PmxBone() { Name = names[i], Parent = parent[i], Position = new Vector3(i, 0, 0) });
                AddVertex(pmx, names[i], i, 0, 0);
            }
            // Parents are recorded by name, because a sort changes indices but must keep every
            // parent relation.
            var parents = pmx.BoneList.ToDictionary(b => b.Name, b => b.Parent < 0 ? "" : pmx.BoneList[b.Parent].Name);
            var ed = new PluginHostTestEditor(pmx);

            Assert.Empty(Run(ed, "084_SortBone.dll", "[BONE] ボーンを親子順に並べ替え"));

            pmx = ed.Model;
            // Each bone's parent index must be lower than its own, so no parent comes after its
            // child.
            Assert.All(pmx.BoneList, b => Assert.True(b.Parent < pmx.BoneList.IndexOf(b), b.Name));
            Assert.Equal(parents, pmx.BoneList.ToDictionary(b => b.Name, b => b.Parent < 0 ? "" : pmx.BoneList[b.Parent].Name));
            // Vertex weights must follow their bones to the new indices, keeping the vertex order
            // by bone name.
            Assert.Equal(names, pmx.VertexList.Select(v => pmx.BoneList[v.Weight[0].Bone].Name));
        }

        [Fact]
        public void SortBoneAlsoPutsAMovedParentAfterItsOwnParent()
        {
            // 指 under 手首 under ひじ under the root 腕: grouped by parent, 指 comes before 手首
            // and 手首 before ひじ, so 手首, once moved in front of 指, must itself be checked again.
            var pmx = new PmxS();
            pmx.Initialize();
            string[] names = { "手首", "ひじ", "腕", "指" };
            int[] parent = { 2, 3, -1, 1 };
            for (int i = 0; i < names.Length; i++)
                pmx.BoneList.Add(new PmxBone() { Name = names[i], Parent = parent[i], Position = new Vector3(i, 0, 0) });
            var parents = pmx.BoneList.ToDictionary(b => b.Name, b => b.Parent < 0 ? "" : pmx.BoneList[b.Parent].Name);
            var ed = new PluginHostTestEditor(pmx);

            // The sort shows no message when it succeeds.
            Assert.Empty(Run(ed, "084_SortBone.dll", "[BONE] ボーンを親子順に並べ替え"));

            pmx = ed.Model;
            Assert.All(pmx.BoneList, b => Assert.True(b.Parent < pmx.BoneList.IndexOf(b), b.Name));
            Assert.Equal(parents, pmx.BoneList.ToDictionary(b => b.Name, b => b.Parent < 0 ? "" : pmx.BoneList[b.Parent].Name));
        }

        [Fact]
        public void SplitBoneSplitsTheBoneTakenFromTheViewIntoN()
        {
            var pmx = Humanoid();
            var ed = new PluginHostTestEditor(pmx);
            int arm = Index(pmx, "左腕");
            // The run only opens the plugin's form; the test then drives its buttons.
            Run(ed, "089_SplitBone.dll", "[BONE] 選択したボーンを分割する。");
            var form = OpenForm("SplitBone.MainForm");
            try
            {
                // Nothing selected: the bone is not taken.
                Assert.Equal(new[] { "選択できるボーンは一つです。" }, Messages(() => Control<Button>(form, "btGetBone").PerformClick()));
                // The refused take leaves the bone name box empty.
                Assert.Equal("", Control<TextBox>(form, "GetBoneName").Text);

                ed.SelectedBones = new[] { arm };
                Control<Button>(form, "btGetBone").PerformClick();
                Assert.Equal("左腕", Control<TextBox>(form, "GetBoneName").Text);
                // N of 3 inserts two bones between 左腕 and 左ひじ.
                Control<NumericUpDown>(form, "SplitBoneNum").Value = 3;
                Assert.Empty(Messages(() => Control<Button>(form, "btSplitBone").PerformClick()));
            }
            finally
            {
                // The form is modeless and stays open after Run; disposing it here keeps
                // OpenForm's Single working for later tests.
                form.Dispose();
            }
            pmx = ed.Model;
            // New names carry a three-digit suffix starting at _001, and the chain runs 左腕, _001,
            // _002, 左ひじ by both parent and tail.
            Assert.Equal(new[] { "左腕", "左腕_001", "左腕_002", "左ひじ" }, pmx.BoneList.Skip(arm).Take(4).Select(b => b.Name));
            Assert.Equal(new[] { arm, arm + 1, arm + 2 }, pmx.BoneList.Skip(arm + 1).Take(3).Select(b => b.Parent));
            Assert.Equal(new[] { arm + 1, arm + 2, arm + 3 }, pmx.BoneList.Skip(arm).Take(3).Select(b => b.To_Bone));
            var from = pmx.BoneList[arm].Position;
            var to = pmx.BoneList[arm + 3].Position;
            // From (2,14,0) to (4,12,0), the thirds fall at about (2.667,13.333,0) and
            // (3.333,12.667,0).
            AssertNear(from + (to - from) / 3, pmx.BoneList[arm + 1].Position);
            AssertNear(from + (to - from) * 2 / 3, pmx.BoneList[arm + 2].Position);
        }

        [Fact]
        public void SplitBoneKeepsTheTakenBoneWhenALaterTakeFindsNoSingleBone()
        {
            var pmx = Humanoid();
            var ed = new PluginHostTestEditor(pmx);
            int arm = Index(pmx, "左腕");
            Run(ed, "089_SplitBone.dll", "[BONE] 選択したボーンを分割する。");
            var form = OpenForm("SplitBone.MainForm");
            try
            {
                ed.SelectedBones = new[] { arm };
                // The first take succeeds with 左腕 alone selected.
                Control<Button>(form, "btGetBone").PerformClick();
                // Two bones selected: refused, 左腕 stays the bone to split.
                ed.SelectedBones = new[] { arm, arm + 1 };
                Assert.Equal(new[] { "選択できるボーンは一つです。" }, Messages(() => Control<Button>(form, "btGetBone").PerformClick()));
                Control<NumericUpDown>(form, "SplitBoneNum").Value = 2;
                // N of 2 inserts one bone, which shows the split used the 左腕 kept from the first
                // take.
                Assert.Empty(Messages(() => Control<Button>(form, "btSplitBone").PerformClick()));
            }
            finally
            {
                form.Dispose();
            }
            pmx = ed.Model;
            Assert.Equal(new[] { "左腕", "左腕_001", "左ひじ" }, pmx.BoneList.Skip(arm).Take(3).Select(b => b.Name));
            Assert.Equal(arm, pmx.BoneList[arm + 1].Parent);
            Assert.Equal(arm + 1, pmx.BoneList[arm].To_Bone);
        }

        [Fact]
        public void ViewArmAngleShowsTheShoulderArmAndElbowAnglesOfBothSides()
        {
            var pmx = Humanoid();
            string before = Dump(pmx);
            var ed = new PluginHostTestEditor(pmx);

            var msg = Run(ed, "095_ViewArmAngle.dll", "[BONE] 肩・腕の相対角度表示").Single();

            // Shoulder (±1,15) → arm (±2,14): 45° down from the outward horizontal on each side;
            // arm → elbow (±4,12) goes on in the same line; elbow → wrist (±6,12) turns back up 45°.
            var lines = msg.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            // The text after a line's label is parsed as the angle, so that rest of the line must
            // be a bare number.
            Func<string, float> angle = head => float.Parse(lines.Single(l => l.StartsWith(head)).Substring(head.Length));
            // Precision 3 compares both values rounded to three decimal places.
            Assert.Equal(45f, angle("左肩："), 3);
            Assert.Equal(-45f, angle("右肩："), 3);
            Assert.Equal(45f, angle("左腕：Global："), 3);
            Assert.Equal(0f, angle("左ひじ：Global："), 3);
            Assert.Equal(-45f, angle("左ひじ：腕→ひじ："), 3);
            Assert.Equal(before, Dump(ed.Model));

            // A new editor wraps the model with the right wrist renamed; the plugin reports it
            // missing.
            Bone(pmx, "右手首").Name = "右手首X";
            Assert.Equal(new[] { "右手首 Bone Not Found." }, Run(new PluginHostTestEditor(pmx), "095_ViewArmAngle.dll", "[BONE] 肩・腕の相対角度表示"));
        }

        [Fact]
        public void SetLocalBoneFormSetsTheLocalAxisAndTheFixedAxisOfTheSelectedBones()
        {
            var pmx = Humanoid();
            var ed = new PluginHostTestEditor(pmx);
            // Both bones have tails: 左腕 toward 左ひじ and 左ひじ toward 左手首.
            var bones = new[] { Index(pmx, "左腕"), Index(pmx, "左ひじ") };
            ed.SelectedBones = bones;
            Assert.Empty(Run(ed, "081_AddPMXPlugin.dll", "[BONE] ボーンのLocal軸/軸制限の設定"));
            var form = OpenForm("AddPMXPlugin.MainForm");
            try
            {
                // The model is read back from the editor while the form stays open.
                Assert.Empty(Messages(() => Control<Button>(form, "btLocalAxis").PerformClick()));
                // Choosing GY makes btFixAxis set the fixed axis to (0,1,0).
                Control<ComboBox>(form, "cbFixAxis").SelectedItem = "GY";
                Assert.Empty(Messages(() => Control<Button>(form, "btFixAxis").PerformClick()));

                pmx = ed.Model;
                foreach (int i in bones)
                {
                    var b = pmx.BoneList[i];
                    Assert.True(b.GetFlag(PmxBone.BoneFlags.LocalFrame));
                    // LocalX is the unit vector to the tail: about (0.707,-0.707,0) for 左腕 and
                    // (1,0,0) for 左ひじ.
                    AssertNear(Unit(pmx.BoneList[b.To_Bone].Position - b.Position), b.LocalX);
                    Assert.True(b.GetFlag(PmxBone.BoneFlags.FixAxis));
                    AssertNear(new Vector3(0, 1, 0), b.Axis);
                }

                // A bone with no tail has no direction: nothing is set.
                ed.SelectedBones = new[] { Index(pmx, "左手首") };
                // Taken before the click so the refusal can be shown to leave everything as it
                // was.
                string before = Dump(pmx);
                Assert.Equal(new[] { "左手首に向きがありません。" }, Messages(() => Control<Button>(form, "btLocalAxis").PerformClick()));
                Assert.Equal(before, Dump(ed.Model));
            }
            finally
            {
                form.Dispose();
            }
        }
    }
}
