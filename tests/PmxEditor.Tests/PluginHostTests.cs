/*
 * Tests plugin hosting from start to finish. Each test copies the installed plugin DLLs it needs
 * into a new temporary _plugin folder and starts a PluginManager over a PluginHostTestEditor that
 * holds BuildModel's small model. It then runs plugins from the menu or with RunPlugin, or uses
 * the host's connector and builder directly. Finally it checks the held model, the written files
 * or the dialogs that were shown. Dialogs answers modal windows with a WinForms timer while the
 * action runs on the same thread. The index numbers the tests expect are traced from BuildModel's
 * layout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PEPlugin;
using PEPlugin.Pmx;
using PEPlugin.SDX;
using PmxLib;
using PXCPlugin;
using SlimDX;
using Xunit;

namespace PmxEditor.Tests
{
    /// <summary>
    /// Plugin hosting: the plugin manager finds the plugin DLLs of a _plugin folder, puts them on
    /// the menu and runs them through the editor's host and connectors against a model. The main
    /// window's part is PluginHostTestEditor; the plugins are the built ones of the install folder.
    /// </summary>
    public class PluginHostTests
    {
        /// <summary>
        /// The menu texts must match exactly the text each plugin registers, because
        /// FindRegisteredPluginIndex and the menu item are compared against them.
        /// </summary>
        const string ClearNamePlugin = "051_ClearEnglishName.dll";
        const string ClearNameMenu = "[ETC] 英語名称の全クリア";
        const string RemoveBonePlugin = "070_RemoveBone.dll";
        const string RemoveBoneMenu = "[BONE] ボーンを削除する。";
        const string ObjPlugin = "021_ImportPlugin.dll";

        static PluginHostTests()
        {
            // Runs once, before the class is first used, so every test starts after this call.
            ProgramStart.Unlock();
        }

        /// <summary>
        /// The _plugin folder of the install folder (bin/_plugin), found upwards from the tests.
        /// </summary>
        internal static string InstalledPluginFolder()
        {
            // Walks up from the test binaries' folder. The first ancestor whose bin/_plugin holds
            // the clear-name plugin is used. Reaching the root without a match throws
            // DirectoryNotFoundException.
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            for (; dir != null; dir = dir.Parent)
            {
                var p = Path.Combine(dir.FullName, "bin", "_plugin");
                if (File.Exists(Path.Combine(p, ClearNamePlugin)))
                    return p;
            }
            throw new DirectoryNotFoundException("bin/_plugin");
        }

        /// <summary>
        /// A new _plugin folder holding copies of the named installed plugins.
        /// </summary>
        internal static string PluginFolder(params string[] dlls)
        {
            // Each call makes a new GUID-named temporary folder, so no two tests share one. Called
            // with no names, it stays empty and the manager finds no plugins.
            string folder = Path.Combine(Path.GetTempPath(), "PluginHostTests_" + Guid.NewGuid().ToString("N"), "_plugin");
            Directory.CreateDirectory(folder);
            // A name that is missing from the installed folder makes File.Copy throw.
            foreach (var dll in dlls)
                File.Copy(Path.Combine(InstalledPluginFolder(), dll), Path.Combine(folder, dll));
            return folder;
        }

        internal static string TempFile(string ext)
        {
            // Only a unique path is built here; no file is created.
            return Path.Combine(Path.GetTempPath(), "PluginHostTests_" + Guid.NewGuid().ToString("N") + ext);
        }

        /// <summary>
        /// Runs action; every dialog shown meanwhile is answered with answer. Returns each dialog's
        /// caption and, for a message box, its text (Mono's MessageBox form keeps it in msgbox_text).
        /// </summary>
        internal static List<Tuple<string, string>> Dialogs(Action action, DialogResult answer = DialogResult.OK)
        {
            // A WinForms timer ticks on this thread's message loop. A modal dialog runs its own
            // loop and so keeps the timer ticking, which lets Tick close the dialog from inside
            // action.
            var texts = new List<Tuple<string, string>>();
            using (var timer = new Timer())
            {
                timer.Interval = 20;
                timer.Tick += (sender, e) =>
                {
                    // The break closes at most one modal form per tick, so a chain of dialogs is
                    // answered one every 20 ms.
                    foreach (Form f in Application.OpenForms)
                    {
                        if (f.Modal)
                        {
                            // Forms without a msgbox_text field give null as their text.
                            var field = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                            texts.Add(Tuple.Create(f.Text, field == null ? null : (string)field.GetValue(f)));
                            // The answer is set as the form's DialogResult before the form closes.
                            f.DialogResult = answer;
                            f.Close();
                            break;
                        }
                    }
                };
                timer.Start();
                // Runs synchronously. If it shows no dialog, the returned list stays empty.
                action();
                timer.Stop();
            }
            return texts;
        }

        /// <summary>
        /// The captions of the dialogs answered while action runs.
        /// </summary>
        internal static List<string> AnswerDialogs(Action action, DialogResult answer = DialogResult.OK)
        {
            return Dialogs(action, answer).Select(d => d.Item1).ToList();
        }

        /// <summary>
        /// Bones center(0), A(1), B(2, parent A), C(3, parent B); three vertices on B and C with one
        /// face; a vertex morph and a bone morph on C, both in the expression frame; a frame with
        /// B and C; bodies on center and C joined by a joint. Every element has an English name.
        /// </summary>
        internal static PmxS BuildModel()
        {
            // Initialize provides bone 0, whose name the tests expect to be センター, and the
            // expression frame (ExpNode) used below.
            var pmx = new PmxS();
            pmx.Initialize();
            pmx.ModelInfo.ModelName = "モデル";
            pmx.ModelInfo.ModelNameE = "model";
            pmx.ModelInfo.CommentE = "comment";
            pmx.BoneList[0].NameE = "center";
            string[] names = { "A", "B", "C" };
            for (int i = 0; i < 3; i++)
            {
                var b = new PmxBone();
                b.Name = names[i];
                b.NameE = names[i] + "_e";
                // Parent = i gives A parent 0, B parent 1 and C parent 2, a chain from the center
                // to C, with heights y = 1, 2, 3.
                b.Parent = i;
                b.Position = new Vector3(0, i + 1, 0);
                pmx.BoneList.Add(b);
            }
            for (int i = 0; i < 3; i++)
            {
                var v = new PmxVertex();
                v.Position = new Vector3(i, 0, 0);
                // Vertex 0 is weighted fully on B (2), and vertices 1 and 2 fully on C (3).
                v.Weight[0].Bone = i == 0 ? 2 : 3;
                v.Weight[0].Value = 1f;
                pmx.VertexList.Add(v);
            }
            pmx.FaceList.AddRange(new[] { 0, 1, 2 });
            var m = new PmxMaterial();
            m.Name = "mat";
            m.NameE = "mat_e";
            // FaceCount counts face-list entries, three for one triangle. After a second face is
            // added, the tests expect 6.
            m.FaceCount = 3;
            pmx.MaterialList.Add(m);

            var vm = new PmxMorph();
            vm.Name = "vm";
            vm.NameE = "vm_e";
            // The vertex morph moves vertex 1, and the bone morph moves C (3) along z.
            vm.OffsetList.Add(new PmxVertexMorph(1, new Vector3(0, 1, 0)));
            pmx.MorphList.Add(vm);
            var bm = new PmxMorph();
            bm.Name = "bm";
            bm.NameE = "bm_e";
            bm.Kind = PmxMorph.OffsetKind.Bone;
            bm.OffsetList.Add(new PmxBoneMorph() { Index = 3, Translation = new Vector3(0, 0, 1) });
            pmx.MorphList.Add(bm);
            // The expression frame lists morphs 0 and 1, which the tests follow when morph 0 is
            // removed.
            pmx.ExpNode.ElementList.Add(PmxNode.NodeElement.MorphElement(0));
            pmx.ExpNode.ElementList.Add(PmxNode.NodeElement.MorphElement(1));
            var node = new PmxNode();
            node.Name = "frame";
            node.NameE = "frame_e";
            // The frame holds B (2) and C (3).
            node.ElementList.Add(new PmxNode.NodeElement() { ElementType = PmxNode.ElementType.Bone, Index = 2 });
            node.ElementList.Add(new PmxNode.NodeElement() { ElementType = PmxNode.ElementType.Bone, Index = 3 });
            pmx.NodeList.Add(node);

            for (int i = 0; i < 2; i++)
            {
                var body = new PmxBody();
                body.Name = "body" + i;
                body.NameE = "body_e" + i;
                // body0 is on the center and body1 is on C, and the joint links body 0 to body 1.
                body.Bone = i == 0 ? 0 : 3;
                pmx.BodyList.Add(body);
            }
            var j = new PmxJoint();
            j.Name = "joint";
            j.NameE = "joint_e";
            j.BodyA = 0;
            j.BodyB = 1;
            pmx.JointList.Add(j);
            pmx.UpdateBoneIKKind();
            return pmx;
        }

        /// <summary>
        /// Sets up plugin hosting the way the main window does: one bridge of the editor's
        /// connectors handed to a new plugin manager, which then searches the folder.
        /// </summary>
        internal static PluginManager StartManager(PluginHostTestEditor ed, string folder)
        {
            // The same editor object serves as the PMD, PMX and form connector. The view connector
            // wraps it, with its other arguments null. FindPlugins scans the folder only after the
            // bridge is set up.
            var bridge = new PluginBridge();
            bridge.PmdConnector = ed;
            bridge.PmxConnector = ed;
            bridge.FormConnector = ed;
            bridge.ViewConnector = new PEViewConnector(ed, null, null, null, null);
            bridge.CPluginConnector = new PXCPluginConnector();
            var pm = new PluginManager(bridge);
            pm.FindPlugins(folder);
            return pm;
        }

        [Fact]
        public void PluginOfTheFolderShowsOnTheMenuWithItsOptionTextAndRuns()
        {
            var ed = new PluginHostTestEditor(BuildModel());
            var pm = StartManager(ed, PluginFolder(ClearNamePlugin));

            // Only the one menu plugin is counted. Import and export plugins go into the tables
            // instead, as the obj test shows with a count of 0.
            Assert.Equal(1, pm.PluginCount);
            Assert.Equal(new[] { 0 }, pm.FindRegisteredPluginIndex(ClearNameMenu));
            var menu = new ToolStripMenuItem("Plugin");
            pm.RegisterMenu(menu);
            var item = menu.DropDownItems.Cast<ToolStripItem>().Single();
            Assert.Equal(ClearNameMenu, item.Text);

            // Clicking the menu item runs the plugin, and it is expected to show no dialog.
            var dialogs = AnswerDialogs(() => item.PerformClick());

            Assert.Empty(dialogs);
            var pmx = ed.Model;
            Assert.Equal("", pmx.ModelInfo.ModelNameE);
            Assert.Equal("", pmx.ModelInfo.CommentE);
            Assert.All(pmx.BoneList, b => Assert.Equal("", b.NameE));
            Assert.All(pmx.MorphList, m => Assert.Equal("", m.NameE));
            Assert.All(pmx.BodyList, b => Assert.Equal("", b.NameE));
            Assert.Equal("", pmx.JointList[0].NameE);
            Assert.Equal("", pmx.MaterialList[0].NameE);
            // Only the non-system node is checked, which is BuildModel's frame.
            Assert.Equal("", pmx.NodeList.Single(n => !n.SystemNode).NameE);
            // Japanese names are kept, because only the English names are cleared.
            Assert.Equal(new[] { "センター", "A", "B", "C" }, pmx.BoneList.Select(b => b.Name));
            Assert.Contains(PEPlugin.Pmd.UpdateObject.All, ed.UpdatedLists);
            // The plugin asked the form for a full list refresh and asked the view to refresh both
            // the model and the view.
            Assert.True(ed.ModelUpdates > 0 && ed.ViewUpdates > 0);
        }

        [Fact]
        public void DllThatFailsToLoadIsReportedAndTheScanGoesOn()
        {
            string folder = PluginFolder(ClearNamePlugin);
            // Four bytes that do not make an assembly, saved as a DLL next to the real plugin.
            File.WriteAllBytes(Path.Combine(folder, "000_broken.dll"), new byte[] { 1, 2, 3, 4 });
            var ed = new PluginHostTestEditor(BuildModel());
            PluginManager pm = null;

            // Loading errors appear as modal messages while FindPlugins runs, so the whole
            // start-up runs inside AnswerDialogs.
            var dialogs = AnswerDialogs(() => pm = StartManager(ed, folder));

            Assert.NotEmpty(dialogs);
            Assert.All(dialogs, c => Assert.Equal("エラー", c));
            // The scan goes on past the broken file and still registers the real plugin.
            Assert.Equal(1, pm.PluginCount);
            Assert.Equal(ClearNameMenu, pm.GetPluginInfo(0).Module.Option.RegisterMenuText);
        }

        [Fact]
        public void ImportAndExportPluginsLandInTheirTablesByExtension()
        {
            string folder = PluginFolder(ObjPlugin);
            var ed = new PluginHostTestEditor(BuildModel());
            var pm = StartManager(ed, folder);

            // The obj plugin adds no menu entry. It is listed under .obj in both tables and both
            // dialog filters.
            Assert.Equal(0, pm.PluginCount);
            Assert.Equal(new[] { ".obj" }, pm.ImportTable.Keys);
            Assert.Equal(new[] { ".obj" }, pm.ExportTable.Keys);
            Assert.Contains("(*.obj)|*.obj", pm.DlgFilter_Import);
            Assert.Contains("(*.obj)|*.obj", pm.DlgFilter_Export);

            string path = TempFile(".obj");
            // The state comes through the host's connector, which is the test editor.
            IPXPmx current = pm.Host.Connector.Pmx.GetCurrentState();
            pm.ExportAtExt(".obj", current, path);
            var lines = File.ReadAllLines(path);
            Assert.Equal(3, lines.Count(l => l.StartsWith("v ")));
            // BuildModel's three vertices and one face are written with one-based indices.
            Assert.Contains("f 1/1/1 2/2/2 3/3/3", lines);

            IPXPmx imported = pm.ImportAtExt(".obj", path);
            Assert.Equal(3, imported.Vertex.Count);
            // Vertex 2 has x = 2 from BuildModel's Position (i, 0, 0), and it is read back after
            // the round trip.
            Assert.Equal(2f, imported.Vertex[2].Position.X);

            // A second plugin for the same extension joins the same entry, and the user is asked
            // which one to use.
            File.Copy(Path.Combine(folder, ObjPlugin), Path.Combine(folder, "121_ImportPluginCopy.dll"));
            // The manager is started again over the same folder, which now holds two plugins for
            // .obj.
            pm = StartManager(ed, folder);
            Assert.Equal(2, pm.ImportTable[".obj"].Count);
            Assert.Equal(2, pm.ExportTable[".obj"].Count);
            // With two exporters for one extension, a chooser dialog is shown, and it is answered
            // with OK.
            var dialogs = AnswerDialogs(() => pm.ExportAtExt(".obj", current, path));
            Assert.Equal(new[] { "プラグインの選択" }, dialogs);
        }

        [Fact]
        public void ObjRoundTripKeepsFractionsOnACommaDecimalLocale()
        {
            var ed = new PluginHostTestEditor(BuildModel());
            var pm = StartManager(ed, PluginFolder(ObjPlugin));
            IPXPmx current = pm.Host.Connector.Pmx.GetCurrentState();
            // 0.5 is written with a comma under de-DE formatting. The finally block puts the
            // thread's culture back so that later code keeps its own culture.
            current.Vertex[1].Position = new V3(0.5f, 0, 0);
            string path = TempFile(".obj");
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            IPXPmx imported;
            try
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                pm.ExportAtExt(".obj", current, path);
                imported = pm.ImportAtExt(".obj", path);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }

            // The file must use a point no matter which culture was current.
            Assert.Contains("v 0.5 0 0", File.ReadAllLines(path));
            Assert.Equal(0.5f, imported.Vertex[1].Position.X);
        }

        [Fact]
        public void ObjThatSelectsAMaterialAgainImportsItOnceUnderItsName()
        {
            var pm = StartManager(new PluginHostTestEditor(BuildModel()), PluginFolder(ObjPlugin));
            string path = TempFile(".obj");
            // The .mtl file shares the obj's base name and is referred to only by its file name.
            File.WriteAllText(Path.ChangeExtension(path, ".mtl"), "newmtl skin\nKd 1 1 1\n");
            // Four vertices, and usemtl skin given twice, before faces 1 2 3 and 2 4 3. Both faces
            // must end up in one material.
            File.WriteAllText(path, "mtllib " + Path.GetFileName(Path.ChangeExtension(path, ".mtl")) + "\n" +
                "v 0 0 0\nv 1 0 0\nv 0 1 0\nv 1 1 0\n" +
                "usemtl skin\nf 1 2 3\nusemtl skin\nf 2 4 3\n");

            IPXPmx imported = pm.ImportAtExt(".obj", path);

            Assert.Single(imported.Material);
            Assert.Equal("skin", imported.Material[0].Name);
            Assert.Equal(2, imported.Material[0].Faces.Count);
        }

        [Fact]
        public void ChangedStateUpdatesTheModelWithIndexReferencesFollowingAddedAndRemovedElements()
        {
            var ed = new PluginHostTestEditor(BuildModel());
            var pm = StartManager(ed, PluginFolder());
            IPEConnector connector = pm.Host.Connector;
            // The builder makes new elements that belong to no list until they are added.
            IPXPmxBuilder bd = pm.Host.Builder.Pmx;

            IPXPmx px = connector.Pmx.GetCurrentState();
            // In the state, references are objects: C's parent is B (index 2), and vertex 1 and
            // body1 point at C.
            IPXBone c = px.Bone[3];
            Assert.Equal("C", c.Name);
            Assert.Same(px.Bone[2], c.Parent);
            Assert.Same(c, px.Vertex[1].Bone1);
            Assert.Same(c, px.Body[1].Bone);

            // A bone D inserted at index 1 under C, a vertex on it in a new face, a body on it
            // joined to body0; the vertex morph removed.
            IPXBone d = bd.Bone();
            d.Name = "D";
            d.Parent = c;
            // Inserting D at 1 moves A, B and C to 2, 3 and 4.
            px.Bone.Insert(1, d);
            IPXVertex v = bd.Vertex();
            v.Bone1 = d;
            v.Weight1 = 1f;
            v.Position = new V3(5, 0, 0);
            px.Vertex.Add(v);
            IPXFace f = bd.Face();
            f.Vertex1 = px.Vertex[0];
            f.Vertex2 = px.Vertex[2];
            f.Vertex3 = v;
            // The new face goes into material 0's face list; the state has no separate face list.
            px.Material[0].Faces.Add(f);
            IPXBody body = bd.Body();
            body.Name = "bodyD";
            body.Bone = d;
            // Inserting bodyD at 0 moves body0 and body1 to 1 and 2. Bodies[1] below is therefore
            // body0.
            px.Body.Insert(0, body);
            IPXJoint j = bd.Joint();
            j.BodyA = body;
            j.BodyB = px.Body[1];
            px.Joint.Add(j);
            // Removing the vertex morph leaves bm at index 0.
            px.Morph.RemoveAt(0);
            c.Position.Y = 10f;
            // Update with no kind writes back every part as a whole list.
            connector.Pmx.Update(px);

            var pmx = ed.Model;
            Assert.Equal(new[] { "センター", "D", "A", "B", "C" }, pmx.BoneList.Select(b => b.Name));
            // D's parent C is now at 4. The other parents are -1, 0, 2 and 3.
            Assert.Equal(4, pmx.BoneList[1].Parent);
            Assert.Equal(new[] { -1, 0, 2, 3 }, pmx.BoneList.Where(b => b.Name != "D").Select(b => b.Parent));
            Assert.Equal(10f, pmx.BoneList[4].Position.Y);
            // Vertex 0 is on B (now 3), vertices 1 and 2 are on C (4), and the new vertex is on D
            // (1).
            Assert.Equal(new[] { 3, 4, 4, 1 }, pmx.VertexList.Select(x => x.Weight[0].Bone));
            // The new face uses vertices 0, 2 and the added vertex 3. There are six entries, so
            // FaceCount is 6.
            Assert.Equal(new[] { 0, 1, 2, 0, 2, 3 }, pmx.FaceList);
            Assert.Equal(6, pmx.MaterialList[0].FaceCount);
            // bodyD is on D (1), body0 is on the center (0), and body1 is on C (4).
            Assert.Equal(new[] { 1, 0, 4 }, pmx.BodyList.Select(b => b.Bone));
            // The old joint now joins bodies 1 and 2. The new joint joins bodyD (0) to body0 (1).
            Assert.Equal(new[] { 1, 2 }, new[] { pmx.JointList[0].BodyA, pmx.JointList[0].BodyB });
            Assert.Equal(new[] { 0, 1 }, new[] { pmx.JointList[1].BodyA, pmx.JointList[1].BodyB });
            Assert.Equal(new[] { "bm" }, pmx.MorphList.Select(m => m.Name));
            // bm's offset follows C to index 4.
            Assert.Equal(4, pmx.MorphList[0].OffsetList[0].BaseIndex);
            // The expression frame loses morph 0, and bm's element is renumbered to 0.
            Assert.Equal(new[] { 0 }, pmx.ExpNode.ElementList.Select(e => e.Index));
            // The frame's B and C become 3 and 4.
            Assert.Equal(new[] { 3, 4 }, pmx.NodeList.Single(n => !n.SystemNode).ElementList.Select(e => e.Index));

            // One bone written back by index.
            px = connector.Pmx.GetCurrentState();
            px.Bone[2].Name = "A2";
            // Bone 3 is changed in the state, but only index 2 is written back, so this name never
            // reaches the model.
            px.Bone[3].Name = "not written";
            connector.Pmx.Update(px, PmxUpdateObject.Bone, 2);
            Assert.Equal(new[] { "センター", "D", "A2", "B", "C" }, pmx.BoneList.Select(b => b.Name));
        }

        [Fact]
        public void DisplayFrameChangesAreWrittenBackByTheNodesKind()
        {
            var ed = new PluginHostTestEditor(BuildModel());
            var pm = StartManager(ed, PluginFolder());
            IPEConnector connector = pm.Host.Connector;

            IPXPmx px = connector.Pmx.GetCurrentState();
            px.Node[0].Name = "frame2";
            // Removing the first item drops B and leaves C (3).
            px.Node[0].Items.RemoveAt(0);
            // Index -1 replaces the whole node list.
            connector.Pmx.Update(px, PmxUpdateObject.Nodes, -1);

            var node = ed.Model.NodeList.Single(n => !n.SystemNode);
            Assert.Equal("frame2", node.Name);
            Assert.Equal(new[] { 3 }, node.ElementList.Select(e => e.Index));
        }

        [Fact]
        public void SavedStateLeavesOutWholeFacesOnAVertexNoLongerInTheModel()
        {
            var ed = new PluginHostTestEditor(BuildModel());
            var pm = StartManager(ed, PluginFolder());
            IPXPmxBuilder bd = pm.Host.Builder.Pmx;

            // A second face on vertices 0, 1 and a new one; then vertex 2, a corner of the first
            // face only, is taken out of the vertex list.
            IPXPmx px = pm.Host.Connector.Pmx.GetCurrentState();
            // The new vertex is appended at index 3, and the new face is (0, 1, 3).
            IPXVertex v = bd.Vertex();
            px.Vertex.Add(v);
            IPXFace f = bd.Face();
            f.Vertex1 = px.Vertex[0];
            f.Vertex2 = px.Vertex[1];
            f.Vertex3 = v;
            px.Material[0].Faces.Add(f);
            // Removing vertex 2 moves the new vertex to 2. The first face loses a corner and is
            // left out of the file, and the second face is saved as 0, 1, 2.
            px.Vertex.RemoveAt(2);
            string path = TempFile(".pmx");
            // Saved straight from the state, so the held model is not changed.
            px.ToFile(path);

            var pmx = new PmxS(path);
            Assert.Equal(new[] { 0, 1, 2 }, pmx.FaceList);
            Assert.Equal(3, pmx.MaterialList[0].FaceCount);
        }

        [Fact]
        public void IKLinkWithNoBoneIsDroppedWhenTheStateIsWrittenBack()
        {
            var ed = new PluginHostTestEditor(BuildModel());
            var pm = StartManager(ed, PluginFolder());
            IPXPmxBuilder bd = pm.Host.Builder.Pmx;

            IPXPmx px = pm.Host.Connector.Pmx.GetCurrentState();
            IPXBone c = px.Bone[3];
            c.IsIK = true;
            c.IK.Target = px.Bone[2];
            // One link is on A (1), and the second is built with no bone.
            c.IK.Links.Add(bd.IKLink(px.Bone[1]));
            c.IK.Links.Add(bd.IKLink());
            pm.Host.Connector.Pmx.Update(px);

            // The target is B (2), and only the link on bone 1 is kept.
            Assert.Equal(2, ed.Model.BoneList[3].IK.Target);
            Assert.Equal(new[] { 1 }, ed.Model.BoneList[3].IK.LinkList.Select(l => l.Bone));
        }

        [Fact]
        public void MotionEventRunCoversFramesThatOnlyAMorphHas()
        {
            var ed = new PluginHostTestEditor(BuildModel());
            var pm = StartManager(ed, PluginFolder());

            var vme = pm.Host.Builder.CreateVme();
            var m = vme.AddMorph("m");
            // A single morph key at frame 10 with value 1, and no bone keys.
            m.V.Set(10, 1f);
            var r = vme.Run();

            Assert.Equal(10, vme.LastFrame);
            // Frames 0 to 10 are covered, 11 in all.
            Assert.Equal(11, r.FrameCount);
            Assert.Equal(1f, r.Morph(10, 0).V);
        }

        [Fact]
        public void PluginChangesAModelLoadedFromAFileThatIsSavedAndReadAgain()
        {
            string path = TempFile(".pmx");
            // The model goes through a file, so the plugins work on a loaded model.
            BuildModel().ToFile(path);
            var ed = new PluginHostTestEditor(new PmxS(path));
            var pm = StartManager(ed, PluginFolder(ClearNamePlugin, RemoveBonePlugin));
            // Single throws if the menu text matches no plugin or more than one.
            int remove = pm.FindRegisteredPluginIndex(RemoveBoneMenu).Single();
            int clear = pm.FindRegisteredPluginIndex(ClearNameMenu).Single();

            // Bone A is selected in the view; the plugin removes it, moving B under the center,
            // and reports what it did in a message.
            ed.SelectedBones = new[] { 1 };
            var dialogs = AnswerDialogs(() => pm.RunPlugin(remove, false));
            Assert.Single(dialogs);
            // Whatever dialogs the clear-name plugin shows are answered and not checked.
            AnswerDialogs(() => pm.RunPlugin(clear, false));
            string saved = TempFile(".pmx");
            ed.Model.ToFile(saved);

            var pmx = new PmxS(saved);
            Assert.Equal(new[] { "センター", "B", "C" }, pmx.BoneList.Select(b => b.Name));
            // With A gone, B moves to 1 with the center (0) as parent, and C moves to 2 with B (1)
            // as parent.
            Assert.Equal(new[] { -1, 0, 1 }, pmx.BoneList.Select(b => b.Parent));
            Assert.All(pmx.BoneList, b => Assert.Equal("", b.NameE));
            // Vertex weights follow the shift: B goes from 2 to 1 and C from 3 to 2.
            Assert.Equal(new[] { 1, 2, 2 }, pmx.VertexList.Select(v => v.Weight[0].Bone));
            Assert.Equal(new[] { 0, 2 }, pmx.BodyList.Select(b => b.Bone));
            // MorphList[1] is bm, and its C offset is now 2.
            Assert.Equal(2, pmx.MorphList[1].OffsetList[0].BaseIndex);
            // The frame's B and C become 1 and 2.
            Assert.Equal(new[] { 1, 2 }, pmx.NodeList.Single(n => !n.SystemNode).ElementList.Select(e => e.Index));
            Assert.Equal("", pmx.ModelInfo.ModelNameE);
            // The Japanese model name stays; only the English one is cleared.
            Assert.Equal("モデル", pmx.ModelInfo.ModelName);
        }
    }
}
