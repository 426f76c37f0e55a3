/*
 * Runs the sorting, sort-file, check, chunk-export and OBJ plugins against a model built by
 * SortModel and saved in its own temp folder. Each test then reads the text files written beside
 * the model, or the model the editor holds afterwards. Run starts a plugin manager for one plugin
 * DLL through VertexPluginTests and clicks its menu entry, giving all dialogs one answer.
 * RunOpening instead presses the Open button of the plugin's file dialog, so the sort file the
 * dialog proposes is taken. Side files are written and read in Shift_JIS.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using PEPlugin.Pmx;
using PEPlugin.View;
using PmxLib;
using SlimDX;
using Xunit;

namespace PmxEditor.Tests
{
    /// <summary>
    /// The sorting, sort-file, check, chunk-export and OBJ plugins, each found in a
    /// _plugin folder and run from its menu entry (or the import/export tables) against a model
    /// saved in a folder of its own, beside which they read and write their text files.
    /// </summary>
    public class SortAndCheckPluginTests
    {
        /// <summary>
        /// Every sort file, attribute file and chunk file in these tests is written and read with
        /// this encoding.
        /// </summary>
        static readonly Encoding Sjis = Encoding.GetEncoding("Shift_JIS");

        static SortAndCheckPluginTests()
        {
            ProgramStart.Unlock();
        }

        /// <summary>
        /// PluginHostTests.BuildModel plus: material m1 with three vertices of its own on bone A,
        /// a third body (on B) that no joint joins, and a joint with only body A, saved as
        /// model.pmx in a new folder and loaded from there.
        /// </summary>
        static PluginHostTestEditor SortModel()
        {
            var pmx = PluginHostTests.BuildModel();
            // Adds vertices 3, 4 and 5 at y = 5, each weighted to bone 1 (A).
            for (int i = 0; i < 3; i++)
            {
                var v = new PmxVertex();
                v.Position = new Vector3(i, 5, 0);
                v.Weight[0].Bone = 1;
                pmx.VertexList.Add(v);
            }
            // The base model's faces use indices 0 to 2, so these three follow them, and m1, added
            // after mat with a face count of 3, owns them.
            pmx.FaceList.AddRange(new[] { 3, 4, 5 });
            var m = new PmxMaterial();
            m.Name = "m1";
            m.FaceCount = 3;
            pmx.MaterialList.Add(m);
            var body = new PmxBody();
            body.Name = "body2";
            body.Bone = 2;
            body.Mode = PmxBody.ModeType.Dynamic;
            // No joint names body 2, so it is the one the body check lists.
            pmx.BodyList.Add(body);
            var j = new PmxJoint();
            j.Name = "joint1";
            j.BodyA = 1;
            // BodyB -1 leaves joint1 with only body A, so it is the one the joint check lists.
            j.BodyB = -1;
            pmx.JointList.Add(j);

            // A new folder per call keeps each test's side files apart.
            string dir = Path.Combine(Path.GetTempPath(), "SortAndCheckPluginTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, "model.pmx");
            pmx.ToFile(path);
            // The model is loaded back from the saved file, so its FilePath names that folder,
            // which Beside relies on.
            return new PluginHostTestEditor(new PmxS(path));
        }

        static string Beside(PluginHostTestEditor ed, string name)
        {
            // The plugins read and write their text files in the model's folder, so this path
            // points there.
            return Path.Combine(Path.GetDirectoryName(ed.Model.FilePath), name);
        }

        static List<string> Run(PluginHostTestEditor ed, string dll, string menu, DialogResult answer = DialogResult.OK,
            VertexPluginTests.Recorder<IPEViewSettingConnector> setting = null)
        {
            return VertexPluginTests.Click(VertexPluginTests.Start(ed, dll, setting), menu, answer);
        }

        /// <summary>
        /// Run, with the file dialog the plugin opens taken on the file it proposes (its Open
        /// button pressed); every other dialog is answered OK.
        /// </summary>
        static List<string> RunOpening(PluginHostTestEditor ed, string dll, string menu)
        {
            var root = new ToolStripMenuItem("Plugin");
            VertexPluginTests.Start(ed, dll).RegisterMenu(root);
            // The menu must hold exactly one entry, and its text is checked against the one
            // expected.
            var item = root.DropDownItems.Cast<ToolStripItem>().Single();
            Assert.Equal(menu, item.Text);
            var captions = new List<string>();
            Form last = null;
            using (var timer = new Timer())
            {
                timer.Interval = 20;
                timer.Tick += (sender, e) =>
                {
                    // The Open button is pressed after the tick, so the dialog may still be up at
                    // the next one.
                    var f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Modal);
                    // last holds the dialog already handled, so a dialog still open on a later
                    // tick is not recorded twice.
                    if (f == null || f == last)
                        return;
                    last = f;
                    captions.Add(f.Text);
                    // AllControls also searches nested containers, and the ampersand of a mnemonic
                    // is dropped before the button text is compared.
                    var open = AllControls(f).OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == "Open");
                    if (open != null)
                        f.BeginInvoke(new Action(open.PerformClick));
                    else
                    {
                        f.DialogResult = DialogResult.OK;
                        f.Close();
                    }
                };
                timer.Start();
                item.PerformClick();
                timer.Stop();
            }
            return captions;
        }

        /// <summary>
        /// Walks the tree depth-first, yielding each control before its children.
        /// </summary>
        static IEnumerable<Control> AllControls(Control c)
        {
            foreach (Control x in c.Controls)
            {
                yield return x;
                foreach (var y in AllControls(x))
                    yield return y;
            }
        }

        [Theory]
        [InlineData("007_SortBodyToTxt.dll", "[BODY] 剛体を並べ替えるテキストファイルを作成する。", "bodysort.txt", "body0 body1 body2")]
        [InlineData("085_SortJointToTxt.dll", "[Joint] Jointを並べ替えるテキストファイルを作成する。", "jointsort.txt", "joint joint1")]
        [InlineData("087_SortMorphToTxt.dll", "[MORPH] モーフを並べ替えるテキストファイルを作成する。", "morphsort.txt", "vm bm")]
        public void SortFileIsWrittenBesideTheModelWithTheNamesInOrderAndNeverOverwritten(string dll, string menu, string file, string names)
        {
            var ed = SortModel();

            // Success shows a single dialog whose caption is empty.
            Assert.Equal(new[] { "" }, Run(ed, dll, menu));
            string path = Beside(ed, file);
            // Names come out in list order: body0, body1 and the added body2; joint and joint1; vm
            // then bm.
            Assert.Equal(names.Split(' '), File.ReadAllLines(path, Sjis));

            // A second run finds the file there: an error, the file as it was.
            File.WriteAllLines(path, new[] { "edited" }, Sjis);
            Assert.Equal(new[] { "エラー" }, Run(ed, dll, menu));
            Assert.Equal(new[] { "edited" }, File.ReadAllLines(path, Sjis));
        }

        [Fact]
        public void JointsAreSortedByTheSortFileKeepingTheirBodies()
        {
            var ed = SortModel();
            // unknown matches no joint; the sort still runs and both joints remain, with joint1
            // first.
            File.WriteAllLines(Beside(ed, "jointsort.txt"), new[] { "joint1", "unknown" }, Sjis);

            // The file dialog (opened on jointsort.txt), then the done message.
            Assert.Equal(2, RunOpening(ed, "026_SortJointFromTxt.dll", "[Joint] Jointをテキストファイルの順に並べ替えする。").Count);

            var joints = ed.Model.JointList;
            Assert.Equal(new[] { "joint1", "joint" }, joints.Select(x => x.Name));
            // Each joint keeps its bodies through the move: joint1 (1, -1) and joint (0, 1).
            Assert.Equal(new[] { 1, -1, 0, 1 }, new[] { joints[0].BodyA, joints[0].BodyB, joints[1].BodyA, joints[1].BodyB });
        }

        [Fact]
        public void BonesAreSortedByTheSortFileWithEveryReferenceFollowing()
        {
            var ed = SortModel();
            File.WriteAllLines(Beside(ed, "bonesort.txt"), new[] { "C", "センター", "B" }, Sjis);

            Assert.Equal(2, RunOpening(ed, "036_SortBoneFromTxt.dll", "[BONE] ボーンをテキストファイルの順に並べ替えする。").Count);

            // Old 0 1 2 3 (センター A B C) are now 1 3 2 0.
            var pmx = ed.Model;
            // Bones listed in the file come first in file order, and A, not listed, follows them.
            Assert.Equal(new[] { "C", "センター", "B", "A" }, pmx.BoneList.Select(b => b.Name));
            // Parents follow the new numbers: C's parent B (old 2) stays 2, B's parent A (old 1)
            // becomes 3, and A's parent センター (old 0) becomes 1.
            Assert.Equal(new[] { 2, -1, 3, 1 }, pmx.BoneList.Select(b => b.Parent));
            // Vertex 0 on B keeps 2, vertices 1 and 2 on C (old 3) become 0, and the three added
            // vertices on A (old 1) become 3.
            Assert.Equal(new[] { 2, 0, 0, 3, 3, 3 }, pmx.VertexList.Select(v => v.Weight[0].Bone));
            Assert.Equal(new[] { 1, 0, 2 }, pmx.BodyList.Select(b => b.Bone));
            Assert.Equal(0, pmx.MorphList[1].OffsetList[0].BaseIndex);
            Assert.Equal(new[] { 2, 0 }, pmx.NodeList.Single(n => !n.SystemNode).ElementList.Select(e => e.Index));
        }

        [Fact]
        public void MaterialsAreSortedByTheSortFileWithTheirFaces()
        {
            var ed = SortModel();
            File.WriteAllLines(Beside(ed, "materialsort.txt"), new[] { "m1" }, Sjis);

            Assert.Equal(2, RunOpening(ed, "086_SortMaterialFromTxt.dll", "[MATERIAL] 材質をテキストファイルの順に並べ替えする。").Count);

            var pmx = ed.Model;
            Assert.Equal(new[] { "m1", "mat" }, pmx.MaterialList.Select(m => m.Name));
            Assert.Equal(new[] { 3, 3 }, pmx.MaterialList.Select(m => m.FaceCount));
            // m1's faces 3, 4, 5 now come before mat's 0, 1, 2, so each material's run of faces
            // moves with it.
            Assert.Equal(new[] { 3, 4, 5, 0, 1, 2 }, pmx.FaceList);
        }

        [Theory]
        [InlineData("026_SortJointFromTxt.dll", "[Joint] Jointをテキストファイルの順に並べ替えする。", "jointsort.txt")]
        [InlineData("036_SortBoneFromTxt.dll", "[BONE] ボーンをテキストファイルの順に並べ替えする。", "bonesort.txt")]
        [InlineData("086_SortMaterialFromTxt.dll", "[MATERIAL] 材質をテキストファイルの順に並べ替えする。", "materialsort.txt")]
        public void SortFromFileWithTheFileDialogCancelledSaysSoAndChangesNothing(string dll, string menu, string file)
        {
            var ed = SortModel();
            // The file holds one name each for a joint, a bone and a material, so whichever plugin
            // runs would find something to move.
            File.WriteAllLines(Beside(ed, file), new[] { "joint1", "C", "m1" }, Sjis);

            // Cancel is the answer passed for the dialogs, so the file dialog is cancelled.
            var dialogs = Run(ed, dll, menu, DialogResult.Cancel);

            Assert.Equal("エラー", dialogs.Last());
            Assert.Equal(new[] { "joint", "joint1" }, ed.Model.JointList.Select(x => x.Name));
            Assert.Equal(new[] { "センター", "A", "B", "C" }, ed.Model.BoneList.Select(x => x.Name));
            Assert.Equal(new[] { "mat", "m1" }, ed.Model.MaterialList.Select(x => x.Name));
        }

        [Fact]
        public void CheckErrorBodyListsAndSelectsTheBodiesNoJointJoinsShowingOnlyBodies()
        {
            var ed = SortModel();
            var setting = new VertexPluginTests.Recorder<IPEViewSettingConnector>();

            Assert.Equal(new[] { "" }, Run(ed, "048_CheckErrorBody.dll", "[BODY] 不正剛体のリストアップ", setting: setting));

            // joint joins bodies 0 and 1 and joint1 joins body 1 only, so body 2 is the one no
            // joint joins.
            Assert.Equal(new[] { 2 }, ed.SelectedBodies);
            // The recorder holds the values the plugin set for the Visible_ keys: only bodies stay
            // shown.
            Assert.Equal(new object[] { false, false, false, true },
                new[] { "Visible_Vertex", "Visible_Bone", "Visible_Joint", "Visible_Body" }.Select(k => setting.Set[k]));
        }

        [Fact]
        public void CheckErrorJointListsAndSelectsTheJointsMissingABodyShowingOnlyJoints()
        {
            var ed = SortModel();
            var setting = new VertexPluginTests.Recorder<IPEViewSettingConnector>();

            Assert.Equal(new[] { "" }, Run(ed, "049_CheckErrorJoint.dll", "[JOINT] 不正ジョイントのリストアップ", setting: setting));

            // Joint 1 (joint1) has BodyB -1.
            Assert.Equal(new[] { 1 }, ed.SelectedJoints);
            Assert.Equal(new object[] { false, false, true, false },
                new[] { "Visible_Vertex", "Visible_Bone", "Visible_Joint", "Visible_Body" }.Select(k => setting.Set[k]));
        }

        [Fact]
        public void BoneAttrFileHoldsAJointLineThenABodyLineForEachAndIsNeverOverwritten()
        {
            var ed = SortModel();
            const string menu = "[PMX] ExportPMX用BoneAttrChunk文字列ファイルの出力";

            Assert.Equal(new[] { "" }, Run(ed, "055_CreateBoneAttr.dll", menu));

            string path = Beside(ed, "model.pmx.boneattr.txt");
            var lines = File.ReadAllLines(path, Sjis);
            // The chunk starts at the line "BoneAttr {", and its closing brace is at index 6,
            // after five entry lines.
            var chunk = lines.SkipWhile(l => l != "BoneAttr {").ToList();
            Assert.Equal("}", chunk[6]);
            // Each entry line starts with the quoted name: both joints first, then the three
            // bodies.
            Assert.Equal(new[] { "joint", "joint1", "body0", "body1", "body2" },
                chunk.Skip(1).Take(5).Select(l => l.Trim().Split(' ')[0].Trim('"')));
            Assert.All(chunk.Skip(1).Take(2), l => Assert.Contains("J(", l));
            Assert.All(chunk.Skip(3).Take(3), l => Assert.Contains("R(", l));

            // A second run finds the file already there, shows an error and leaves the file
            // unchanged.
            Assert.Equal(new[] { "エラー" }, Run(ed, "055_CreateBoneAttr.dll", menu));
            Assert.Equal(lines, File.ReadAllLines(path, Sjis));
        }

        [Fact]
        public void ChunkFileTakesInTheDictionaryAndBoneAttrFilesBesideTheModel()
        {
            var ed = SortModel();
            const string menu = "[PMX] ExportPMX用Chunk文字列ファイルの出力";
            // These files beside the model are copied into the output: the test later finds their
            // lines in it unchanged.
            File.WriteAllText(Beside(ed, "dictionary.txt"), "Dictionary {\r\n\t\"センター\" \"center\"\r\n}\r\n", Sjis);
            File.WriteAllText(Beside(ed, "boneattr.txt"), "BoneAttr {\r\n\t\"C\" \"R(0);\"\r\n}\r\n", Sjis);

            Assert.Equal(new[] { "" }, Run(ed, "061_ExportPMXChunk.dll", menu));

            string path = Beside(ed, "model.pmx.default.txt");
            string text = File.ReadAllText(path, Sjis);
            Assert.StartsWith("ExportPMD format 1.0", text);
            Assert.Contains("\t\"センター\" \"center\"", text);
            Assert.Contains("\t\"C\" \"R(0);\"", text);
            Assert.Contains("\tdictionary 1", text);
            // Materials are written in model order, so mat comes before m1.
            Assert.True(text.IndexOf("Material \"mat\" {") < text.IndexOf("Material \"m1\" {"));
            Assert.Contains("\t\"C\" \"B\" \"\" \"\" 0", text);

            Assert.Equal(new[] { "エラー" }, Run(ed, "061_ExportPMXChunk.dll", menu));
            Assert.Equal(text, File.ReadAllText(path, Sjis));
        }

        [Fact]
        public void ObjExportAndImportCarryTheMaterialsWithTheirTexturesColoursAndFaces()
        {
            var ed = SortModel();
            ed.Model.MaterialList[0].Tex = "a.png";
            ed.Model.MaterialList[1].Tex = "b.png";
            // Color4's constructor takes alpha first, so this is alpha 1 with R 1, G 0.5 and B
            // 0.25.
            ed.Model.MaterialList[1].Diffuse = new Color4(1, 1, 0.5f, 0.25f);
            var pm = PluginHostTests.StartManager(ed, PluginHostTests.PluginFolder("021_ImportPlugin.dll"));
            IPXPmx current = pm.Host.Connector.Pmx.GetCurrentState();
            string path = PluginHostTests.TempFile(".obj");

            // A successful export raises no dialog.
            Assert.Empty(PluginHostTests.AnswerDialogs(() => pm.ExportAtExt(".obj", current, path)));
            IPXPmx imported = pm.ImportAtExt(".obj", path);

            Assert.Equal(new[] { "a.png", "b.png" }, imported.Material.Select(m => m.Tex));
            Assert.Equal(new[] { 1, 1 }, imported.Material.Select(m => m.Faces.Count));
            Assert.Equal(new[] { 1f, 0.5f, 0.25f }, new[] { imported.Material[1].Diffuse.R, imported.Material[1].Diffuse.G, imported.Material[1].Diffuse.B });
            // m1's face starts at vertex 3, which SortModel placed at y = 5.
            Assert.Equal(5f, imported.Material[1].Faces[0].Vertex1.Position.Y);

            // Nothing to write: the export says so and writes no file.
            current.Vertex.Clear();
            string empty = PluginHostTests.TempFile(".obj");
            Assert.Equal(new[] { "エラー" }, PluginHostTests.AnswerDialogs(() => pm.ExportAtExt(".obj", current, empty)));
            Assert.False(File.Exists(empty));
        }
    }
}
