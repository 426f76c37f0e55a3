/*
 * Runs the joint, body and vertex plugins against one hand-built model and checks the messages and
 * the model afterwards. Each test wraps Model() in a PluginHostTestEditor, sets a selection
 * (joints, bodies, vertices, or the form's material and bone), and runs a plugin through the
 * statically imported Run, naming its DLL and the library DLLs it loads. Two tests then drive the
 * form the plugin opened by clicking its buttons. Bytes serializes the model so a test can prove a
 * refused run changed nothing. The static constructor calls ProgramStart.Unlock before the first
 * test of the class.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PEPlugin.Form;
using PmxLib;
using SlimDX;
using Xunit;
using static PmxEditor.Tests.BonePluginTests;

namespace PmxEditor.Tests
{
    /// <summary>
    /// The joint, body and vertex plugins on the shared Lib (092's, 080's and 056's),
    /// each found in a _plugin folder, listed under its option text and run from the menu.
    /// </summary>
    public class JointBodyPluginTests
    {
        const string Lib092 = "092_UnvisibleMaterialMorph.dll";
        /// <summary>
        /// Pi is kept as a float so expected angles can be written as Pi / 2 and compared with the
        /// float Vector3 components without casts.
        /// </summary>
        const float Pi = (float)Math.PI;

        static JointBodyPluginTests()
        {
            ProgramStart.Unlock();
        }

        /// <summary>
        /// PluginHostTests' model with bone directions (center -X, A (0,-1,1), B to C along
        /// (1,0,1), C +X); four bodies (center, C, A, B) with rotations and two joints (0-1, 2-3)
        /// with limits and springs; a second material "mat2" of vertices 3-6 in two faces, whose
        /// weights are BDEF4 summing 0.95 (3), 1 (4) and 1.2 (6), and BDEF2 (5).
        /// </summary>
        static PmxS Model()
        {
            // BuildModel gives bones 0-3, two bodies and one joint; the loops below index
            // BodyList[0..1] and JointList[0] before adding to them.
            var pmx = PluginHostTests.BuildModel();
            var bones = pmx.BoneList;
            bones[0].To_Offset = new Vector3(-1, 0, 0);
            bones[1].To_Offset = new Vector3(0, -1, 1);
            // Bone B points at bone C rather than along an offset. Moving C to (1,2,1) is what
            // gives the B-to-C direction (1,0,1) that the joint rotation tests expect.
            bones[2].To_Bone = 3;
            bones[2].SetFlag(PmxBone.BoneFlags.ToBone, true);
            bones[3].Position = new Vector3(1, 2, 1);
            bones[3].To_Offset = new Vector3(1, 0, 0);

            // One row per new vertex (model vertices 3-6), one column per weight slot. The row
            // sums are .95, 1, .8 and 1.2, so only vertices 3 and 6 are BDEF4 vertices off 1.
            float[][] w = { new[] { .5f, .3f, .1f, .05f }, new[] { .4f, .3f, .2f, .1f }, new[] { .5f, .3f, 0f, 0f }, new[] { .6f, .3f, .2f, .1f } };
            Vector3[] pos = { new Vector3(1, 5, 0), new Vector3(2, 5, 0), new Vector3(1, 6, 0), new Vector3(-1, 6, 0) };
            for (int i = 0; i < 4; i++)
            {
                var v = new PmxVertex();
                v.Position = pos[i];
                v.Normal = new Vector3(0, 0, -1);
                // Row 2 (vertex 5) is BDEF2 with its last two weights zero. Its .8 sum is
                // therefore not expected to be flagged by the BDEF4 check.
                v.Deform = i == 2 ? PmxVertex.DeformType.BDEF2 : PmxVertex.DeformType.BDEF4;
                for (int k = 0; k < 4; k++)
                {
                    // Slot k takes bone 1, 2, 3, 0 in turn (A, B, C, center), and a zero weight
                    // takes -1. For example, vertex 5 ends as bones (1, 2, -1, -1). Every new
                    // vertex has B in slot 1, which the weight-replace and weight-select tests
                    // rely on.
                    v.Weight[k].Bone = w[i][k] == 0f ? -1 : new[] { 1, 2, 3, 0 }[k];
                    v.Weight[k].Value = w[i][k];
                }
                pmx.VertexList.Add(v);
            }
            // Two triangles (3,4,5) and (4,6,5). Their edges 3-4, 4-5, 3-5, 4-6 and 5-6 give the
            // five joints CreateBody4Bone is expected to make, with the shared edge 4-5 counted
            // once.
            pmx.FaceList.AddRange(new[] { 3, 4, 5, 4, 6, 5 });
            // FaceCount counts indices here: six indices make the two faces reported for mat2.
            pmx.MaterialList.Add(new PmxMaterial() { Name = "mat2", FaceCount = 6 });

            Vector3[] bodyPos = { new Vector3(1, 0, 0), new Vector3(1, 3, 0), new Vector3(-1, 1, 0), new Vector3(2, 2, 0) };
            // Bodies 0 and 1 get Z angles -3 and 3 rad, so the mean of joint 0's bodies falls on
            // the ±180 degree seam in the RotateJoint test.
            Vector3[] bodyRot = { new Vector3(.2f, .4f, -3f), new Vector3(.4f, 0f, 3f), new Vector3(.1f, .1f, .1f), new Vector3(.3f, .3f, .5f) };
            for (int i = 0; i < 4; i++)
            {
                if (i >= 2)
                    pmx.BodyList.Add(new PmxBody() { Name = "body" + i, NameE = "body_e" + i, Bone = i - 1 });
                pmx.BodyList[i].Position = bodyPos[i];
                pmx.BodyList[i].Rotation = bodyRot[i];
            }
            // The new joint 1 links body 2 to body 3, so its rotation tests use bones A and B.
            pmx.JointList.Add(new PmxJoint() { Name = "joint1", NameE = "joint_e1", BodyA = 2, BodyB = 3 });
            for (int i = 0; i < 2; i++)
            {
                var j = pmx.JointList[i];
                j.Position = i == 0 ? new Vector3(1, 1, 0) : new Vector3(-2, 0, 1);
                // Joint 1's Z components are shifted by 1 relative to joint 0's, so a value copied
                // from the wrong joint shows up in the reverse, clone and mirror tests.
                j.Rotation = new Vector3(.1f, .2f, .3f + i);
                j.Limit_MoveLow = new Vector3(-1, -2, -3 - i);
                j.Limit_MoveHigh = new Vector3(1, 2, 4 + i);
                j.Limit_AngleLow = new Vector3(-.1f, -.2f, -.3f - i);
                j.Limit_AngleHigh = new Vector3(.4f, .5f, .6f + i);
                j.SpConst_Move = new Vector3(1, 2, 3 + i);
                j.SpConst_Rotate = new Vector3(4, 5, 6 + i);
            }
            return pmx;
        }

        static byte[] Bytes(PmxS pmx)
        {
            // ToStream writes the whole model, so comparing the arrays from before and after a run
            // covers every part the format stores.
            var ms = new MemoryStream();
            pmx.ToStream(ms);
            return ms.ToArray();
        }

        static void Near(Vector3 expected, Vector3 actual)
        {
            // The precision of 4 decimal places absorbs float rounding from the trigonometry the
            // plugins use.
            Assert.Equal(expected.X, actual.X, 4);
            Assert.Equal(expected.Y, actual.Y, 4);
            Assert.Equal(expected.Z, actual.Z, 4);
        }

        [Fact]
        public void SetJointRotationBTurnsEachSelectedJointToItsBodyBsBoneDirection()
        {
            var ed = new PluginHostTestEditor(Model());
            ed.SelectedJoints = new[] { 0, 1 };

            // An empty result means the plugin showed no message.
            Assert.Empty(Run(ed, "080_SetJointRotationB.dll", "[Joint] 選択したJointを接続剛体Bのボーン角度で回転する。"));

            // The joint's -Y axis is turned along the bone. Body B of joint 0 is on C (pointing
            // +X): roll 90 degrees; of joint 1 on B (pointing to C, along (1,0,1)): roll 90, then
            // yaw -45 degrees.
            Near(new Vector3(0, 0, Pi / 2), ed.Model.JointList[0].Rotation);
            Near(new Vector3(0, -Pi / 4, Pi / 2), ed.Model.JointList[1].Rotation);
        }

        [Fact]
        public void SetJointRotationATurnsEachSelectedJointToItsBodyAsBoneDirection()
        {
            var ed = new PluginHostTestEditor(Model());
            ed.SelectedJoints = new[] { 0, 1 };

            // The plugin is run with 080's DLL beside it as its library.
            Assert.Empty(Run(ed, "006_SetJointRotationA.dll", "[Joint] 選択したJointを接続剛体Aのボーン角度で回転する。", DialogResult.OK, "080_SetJointRotationB.dll"));

            // The joint's -Y axis is turned along the bone. Body A of joint 0 is on the center
            // (pointing -X): roll -90 degrees; of joint 1 on A (pointing down and forward,
            // (0,-1,1)): pitch -45 degrees.
            Near(new Vector3(0, 0, -Pi / 2), ed.Model.JointList[0].Rotation);
            Near(new Vector3(-Pi / 4, 0, 0), ed.Model.JointList[1].Rotation);
        }

        [Fact]
        public void SetJointRotationARefusesABodyABoneWithoutDirectionAndLeavesTheJoint()
        {
            // Body A of joint 0 is on the center, whose tail offset is now zero: no direction.
            var pmx = Model();
            // With a zero tail offset, the center bone (body A's bone for joint 0) has no
            // direction for the plugin to turn the joint along.
            pmx.BoneList[0].To_Offset = Vector3.Zero;
            var ed = new PluginHostTestEditor(pmx);
            ed.SelectedJoints = new[] { 0 };
            // The model is snapshotted before the run so the test can show that no partial change
            // was written.
            byte[] before = Bytes(ed.Model);

            var messages = Run(ed, "006_SetJointRotationA.dll", "[Joint] 選択したJointを接続剛体Aのボーン角度で回転する。", DialogResult.OK, "080_SetJointRotationB.dll");

            // Assert.Single proves exactly one message was shown, and only its ending is compared.
            Assert.EndsWith("の向きが存在しません。", Assert.Single(messages));
            Assert.Equal(before, Bytes(ed.Model));
        }

        [Fact]
        public void CreateJointFormJoinsTheTwoSelectedBodiesAtTheirMidpoint()
        {
            var ed = new PluginHostTestEditor(Model());
            ed.SelectedBodies = new[] { 2, 3 };
            Assert.Empty(Run(ed, "056_CreateJoint.dll", "[Joint] 選択した2剛体を接続するJointを作成", DialogResult.OK, Lib092));
            // The plugin run only opens the form. The joints are made by clicking its button, so
            // the form is fetched by its type name.
            Form form = OpenForm("CreateJoint.MainForm");
            try
            {
                // Single also asserts that the form has exactly one button.
                Button create = form.Controls.OfType<Button>().Single();
                Assert.Empty(Messages(() => create.PerformClick()));
                // A second click with the same two bodies selected makes the duplicate-name case
                // checked below.
                Assert.Empty(Messages(() => create.PerformClick()));

                // The second joint between the same bodies takes a "+" after the name.
                var joints = ed.Model.JointList;
                Assert.Equal(new[] { "joint", "joint1", "body2_J", "body2_J+" }, joints.Select(j => j.Name));
                Assert.All(joints.Skip(2), j => Assert.Equal(new[] { 2, 3 }, new[] { j.BodyA, j.BodyB }));
                // This is the midpoint of body 2 at (-1,1,0) and body 3 at (2,2,0): ((-1+2)/2,
                // (1+2)/2, 0) = (.5, 1.5, 0).
                Near(new Vector3(.5f, 1.5f, 0), joints[2].Position);
                Assert.Equal(PmxJoint.JointKind.Sp6DOF, joints[2].Kind);

                // One body selected: the form tells so and adds nothing.
                ed.SelectedBodies = new[] { 2 };
                Assert.Equal(new[] { "剛体が２つ選択されていません。" }, Messages(() => create.PerformClick()));
                // The count is still the two original joints plus the two made by the earlier
                // clicks.
                Assert.Equal(4, ed.Model.JointList.Count);
            }
            finally
            {
                // The form is disposed in finally so that a failed assertion does not leave it
                // open for the next test.
                form.Dispose();
            }
        }

        [Fact]
        public void CreateJointLibPutsATargetBoneAtTheTailBoneOfItsSource()
        {
            var lib = PluginLib(new PluginHostTestEditor(Model()), "056_CreateJoint.dll", "CreateJoint.Lib");

            // B's tail is bone C (set through To_Bone above), so the new target bone is expected
            // at C's position.
            PEPlugin.Pmx.IPXBone target = lib.CreateTargetBone("B", "B先");

            Assert.Equal(new Vector3(1, 2, 1), new Vector3(target.Position.X, target.Position.Y, target.Position.Z));
        }

        [Fact]
        public void CreateJointLibInsertsAboveABoneOutsideTheFrameAtTheFront()
        {
            // This test uses the plain BuildModel model, so the frame checked below is the one
            // BuildModel makes.
            var ed = new PluginHostTestEditor(PluginHostTests.BuildModel());
            var lib = PluginLib(ed, "056_CreateJoint.dll", "CreateJoint.Lib");

            PEPlugin.Pmx.IPXPmx pmx = lib.PMX;
            lib.UpperInsertBoneFrameItem("frame", pmx.Bone[0], pmx.Bone[1]);
            // Update is called before reading ed.Model, since the lib's edit is checked through
            // the editor's model.
            lib.Update();

            // Bone 1 is not in the frame, so bone 0 is put at the front, ahead of the frame's
            // existing entries 2 and 3.
            Assert.Equal(new[] { 0, 2, 3 }, ed.Model.NodeList.Single(n => n.Name == "frame").ElementList.Select(e => e.Index));
        }

        [Fact]
        public void RotateJointTurnsEachSelectedJointToTheMeanOfItsBodiesAngles()
        {
            var ed = new PluginHostTestEditor(Model());
            ed.SelectedJoints = new[] { 0, 1 };

            Assert.Empty(Run(ed, "023_RotateJoint.dll", "[Joint] 選択したJointを接続剛体の角度で調整", DialogResult.OK, "056_CreateJoint.dll", Lib092));

            // Joint 0's bodies have Z angles -3 and 3 rad (signs differ): the mean lands on the
            // ±180 degree seam, not on 0.
            Near(new Vector3(.3f, .2f, -Pi), ed.Model.JointList[0].Rotation);
            // The mean of body 2 (.1,.1,.1) and body 3 (.3,.3,.5) is (.2,.2,.3). Joint 0's X and Y
            // likewise average to (.3,.2).
            Near(new Vector3(.2f, .2f, .3f), ed.Model.JointList[1].Rotation);
        }

        [Fact]
        public void AddReverseJointSwapsTheBodiesMirrorsTheLimitsAndClearsTheSprings()
        {
            var ed = new PluginHostTestEditor(Model());
            ed.SelectedJoints = new[] { 0, 1 };

            Assert.Empty(Run(ed, "012_AddReverseJoint.dll", "[Joint] 選択したJointの逆Jointを作成", DialogResult.OK, Lib092));

            var joints = ed.Model.JointList;
            // Reverse joints are appended in selection order with "-" after the source name.
            Assert.Equal(new[] { "joint", "joint1", "joint-", "joint1-" }, joints.Select(j => j.Name));
            Assert.Equal(new[] { 3, 2 }, new[] { joints[3].BodyA, joints[3].BodyB });
            // Each limit is the negated opposite bound of joint 1. AngleHigh (.4,.5,1.6) gives low
            // (-.4,-.5,-1.6), and AngleLow (-.1,-.2,-1.3) gives high (.1,.2,1.3). Likewise
            // MoveHigh (1,2,5) gives (-1,-2,-5) and MoveLow (-1,-2,-4) gives (1,2,4).
            Near(new Vector3(-.4f, -.5f, -1.6f), joints[3].Limit_AngleLow);
            Near(new Vector3(.1f, .2f, 1.3f), joints[3].Limit_AngleHigh);
            Near(new Vector3(-1, -2, -5), joints[3].Limit_MoveLow);
            Near(new Vector3(1, 2, 4), joints[3].Limit_MoveHigh);
            Near(Vector3.Zero, joints[3].SpConst_Move);
            Near(Vector3.Zero, joints[3].SpConst_Rotate);
        }

        [Fact]
        public void AddReverseJoint2SwapsOnlyTheBodies()
        {
            var ed = new PluginHostTestEditor(Model());
            ed.SelectedJoints = new[] { 0, 1 };

            Assert.Empty(Run(ed, "016_AddReverseJoint2.dll", "[Joint] 選択したJointの逆Jointを作成(接続入れ替えのみ)", DialogResult.OK, Lib092));

            var joints = ed.Model.JointList;
            Assert.Equal(new[] { "joint", "joint1", "joint-", "joint1-" }, joints.Select(j => j.Name));
            // Joint 2, the reverse of joint 0, links body 1 to body 0 instead of 0 to 1.
            Assert.Equal(new[] { 1, 0 }, new[] { joints[2].BodyA, joints[2].BodyB });
            // Limits and springs are copied from joint 1 unchanged.
            Near(joints[1].Limit_AngleLow, joints[3].Limit_AngleLow);
            Near(joints[1].Limit_MoveHigh, joints[3].Limit_MoveHigh);
            Near(joints[1].SpConst_Rotate, joints[3].SpConst_Rotate);
        }

        [Fact]
        public void AddReverseJoint3MirrorsTheLimitsAndKeepsTheSprings()
        {
            var ed = new PluginHostTestEditor(Model());
            ed.SelectedJoints = new[] { 0, 1 };

            Assert.Empty(Run(ed, "004_AddReverseJoint3.dll", "[Joint] 選択したJointの逆Jointを作成(ばね値初期化なし)", DialogResult.OK, Lib092));

            var joints = ed.Model.JointList;
            Assert.Equal(new[] { "joint", "joint1", "joint-", "joint1-" }, joints.Select(j => j.Name));
            Assert.Equal(new[] { 3, 2 }, new[] { joints[3].BodyA, joints[3].BodyB });
            Near(new Vector3(-.4f, -.5f, -1.6f), joints[3].Limit_AngleLow);
            Near(new Vector3(1, 2, 4), joints[3].Limit_MoveHigh);
            // These are joint 1's springs (1,2,4) and (4,5,7), carried over while the limits are
            // mirrored.
            Near(new Vector3(1, 2, 4), joints[3].SpConst_Move);
            Near(new Vector3(4, 5, 7), joints[3].SpConst_Rotate);
        }

        [Fact]
        public void CloneJointAppendsACopyOfEachSelectedJoint()
        {
            var ed = new PluginHostTestEditor(Model());
            // The selection is given as 1, 0, and the copies are expected in that order, not in
            // index order.
            ed.SelectedJoints = new[] { 1, 0 };

            Assert.Empty(Run(ed, "031_CloneJoint.dll", "[Joint]選択したJointのコピーを作成", DialogResult.OK, Lib092));

            var joints = ed.Model.JointList;
            Assert.Equal(new[] { "joint", "joint1", "joint1+", "joint+" }, joints.Select(j => j.Name));
            // The English name also gets the "+" suffix.
            Assert.Equal("joint_e1+", joints[2].NameE);
            Assert.Equal(new[] { 2, 3 }, new[] { joints[2].BodyA, joints[2].BodyB });
            Near(joints[1].Limit_AngleHigh, joints[2].Limit_AngleHigh);
        }

        [Fact]
        public void CloneBodyAppendsACopyOfEachSelectedBody()
        {
            var ed = new PluginHostTestEditor(Model());
            ed.SelectedBodies = new[] { 1, 3 };

            Assert.Empty(Run(ed, "009_CloneBody.dll", "[BODY] 選択した剛体の複製を作成", DialogResult.OK, Lib092));

            var bodies = ed.Model.BodyList;
            Assert.Equal(new[] { "body0", "body1", "body2", "body3", "body1+", "body3+" }, bodies.Select(b => b.Name));
            // Body 1 is on bone 3 and body 3 on bone 2, and each copy keeps its source's bone.
            Assert.Equal(new[] { 3, 2 }, bodies.Skip(4).Select(b => b.Bone));
            Near(new Vector3(2, 2, 0), bodies[5].Position);
        }

        [Fact]
        public void MirrorCopyBodyCopiesEachSelectedBodyToTheOtherSide()
        {
            var ed = new PluginHostTestEditor(Model());
            ed.SelectedBodies = new[] { 1, 2 };

            Assert.Empty(Run(ed, "020_MirrorCopyBody.dll", "[BODY] 選択した剛体を鏡像位置にコピーする。", DialogResult.OK, Lib092));

            var bodies = ed.Model.BodyList;
            // Body 1 (X 1) is copied to X -1 and named with _L; body 2 (X -1) is copied to X 1 and
            // named with _R.
            Assert.Equal(new[] { "body1_L", "body2_R" }, bodies.Skip(4).Select(b => b.Name));
            Near(new Vector3(-1, 3, 0), bodies[4].Position);
            // X is negated for the position, and Y and Z for the rotation. Body 1's (.4,0,3)
            // becomes (.4,0,-3), and body 2's (.1,.1,.1) becomes (.1,-.1,-.1).
            Near(new Vector3(.4f, 0f, -3f), bodies[4].Rotation);
            Near(new Vector3(1, 1, 0), bodies[5].Position);
            Near(new Vector3(.1f, -.1f, -.1f), bodies[5].Rotation);
        }

        [Fact]
        public void MirrorCopyJointCopiesEachSelectedJointToTheOtherSide()
        {
            var ed = new PluginHostTestEditor(Model());
            ed.SelectedJoints = new[] { 0, 1 };

            Assert.Empty(Run(ed, "064_MirrorCopyJoint.dll", "[JOINT] 選択したJOINTを鏡像位置にコピーする。", DialogResult.OK, Lib092));

            var joints = ed.Model.JointList;
            Assert.Equal(new[] { "joint_L", "joint1_R" }, joints.Skip(2).Select(j => j.Name));
            // The same mirroring applies to joints: joint 0 at (1,1,0) with rotation (.1,.2,.3)
            // goes to (-1,1,0) and (.1,-.2,-.3), and joint 1 at (-2,0,1) goes to (2,0,1).
            Near(new Vector3(-1, 1, 0), joints[2].Position);
            Near(new Vector3(.1f, -.2f, -.3f), joints[2].Rotation);
            Near(new Vector3(2, 0, 1), joints[3].Position);
        }

        [Fact]
        public void CreateBody4BoneMakesABoneAndBodyPerVertexAndAJointPerEdgeOfTheMaterial()
        {
            var ed = new PluginHostTestEditor(Model());
            ((IPEFormConnector)ed).SelectedMaterialIndex = 1;
            ((IPEFormConnector)ed).SelectedBoneIndex = 1;

            var messages = Run(ed, "054_CreateBody4Bone.dll", "[BODY] 選択した材質からボーン/剛体/Jointを作成する。", DialogResult.OK, Lib092);

            // Two messages are shown, and the first gives mat2's face count.
            Assert.Equal(2, messages.Count);
            Assert.Equal("面数：2", messages[0]);
            var pmx = ed.Model;
            var bones = pmx.BoneList.Skip(4).ToList();
            // One new bone is made per vertex of mat2 (3-6). The order is not fixed, so the names
            // are sorted before comparing.
            Assert.Equal(new[] { "VERTEX_3", "VERTEX_4", "VERTEX_5", "VERTEX_6" }, bones.Select(b => b.NameE).OrderBy(n => n));
            Assert.Contains(bones, b => b.Name.StartsWith("右_mat2_"));
            Assert.All(bones, b => Assert.Equal(1, b.Parent));
            Assert.Equal(bones.Select(b => b.Name + "_BODY"), pmx.BodyList.Skip(4).Select(b => b.Name));
            Assert.Equal(new[] { "JOINT_3_4", "JOINT_3_5", "JOINT_4_5", "JOINT_4_6", "JOINT_5_6" }, pmx.JointList.Skip(2).Select(j => j.Name).OrderBy(n => n));
            // Each vertex of the material now hangs on its own new bone alone.
            Assert.Equal(new[] { 4, 5, 6, 7 }, pmx.VertexList.Skip(3).Take(4).Select(v => v.Weight[0].Bone).OrderBy(b => b));
            Assert.All(pmx.VertexList.Skip(3).Take(4), v => Assert.Equal(1f, v.Weight[0].Value));
        }

        [Fact]
        public void CheckBDEF4SelectsTheBDEF4VerticesWhoseWeightsDoNotSumToOne()
        {
            var ed = new PluginHostTestEditor(Model());
            // The earlier selection of 0 and 1 is expected to be replaced, not extended.
            ed.SelectedVertices = new[] { 0, 1 };

            Assert.Empty(Run(ed, "013_CheckBDEF4.dll", "[VERTEX] BDEF4でウェイト合計が1でない頂点を選択", DialogResult.OK, Lib092));

            // Vertex 3 sums to .95 and vertex 6 to 1.2. Vertex 4 sums to 1, and vertex 5 is BDEF2.
            Assert.Equal(new[] { 3, 6 }, ed.SelectedVertices);
        }

        [Fact]
        public void ChangeSelectedVertexWeightFormMovesTheSelectedVerticesFromOneBoneToAnother()
        {
            var ed = new PluginHostTestEditor(Model());
            Assert.Empty(Run(ed, "047_ChangeSelectedVertexWeight.dll", "[VERTEX] 選択した頂点のウェイトボーンを置き換える。", DialogResult.OK, Lib092));
            Form form = OpenForm("ChangeSelectedVertexWeight.MainForm");
            try
            {
                ((ComboBox)form.Controls["FromBone"]).SelectedIndex = 2;
                ((ComboBox)form.Controls["ToBone"]).SelectedIndex = 1;
                // The combo box indices match the bone indices here: 2 is B and 1 is A.
                Button exec = (Button)form.Controls["execWeight"];

                // Nothing selected: the form tells so and changes nothing.
                byte[] before = Bytes(ed.Model);
                Assert.Equal(new[] { "選択頂点が取得できません。" }, Messages(() => exec.PerformClick()));
                Assert.Equal(before, Bytes(ed.Model));

                ed.SelectedVertices = new[] { 0, 3, 5 };
                Assert.Empty(Messages(() => exec.PerformClick()));

                // B (2) becomes A (1) in every slot of the selected vertices, and only there.
                var v = ed.Model.VertexList;
                Assert.Equal(1, v[0].Weight[0].Bone);
                // Vertex 3's slots (1,2,3,0) become (1,1,3,0). The two A slots are not merged, and
                // the weight values are kept, as the .3 check below shows.
                Assert.Equal(new[] { 1, 1, 3, 0 }, v[3].Weight.Select(x => x.Bone));
                Assert.Equal(new[] { 1, 1 }, v[5].Weight.Take(2).Select(x => x.Bone));
                // Vertex 4 is not selected, so B stays in its slot 1.
                Assert.Equal(2, v[4].Weight[1].Bone);
                Assert.Equal(.3f, v[3].Weight[1].Value);
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void SelectWeightBoneVertexSelectsTheShownVerticesWeightedToTheFormsBone()
        {
            var ed = new PluginHostTestEditor(Model());
            ((IPEFormConnector)ed).SelectedBoneIndex = 2;
            // The view shows vertices 0, 1, 3, 4 and 5 (the test editor keeps the view's vertex
            // mask in SelectedMaterials).
            ed.SelectedMaterials = new[] { 0, 1, 3, 4, 5 };

            Assert.Empty(Run(ed, "077_SelectWeightBoneVertex.dll", "[BONE] ウェイトの塗られた頂点の選択", DialogResult.OK, Lib092));

            // Vertices 3, 4 and 5 carry B in slot 1, and vertex 0 is also expected among them.
            // Vertex 6 carries B too but is outside the view, so it is left out.
            Assert.Equal(new[] { 0, 3, 4, 5 }, ed.SelectedVertices);
        }

        /// <summary>
        /// Nothing selected (no joint, body, or material and bone in the form): each plugin gives
        /// its message and leaves the model as it was.
        /// </summary>
        [Theory]
        [InlineData("[Joint] 選択したJointを接続剛体Bのボーン角度で回転する。", "Jointを選択してください。", "080_SetJointRotationB.dll", null)]
        [InlineData("[Joint] 選択したJointを接続剛体Aのボーン角度で回転する。", "Jointを選択してください。", "006_SetJointRotationA.dll", "080_SetJointRotationB.dll")]
        [InlineData("[Joint] 選択したJointを接続剛体の角度で調整", "Jointが選択されていません。", "023_RotateJoint.dll", "056_CreateJoint.dll")]
        [InlineData("[Joint] 選択したJointの逆Jointを作成", "Jointが選択されていません。", "012_AddReverseJoint.dll", Lib092)]
        [InlineData("[Joint] 選択したJointの逆Jointを作成(接続入れ替えのみ)", "Jointが選択されていません。", "016_AddReverseJoint2.dll", Lib092)]
        [InlineData("[Joint] 選択したJointの逆Jointを作成(ばね値初期化なし)", "Jointが選択されていません。", "004_AddReverseJoint3.dll", Lib092)]
        [InlineData("[Joint]選択したJointのコピーを作成", "Jointが選択されていません。", "031_CloneJoint.dll", Lib092)]
        [InlineData("[BODY] 選択した剛体の複製を作成", "剛体が選択されていません。", "009_CloneBody.dll", Lib092)]
        [InlineData("[BODY] 選択した剛体を鏡像位置にコピーする。", "PMDViewで剛体を選択していません。", "020_MirrorCopyBody.dll", Lib092)]
        [InlineData("[JOINT] 選択したJOINTを鏡像位置にコピーする。", "PMDViewでJointを選択していません。", "064_MirrorCopyJoint.dll", Lib092)]
        [InlineData("[BODY] 選択した材質からボーン/剛体/Jointを作成する。", "材質をFormから選択してください。", "054_CreateBody4Bone.dll", Lib092)]
        [InlineData("[BONE] ウェイトの塗られた頂点の選択", "ウェイト検索したいボーンをフォームから選択してください。", "077_SelectWeightBoneVertex.dll", Lib092)]
        public void NothingSelectedGivesThePluginsMessageAndLeavesTheModelUnchanged(string menuText, string message, string dll, string lib)
        {
            var ed = new PluginHostTestEditor(Model());
            ((IPEFormConnector)ed).SelectedMaterialIndex = -1;
            ((IPEFormConnector)ed).SelectedBoneIndex = -1;
            byte[] before = Bytes(ed.Model);
            // The list of library DLLs is built from the row's lib, plus 092's for 023. Null
            // entries are dropped, such as the 080 row's, which needs no library.
            var libs = new[] { lib, dll == "023_RotateJoint.dll" ? Lib092 : null }.Where(d => d != null).ToArray();

            Assert.Equal(new[] { message }, Run(ed, dll, menuText, DialogResult.OK, libs));

            Assert.Equal(before, Bytes(ed.Model));
            // No list was pushed back to the editor, beyond the bytes being unchanged.
            Assert.Empty(ed.UpdatedLists);
        }
    }
}
