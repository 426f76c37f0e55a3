/*
 * Checks that plugins loaded from their plugin folders appear under their menu text and, run
 * against a small model, change the model or the editor's view state as expected. Each test builds
 * a model with Model or MaterialModel and wraps it in a test editor. It uses ViewEditor when the
 * plugin reads the camera or body/joint visibility. It runs the plugin from its menu item, drives
 * the plugin's form by control name, and then checks the editor. The window-setting test builds
 * its own PluginBridge whose extra view connectors are Store proxies, which remember whatever is
 * set on them. Forms are disposed in finally blocks so a failed assertion does not leave a window
 * open for the next test.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Windows.Forms;
using PEPlugin;
using PEPlugin.Pmd;
using PEPlugin.SDX;
using PEPlugin.View;
using PmxLib;
using PXCPlugin;
using SlimDX;
using Xunit;
using static PmxEditor.Tests.BonePluginTests;

namespace PmxEditor.Tests
{
    /// <summary>
    /// The view, window and other plugins, each found in a _plugin folder, listed on
    /// the menu under its option text and run from there against a model through the editor's
    /// classes. (051_ClearEnglishName's job is PluginHostTests' first test.)
    /// </summary>
    public class ViewPluginTests
    {
        /// <summary>
        /// Runs ProgramStart.Unlock once, before any test in this class touches the editor classes.
        /// </summary>
        static ViewPluginTests()
        {
            ProgramStart.Unlock();
        }

        #region helpers
        /// <summary>
        /// The test editor with the view's camera and its body/joint visibility, which the main
        /// window's view answers and PluginHostTestEditor does not.
        /// </summary>
        class ViewEditor : PluginHostTestEditor, IPXPmxViewConnector, IPXBodyJointVisibleChange
        {
            /// <summary>
            /// The camera position handed to plugins; the camera test expects (4, 5, 6) in the
            /// Position boxes.
            /// </summary>
            public V3 Position = new V3(4, 5, 6);
            /// <summary>
            /// Stays null until a plugin calls SetCameraView; then holds target, position and up,
            /// in that order.
            /// </summary>
            public V3[] CameraSet;
            /// <summary>
            /// One flag per body, matched by index; a test can hide a body before the plugin reads
            /// the array.
            /// </summary>
            public bool[] Bodies;
            public bool[] Joints;

            public ViewEditor(PmxS pmx) : base(pmx)
            {
                // Sized from the model's lists so that entry i belongs to body i or joint i, with
                // every entry visible at first.
                Bodies = pmx.BodyList.Select(b => true).ToArray();
                Joints = pmx.JointList.Select(j => true).ToArray();
            }

            V3 IPXPmxViewConnector.CameraPosition { get { return Position; } }
            void IPXPmxViewConnector.SetCameraView(V3 target, V3 position, V3 up) { CameraSet = new[] { target, position, up }; }
            /// <summary>
            /// Hands out a copy, so a plugin changing the array it read does not touch Bodies until
            /// it calls the setter.
            /// </summary>
            bool[] IPXBodyJointVisibleChange.GetBodyVisibles() { return (bool[])Bodies.Clone(); }
            /// <summary>
            /// Keeps the caller's array itself; the tests then read it back through Bodies and
            /// Joints.
            /// </summary>
            void IPXBodyJointVisibleChange.SetBodyVisibles(bool[] v) { Bodies = v; }
            bool[] IPXBodyJointVisibleChange.GetJointVisibles() { return (bool[])Joints.Clone(); }
            void IPXBodyJointVisibleChange.SetJointVisibles(bool[] v) { Joints = v; }
        }

        /// <summary>
        /// A window or view-setting connector of the main window: keeps what is set on it and
        /// gives it back; a connector-typed property is another Store.
        /// </summary>
        class Store : RealProxy
        {
            /// <summary>
            /// Property values keyed by name without the get_/set_ prefix, so a setter and its
            /// getter share one entry.
            /// </summary>
            readonly Dictionary<string, object> m_values = new Dictionary<string, object>();
            Store(Type t) : base(t) { }
            /// <summary>
            /// Returns a transparent proxy for interface T; every member call on it goes to Invoke.
            /// </summary>
            public static T Of<T>() { return (T)new Store(typeof(T)).GetTransparentProxy(); }

            /// <summary>
            /// Handles a setter by storing its first argument. A getter returns the stored value,
            /// or on first read makes one and stores it. Any other method returns a default value
            /// type, or null for reference and void returns.
            /// </summary>
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                var m = (MethodInfo)call.MethodBase;
                Type t = m.ReturnType;
                object ret = null;
                if (m.Name.StartsWith("set_"))
                    m_values[m.Name.Substring(4)] = call.InArgs[0];
                else if (m.Name.StartsWith("get_") && !m_values.TryGetValue(m.Name.Substring(4), out ret))
                {
                    // An IPEVector3 becomes a new V3, an interface becomes a nested Store, a value
                    // type gets its default instance, and anything else gets null. Because the
                    // result is stored, a first read of PMDViewHelper.SubView makes one nested
                    // Store. A later SubView.Location set and read then both land on that same
                    // object.
                    ret = t == typeof(IPEVector3) ? new V3() : t.IsInterface ? new Store(t).GetTransparentProxy() : t.IsValueType ? Activator.CreateInstance(t) : null;
                    m_values[m.Name.Substring(4)] = ret;
                }
                else if (t.IsValueType && t != typeof(void))
                    ret = Activator.CreateInstance(t);
                // No out arguments are returned; only the return value and the caller's call
                // context.
                return new ReturnMessage(ret, null, 0, call.LogicalCallContext, call);
            }
        }

        /// <summary>
        /// For example, "044_CameraCon" becomes "044_CameraCon.dll".
        /// </summary>
        static string Dll(string name) { return name + ".dll"; }

        /// <summary>Runs the plugin from its menu item; returns the texts of the messages it showed.</summary>
        static List<string> Run(PluginHostTestEditor ed, string dll, string menu, DialogResult answer = DialogResult.OK)
        {
            // Passes the DLL file name and the answer on unchanged to BonePluginTests.Run.
            return BonePluginTests.Run(ed, Dll(dll), menu, answer);
        }

        /// <summary>
        /// Bones 全ての親(0) > センター(1) > {上半身(2) > 頭(3) > 頭先(4, hidden tail of 頭), 下半身(5)};
        /// vertices on 上半身, 頭先 and 下半身 in one face and material; a vertex morph on vertex 1
        /// and a bone morph on 頭; bodies on 上半身, 頭 and 下半身, turned (0, 0, 90°); joints
        /// 0-1 and 0-2.
        /// </summary>
        static PmxS Model()
        {
            // Initialize leaves bone 0, which is renamed; the five bones added next get indices 1
            // to 5.
            var pmx = new PmxS();
            pmx.Initialize();
            pmx.BoneList[0].Name = "全ての親";
            string[] names = { "センター", "上半身", "頭", "頭先", "下半身" };
            // Parents are BoneList indices: センター under 0, 上半身 under 1, 頭 under 2, 頭先 under 3, and
            // 下半身 under 1.
            int[] parents = { 0, 1, 2, 3, 1 };
            for (int i = 0; i < names.Length; i++)
            {
                var b = new PmxBone();
                b.Name = names[i];
                b.Parent = parents[i];
                // Bone i+1 sits at (0, i+1, 0); 頭先 (i = 3) sits at (0, 4, 1), one unit forward of
                // 頭 at (0, 3, 0).
                b.Position = new Vector3(0, i + 1, i == 3 ? 1 : 0);
                pmx.BoneList.Add(b);
            }
            // 頭 points its tail at 頭先 by index, and 頭先 is hidden, so it exists only as that tail.
            pmx.BoneList[3].To_Bone = 4;
            pmx.BoneList[3].SetFlag(PmxBone.BoneFlags.ToBone, true);
            pmx.BoneList[4].SetFlag(PmxBone.BoneFlags.Visible, false);
            // Makes three vertices weighted fully on bones 2, 4 and 5, each at x equal to its bone
            // index.
            foreach (int bone in new[] { 2, 4, 5 })
            {
                var v = new PmxVertex();
                v.Position = new Vector3(bone, 0, 0);
                v.Weight[0].Bone = bone;
                v.Weight[0].Value = 1f;
                pmx.VertexList.Add(v);
            }
            // One triangle over vertices 0, 1 and 2; the material's FaceCount of 3 counts these
            // indices.
            pmx.FaceList.AddRange(new[] { 0, 1, 2 });
            pmx.MaterialList.Add(new PmxMaterial() { Name = "mat", FaceCount = 3 });
            var vm = new PmxMorph() { Name = "あ" };
            // Moves vertex 1, the one on 頭先, up by one.
            vm.OffsetList.Add(new PmxVertexMorph(1, new Vector3(0, 1, 0)));
            pmx.MorphList.Add(vm);
            var bm = new PmxMorph() { Name = "頭前", Kind = PmxMorph.OffsetKind.Bone };
            // Index 3 is 頭, which this morph moves one unit forward.
            bm.OffsetList.Add(new PmxBoneMorph() { Index = 3, Translation = new Vector3(0, 0, 1) });
            pmx.MorphList.Add(bm);
            // Bodies 0, 1 and 2 are named body2, body3 and body5 after their bones, which is what
            // the physics view lists.
            foreach (int bone in new[] { 2, 3, 5 })
                pmx.BodyList.Add(new PmxBody() { Name = "body" + bone, Bone = bone, Rotation = new Vector3(0, 0, (float)Math.PI / 2) });
            // joint1 and joint2 both start at body 0 and end at bodies 1 and 2.
            for (int i = 1; i < 3; i++)
                pmx.JointList.Add(new PmxJoint() { Name = "joint" + i, BodyA = 0, BodyB = i, Rotation = new Vector3(0, 0, (float)Math.PI / 2) });
            pmx.UpdateBoneIKKind();
            return pmx;
        }

        #endregion

        [Fact]
        public void CameraControlShowsTheViewCameraAndSetsTheTypedOne()
        {
            // The target is set through the PMD view connector, while the position comes from
            // ViewEditor's default (4, 5, 6).
            var ed = new ViewEditor(Model());
            ((IPEPMDViewConnector)ed).CameraTarget = new V3(1, 2, 3);
            // An empty result means the plugin showed no message while opening its form.
            Assert.Empty(Run(ed, "044_CameraCon", "[View] カメラコントロール"));
            var form = OpenForm("CameraCon.MainForm");
            try
            {
                var names = new[] { "TargetX", "TargetY", "TargetZ", "PositionX", "PositionY", "PositionZ" };
                // The six boxes start from the view: target (1, 2, 3) and position (4, 5, 6).
                Assert.Equal(new[] { 1m, 2m, 3m, 4m, 5m, 6m }, names.Select(n => Control<NumericUpDown>(form, n).Value));
                Control<NumericUpDown>(form, "TargetY").Value = 7.5m;
                Control<NumericUpDown>(form, "PositionX").Value = -8m;
                Control<Button>(form, "SetCamera").PerformClick();
            }
            finally
            {
                form.Dispose();
            }
            // After editing TargetY and PositionX, SetCamera yields target (1, 7.5, 3), position
            // (-8, 5, 6) and up (0, 1, 0). The V3 values are cast to Vector3 so they compare by
            // value.
            Assert.Equal(new[] { new Vector3(1, 7.5f, 3), new Vector3(-8, 5, 6), new Vector3(0, 1, 0) }, ed.CameraSet.Select(v => (Vector3)v));
        }

        [Fact]
        public void PhysicsViewListsBodiesAndJointsCheckedAsShownAndUncheckingHidesThem()
        {
            var ed = new ViewEditor(Model());
            // Hiding body 2 first is what makes the checked indices come out as 0 and 1 instead of
            // all three.
            ed.Bodies[2] = false;
            Assert.Empty(Run(ed, "046_ChangePhyView", "[View] 剛体・Jointの表示コントロール"));
            var form = OpenForm("ChangePhyView.MainForm");
            try
            {
                var bodies = Control<CheckedListBox>(form, "BodyList");
                var joints = Control<CheckedListBox>(form, "JointList");
                Assert.Equal(new[] { "0:body2", "1:body3", "2:body5" }, bodies.Items.Cast<string>());
                Assert.Equal(new[] { 0, 1 }, bodies.CheckedIndices.Cast<int>());
                Assert.Equal(new[] { "0:joint1", "1:joint2" }, joints.Items.Cast<string>());
                // These changes leave bodies as {hidden, shown, shown} and joints as {shown,
                // hidden}, which the asserts after the form closes read from the editor.
                bodies.SetItemChecked(0, false);
                bodies.SetItemChecked(2, true);
                joints.SetItemChecked(1, false);
            }
            finally
            {
                form.Dispose();
            }
            Assert.Equal(new[] { false, true, true }, ed.Bodies);
            Assert.Equal(new[] { true, false }, ed.Joints);
        }

        [Fact]
        public void LocalAxisRotationTurnsTheSelectedBodiesAndJointsAboutTheirOwnAxis()
        {
            // A plain editor is enough here, since only the selection and the model are used.
            var ed = new PluginHostTestEditor(Model());
            // Body 1 and joint 0 stay unselected and must keep their (0, 0, 90°) rotation.
            ed.SelectedBodies = new[] { 0, 2 };
            ed.SelectedJoints = new[] { 1 };
            Assert.Empty(Run(ed, "068_PhyCon", "[View] 剛体・JointのLocal軸回転コントロール"));
            var form = OpenForm("PhyCon.MainForm");
            try
            {
                Control<RadioButton>(form, "AxisY").Checked = true;
                Control<NumericUpDown>(form, "Angle").Value = 90;
                Control<Button>(form, "Rotate").PerformClick();
            }
            finally
            {
                form.Dispose();
            }
            // The quarter turn about the element's own Y axis comes before its (0, 0, 90°) turn.
            Matrix expected = Matrix.RotationY((float)Math.PI / 2) * Matrix.RotationZ((float)Math.PI / 2);
            var pmx = ed.Model;
            foreach (var r in new[] { pmx.BodyList[0].Rotation, pmx.BodyList[2].Rotation, pmx.JointList[1].Rotation })
            {
                // Rebuilds each stored Euler triple into a matrix, with yaw = Y, pitch = X and
                // roll = Z. It compares element-wise within 1e-5, because different angle triples
                // can describe the same rotation.
                float[] m = Matrix.RotationYawPitchRoll(r.Y, r.X, r.Z).ToArray();
                Assert.True(expected.ToArray().Zip(m, (x, y) => Math.Abs(x - y)).Max() < 1e-5f, r.ToString());
            }
            Assert.Equal(new Vector3(0, 0, (float)Math.PI / 2), pmx.BodyList[1].Rotation);
            Assert.Equal(new Vector3(0, 0, (float)Math.PI / 2), pmx.JointList[0].Rotation);
        }

        [Fact]
        public void BoneTreeShowsTheBonesUnderTheirParentsAndAChosenNodeBecomesTheViewSelection()
        {
            var ed = new PluginHostTestEditor(Model());
            Assert.Empty(Run(ed, "096_ViewBoneTree", "[View] ボーン選択表示"));
            var form = OpenForm("ViewBoneTree.MainForm");
            try
            {
                var tree = Control<TreeView>(form, "BoneTree");
                Func<TreeNode, string> dump = null;
                // Writes a node's text followed by its children in parentheses, separated by
                // commas. The Func is declared before it is assigned so the lambda can call
                // itself.
                dump = n => n.Text + (n.Nodes.Count > 0 ? "(" + string.Join(",", n.Nodes.Cast<TreeNode>().Select(dump)) + ")" : "");
                // The hidden tail 頭先 still appears, under 頭.
                Assert.Equal("全ての親(センター(上半身(頭(頭先)),下半身))", string.Join(",", tree.Nodes.Cast<TreeNode>().Select(dump)));
                // Root 全ての親, then its child センター, then that node's second child 下半身, which is bone
                // 5.
                tree.SelectedNode = tree.Nodes[0].Nodes[0].Nodes[1];
            }
            finally
            {
                form.Dispose();
            }
            Assert.Equal(new[] { 5 }, ed.SelectedBones);
        }

        /// <summary>
        /// The main window's views for 078: the model view is the test editor; its setting, the
        /// sub view and tool windows, the transform view and its setting are Stores.
        /// </summary>
        static PluginManager StartWindowSetting(PluginHostTestEditor ed, out IPEViewConnector view)
        {
            // The test editor serves as the PMD, PMX and form connector. The view connector
            // combines it with four Stores: the view setting, the helper windows, the transform
            // view and the transform view setting.
            var bridge = new PluginBridge();
            bridge.PmdConnector = ed;
            bridge.PmxConnector = ed;
            bridge.FormConnector = ed;
            bridge.ViewConnector = new PEViewConnector(ed, Store.Of<IPEViewSettingConnector>(), Store.Of<IPEPMDViewHelper>(),
                Store.Of<IPETransformViewConnector>(), Store.Of<IPEViewSettingConnector>());
            bridge.CPluginConnector = new PXCPluginConnector();
            view = bridge.ViewConnector;
            var pm = new PluginManager(bridge);
            // Only the 078 plugin is loaded, from its own plugin folder.
            pm.FindPlugins(PluginHostTests.PluginFolder(Dll("078_SelectWindowSetting")));
            return pm;
        }

        static string Layout(PluginHostTestEditor ed, IPEViewConnector v)
        {
            // Joins the form location and the view, helper-window and transform values into one
            // string, so a whole layout is compared in a single assertion. The colour is compared
            // as ARGB.
            return string.Join("|", ((PEPlugin.Form.IPEFormConnector)ed).Location, v.PMDView.Location, v.PMDView.Size, v.PMDView.Visible,
                v.PMDViewSetting.BackColor.ToArgb(), v.PMDViewSetting.EdgeSize, v.PMDViewSetting.Visible_Bone, v.PMDViewSetting.LightDirection.Y,
                v.PMDViewHelper.SubView.Location, v.PMDViewHelper.VertexEdit.Location, v.TransformView.Size, v.TransformViewSetting.ToonType);
        }

        /// <summary>
        /// Every value depends on k, so two k values give distinguishable layouts. With k = 3 the
        /// view is at (30, 20), 303×200, visible, with edge size 1.5. With k = 8 it is at (80, 20),
        /// 308×200, hidden, with edge size 4.
        /// </summary>
        static void SetLayout(PluginHostTestEditor ed, IPEViewConnector v, int k)
        {
            ((PEPlugin.Form.IPEFormConnector)ed).Location = new Point(k, 2);
            v.PMDView.Location = new Point(10 * k, 20);
            v.PMDView.Size = new Size(300 + k, 200);
            v.PMDView.Visible = k % 2 == 1;
            v.PMDViewSetting.BackColor = Color.FromArgb(255, k, 128, 255);
            v.PMDViewSetting.EdgeSize = k / 2f;
            v.PMDViewSetting.Visible_Bone = k % 2 == 1;
            v.PMDViewSetting.LightDirection = new V3(0, -k, 0);
            v.PMDViewHelper.SubView.Location = new Point(5, k);
            v.PMDViewHelper.VertexEdit.Location = new Point(k, 7);
            v.TransformView.Size = new Size(100, k);
            v.TransformViewSetting.ToonType = (ToonType)(k % 2);
        }

        [Fact]
        public void WindowSettingSavesTheWindowsInASlotAndApplyingItPutsThemBack()
        {
            var ed = new PluginHostTestEditor(Model());
            IPEViewConnector view;
            var pm = StartWindowSetting(ed, out view);
            SetLayout(ed, view, 3);
            string saved = Layout(ed, view);
            // The menu item is run through the manager set up above, not through Run.
            Assert.Empty(VertexPluginTests.Click(pm, "[View] ウィンドウ位置･サイズ設定選択"));
            var form = OpenForm("SelectWindowSetting.MainForm");
            try
            {
                Control<TextBox>(form, "SettingName2").Text = "作業用";
                // Saves layout k = 3 into slot 2 under a name, with no message shown.
                Assert.Empty(BonePluginTests.Messages(() => Control<Button>(form, "SaveWindowSetting2").PerformClick()));
                SetLayout(ed, view, 8);
                Assert.NotEqual(saved, Layout(ed, view));

                // Applying slot 2 after switching to k = 8 must bring back exactly the k = 3
                // layout.
                Assert.Empty(BonePluginTests.Messages(() => Control<Button>(form, "ApplySetting2").PerformClick()));
                Assert.Equal(saved, Layout(ed, view));

                // A slot never saved has no file: its apply says so and changes nothing.
                SetLayout(ed, view, 8);
                Assert.Equal(new[] { "設定を正常に読み込みできませんでした。" },
                    BonePluginTests.Messages(() => Control<Button>(form, "ApplySetting3").PerformClick()));
                Assert.NotEqual(saved, Layout(ed, view));
            }
            finally
            {
                form.Dispose();
            }
            // Slot 2's file sits in the host's default plugin folder and keeps the name typed into
            // the box.
            string file = Path.Combine(pm.Host.Connector.System.DefaultPluginFolderPath, "windowsettings2.xml");
            Assert.Contains("<Name>作業用</Name>", File.ReadAllText(file));
        }

        /// <summary>Materials m0, m1 (another texture) and m2 (as m0); the model has a path.</summary>
        static PmxS MaterialModel()
        {
            // Gives the model a temporary file path to go with the materials.
            var pmx = Model();
            pmx.FilePath = PluginHostTests.TempFile(".pmx");
            // The original material "mat" gives up its faces before being removed below.
            pmx.MaterialList[0].FaceCount = 0;
            for (int i = 0; i < 3; i++)
            {
                // m0 and m2 share a.png and the same diffuse, while m1 differs by texture. m2
                // carries the three face indices so the face total still matches FaceList.
                var m = new PmxMaterial() { Name = "m" + i, Tex = i == 1 ? "b.png" : "a.png", Diffuse = new Color4(1, 0.5f, 0.5f, 0.5f), FaceCount = i == 2 ? 3 : 0 };
                pmx.MaterialList.Add(m);
            }
            // Removing the original after adding the three shifts m0, m1 and m2 to indices 0, 1
            // and 2.
            pmx.MaterialList.RemoveAt(0);
            return pmx;
        }

        [Fact]
        public void MaterialListSelectsTheSameMaterialsAndWritesEditedCells()
        {
            var ed = new PluginHostTestEditor(MaterialModel());
            Assert.Empty(Run(ed, "097_ViewMaterialList", "[View] 材質情報一覧"));
            var form = OpenForm("ViewMaterialList.MainForm");
            try
            {
                var grid = Control<DataGridView>(form, "MaterialList");
                Assert.Equal(new[] { "m0", "m1", "m2" }, grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["Name"].Value));
                // From m0, SelectSameMaterials selects m0 and m2; from m1, SelectSameTexs selects
                // only m1, the one with b.png.
                grid.CurrentCell = grid["Name", 0];
                Control<Button>(form, "SelectSameMaterials").PerformClick();
                Assert.Equal(new[] { 0, 2 }, ed.SelectedMaterials);
                grid.CurrentCell = grid["Name", 1];
                Control<Button>(form, "SelectSameTexs").PerformClick();
                Assert.Equal(new[] { 1 }, ed.SelectedMaterials);

                // The cell edit reaches the model while the form is still open, as the next assert
                // shows.
                grid["Name", 1].Value = "改名";
                Assert.Equal("改名", ed.Model.MaterialList[1].Name);

                grid["Toon", 2].Value = "toon01.bmp";
                // Only material 2 gets a toon; the others keep an empty one.
                Assert.Equal(new[] { "", "", "toon01.bmp" }, ed.Model.MaterialList.Select(m => m.Toon));

                Control<Button>(form, "UpdateOpacity").PerformClick();
                Assert.Equal(0.75, form.Opacity, 2);
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void MaterialListWritesASphereWhoseOldFileIsMissingAndSaysSo()
        {
            var pmx = MaterialModel();
            // m1's sphere points at a file that is not on disk.
            pmx.MaterialList[1].Sphere = "gone.spa";
            var ed = new PluginHostTestEditor(pmx);
            Assert.Empty(Run(ed, "097_ViewMaterialList", "[View] 材質情報一覧"));
            var form = OpenForm("ViewMaterialList.MainForm");
            try
            {
                var grid = Control<DataGridView>(form, "MaterialList");
                // Writing the cell shows exactly one message, naming the missing old file, and the
                // new name is still stored.
                var texts = BonePluginTests.Messages(() => grid["Sphere", 1].Value = "new.spa");
                Assert.Single(texts);
                Assert.EndsWith("gone.spa は存在しません。", texts[0]);
            }
            finally
            {
                form.Dispose();
            }
            Assert.Equal("new.spa", ed.Model.MaterialList[1].Sphere);
        }

        [Fact]
        public void NameCheckListsTheBoneAndMorphNamesLongerThan15ShiftJisBytesWithTheCounts()
        {
            var pmx = Model();
            pmx.BoneList[1].Name = "左足ＩＫ親先端ボーン";   // 20 bytes
            pmx.BoneList[2].Name = "abcdefghijklmnop";        // 16 bytes
            pmx.BoneList[3].Name = "abcdefghijklmno";         // 15 bytes
            pmx.MorphList[0].Name = "ウィンク右ウィンク";     // 18 bytes
            var ed = new PluginHostTestEditor(pmx);

            // The check reports everything in a single message, which is split into lines.
            var texts = Run(ed, "008_BoneAndMorphNameCheck", "[ETC] ボーン＆モーフチェック");

            var lines = texts.Single().Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            // Names over 15 bytes are listed in bone order; the one of exactly 15 bytes is not.
            // The total counts all six bones.
            Assert.Equal(new[] { "以下のボーンはVMDファイルへの保存が保障されません。", "左足ＩＫ親先端ボーン", "abcdefghijklmnop", "総ボーン数：6" }, lines.Take(4));
            // The morph section is found by its header line, so the test does not depend on the
            // line count before it.
            int morphs = Array.IndexOf(lines, "以下のモーフはVMDファイルへの保存が保障されません。");
            Assert.Equal(new[] { "ウィンク右ウィンク", "総モーフ数：2" }, lines.Skip(morphs + 1).Take(2));
        }

        [Fact]
        public void PhysicsSeparationCopiesTheSkeletonForTheMeshWithTheOriginalsDrivingItByAppend()
        {
            var ed = new PluginHostTestEditor(Model());

            // The plugin shows one message, which is answered Yes.
            Assert.Single(Run(ed, "040_PECSScriptPlugin", "物理分離", DialogResult.Yes));

            var pmx = ed.Model;
            // Three new bones come first, then the originals without 頭先 at 3 to 6. After them come
            // 全ての親 and its 0001-prefixed copies at 7 to 11.
            Assert.Equal(new[] { "操作中心", "エッジ調整", "全ての親（物）", "センター", "上半身", "頭", "下半身",
                "全ての親", "0001センター", "0001上半身", "0001頭", "0001下半身" }, pmx.BoneList.Select(b => b.Name));
            // The hidden tail 頭先 is gone, its place kept as 頭's offset.
            Assert.Equal(new Vector3(0, 1, 1), pmx.BoneList[5].To_Offset);
            // The originals hang under 全ての親（物） at index 2. The copies form their own tree under
            // 全ての親 at index 7, and エッジ調整 sits under 0001上半身.
            Assert.Equal(new[] { -1, 9, -1, 2, 3, 4, 3, -1, 7, 8, 9, 8 }, pmx.BoneList.Select(b => b.Parent));
            // Each copy from 8 to 11 takes append rotation from its original at 3 to 6.
            Assert.Equal(new[] { -1, -1, -1, -1, -1, -1, -1, -1, 3, 4, 5, 6 }, pmx.BoneList.Select(b => b.GetFlag(PmxBone.BoneFlags.AppendRotation) ? b.AddParent : -1));
            Assert.All(pmx.BoneList.Skip(8), b => Assert.Equal(1, b.Level));
            Assert.False(pmx.BoneList.Any(b => b.GetFlag(PmxBone.BoneFlags.AfterPhysics)));
            // The mesh and its morph follow the copies; the bodies stay on the originals.
            Assert.Equal(new[] { 9, 10, 11 }, pmx.VertexList.Select(v => v.Weight[0].Bone));
            // The morph still targets vertex 1, since no vertex was renumbered.
            Assert.Equal(1, pmx.MorphList[0].OffsetList[0].BaseIndex);
            // Bodies that were on bones 2, 3 and 5 now point at the same originals under their new
            // indices.
            Assert.Equal(new[] { 4, 5, 6 }, pmx.BodyList.Select(b => b.Bone));
            Assert.Equal(new[] { "全ての親（物理）", "全ての親（みかけ）" }, pmx.NodeList.Where(n => !n.SystemNode).Take(2).Select(n => n.Name));
            // The Obj0001 frame holds the four copies.
            Assert.Equal(new[] { 8, 9, 10, 11 }, pmx.NodeList.Single(n => n.Name == "Obj0001").ElementList.Select(e => e.Index));
            Assert.Equal(0, pmx.RootNode.ElementList[0].Index);
        }

        [Fact]
        public void PhysicsSeparationCancelledLeavesTheModel()
        {
            var ed = new PluginHostTestEditor(Model());
            string before = BonePluginTests.Dump(ed.Model);

            // The single message is answered Cancel; comparing the dumps shows nothing in the
            // model changed.
            Assert.Single(Run(ed, "040_PECSScriptPlugin", "物理分離", DialogResult.Cancel));

            Assert.Equal(before, BonePluginTests.Dump(ed.Model));
        }

        [Fact]
        public void ALMorphMakerAddsTheTickedMorphsTheModelLacksOnPanel4AndInTheExpressionFrame()
        {
            var ed = new PluginHostTestEditor(Model());
            // With this name the model already holds one of the morphs ticked below, so it must
            // not be added twice.
            ed.Model.MorphList[0].Name = "あ(上下)";
            // Starts a manager directly over the plugin's folder and registers its menu under a
            // root item, which must get exactly one entry.
            var pm = PluginHostTests.StartManager(ed, PluginHostTests.PluginFolder(Dll("041_ALMorphMaker")));
            var root = new ToolStripMenuItem("Plugin");
            pm.RegisterMenu(root);
            var item = root.DropDownItems.Cast<ToolStripItem>().Single();
            Assert.Equal("AL用Morph追加", item.Text);

            // In the dialog Row(怒り) and あ(上下) (already in the model) are ticked and OK is
            // clicked; a dialog still open a tick later is cancelled.
            bool clicked = false;
            // A Windows Forms timer ticks on the UI thread while the modal dialog runs its message
            // loop inside PerformClick, so the handler can fill in the dialog. The clicked flag
            // allows OK only once; any later modal dialog is cancelled so the test cannot hang.
            using (var timer = new Timer())
            {
                timer.Interval = 20;
                timer.Tick += (sender, e) =>
                {
                    var f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Modal);
                    if (f == null)
                        return;
                    if (clicked)
                    {
                        f.DialogResult = DialogResult.Cancel;
                        return;
                    }
                    clicked = true;
                    Control<CheckBox>(f, "cbBrow1").Checked = true;
                    Control<CheckBox>(f, "cbMou2").Checked = true;
                    Control<Button>(f, "btnOk").PerformClick();
                };
                timer.Start();
                item.PerformClick();
                timer.Stop();
            }

            var pmx = ed.Model;
            // Only Row(怒り) is added, at the end; あ(上下) is not duplicated.
            Assert.Equal(new[] { "あ(上下)", "頭前", "Row(怒り)" }, pmx.MorphList.Select(m => m.Name));
            var added = pmx.MorphList[2];
            Assert.Equal(PmxMorph.OffsetKind.Vertex, added.Kind);
            Assert.Equal(4, added.Panel);
            // The new morph holds one zero offset on vertex 0.
            Assert.Equal(0, ((PmxVertexMorph)added.OffsetList.Single()).Index);
            Assert.Equal(Vector3.Zero, ((PmxVertexMorph)added.OffsetList.Single()).Offset);
            // The expression frame gains only the new morph, index 2.
            Assert.Equal(new[] { 2 }, pmx.ExpNode.ElementList.Select(e => e.Index));
        }

        [Theory]
        [InlineData(DialogResult.Yes, 1)]
        [InlineData(DialogResult.No, 0)]
        public void ExecGCCollectsOnlyOnYesAndOtherwiseSaysItDidNot(DialogResult answer, int collections)
        {
            var ed = new PluginHostTestEditor(Model());
            string before = BonePluginTests.Dump(ed.Model);
            // Counts full collections before the run so the Yes case can be checked.
            int count = GC.CollectionCount(GC.MaxGeneration);

            var texts = Run(ed, "060_ExecGC", "[ETC] ガベージコレクション実行", answer);

            Assert.Equal("GCを実行します。モデルは別名で保存しましたか", texts[0]);
            // After the question, No adds one refusal message, while Yes adds nothing.
            Assert.Equal(collections == 1 ? new string[0] : new[] { "GCは実行しません。" }, texts.Skip(1));
            // Uses >= because other collections can happen during the run; Yes must add at least
            // one.
            Assert.True(GC.CollectionCount(GC.MaxGeneration) >= count + collections);
            // Either answer leaves the model unchanged.
            Assert.Equal(before, BonePluginTests.Dump(ed.Model));
        }
    }
}
