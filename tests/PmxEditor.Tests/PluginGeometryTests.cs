/*
 * Runs built plugin DLLs from their menu items against a PluginHostTestEditor that holds a PmxLib
 * model. Each test builds a model, sets any selection, calls Run with the DLL name and menu text,
 * and then checks the returned messages and the edited model. Humanoid, Bone, Index, Run and Near
 * come in through the using static imports.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using PEPlugin.Form;
using PmxLib;
using SlimDX;
using Xunit;
using static PmxEditor.Tests.BonePluginTests;
using static PmxEditor.Tests.VertexPluginTests;

namespace PmxEditor.Tests
{
    /// <summary>
    /// Plugin edits of panels, bone tails, joint angles and vertex normals, each plugin found in a _plugin
    /// folder and run from its menu item.
    /// </summary>
    public class PluginGeometryTests
    {
        /// <summary>
        /// A static constructor runs before the class is first used, so ProgramStart.Unlock runs
        /// once before any test here.
        /// </summary>
        static PluginGeometryTests()
        {
            ProgramStart.Unlock();
        }

        [Fact]
        public void CreateMorphMeterMakesThePanelParentARootBone()
        {
            var ed = new PluginHostTestEditor(Humanoid());

            Run(ed, "057_CreateMorphMeter.dll", "[MORPH] モーフメータモデルの追加（表示パネル生成版）");

            // A parent index of -1 is what marks the panel parent as a root bone.
            Assert.Equal(-1, Bone(ed.Model, "MorphCheckPanel_Parent").Parent);
        }

        [Fact]
        public void CreateAxisComponentIKType2LeavesTheSelectedBonesTailOffset()
        {
            var pmx = Humanoid();
            // A tail offset other than zero is set first, so any overwrite by the plugin would
            // show.
            Bone(pmx, "右手首").To_Offset = new Vector3(1.5f, -1.2f, 0);
            var ed = new PluginHostTestEditor(pmx);
            ((IPEFormConnector)ed).SelectedBoneIndex = Index(pmx, "右手首");

            var msgs = Run(ed, "053_CreateAxisComponentIKType2.dll", "[BONE] XYZ軸成分分解IKの作成(Local)");

            Assert.Equal(new[] { "右手首のX/Y/Z軸成分IKを作成しました。" }, msgs);
            Assert.Equal(new Vector3(1.5f, -1.2f, 0), Bone(ed.Model, "右手首").To_Offset);
        }

        [Fact]
        public void RotateJointAveragesAnglesOfOppositeSignNearZeroPlainlyAndAcrossTheSeamThroughIt()
        {
            var pmx = PluginHostTests.BuildModel();
            // Three degrees in radians, about 0.0524.
            float deg3 = (float)(3 * Math.PI / 180);
            // X and Y here are opposite in sign and near zero, so their plain averages are 0. Z
            // here is 3 and -3 radians, each about 0.14 from ±π, so averaging through the seam
            // gives π rather than 0.
            pmx.BodyList[0].Rotation = new Vector3(.75f, deg3, 3f);
            pmx.BodyList[1].Rotation = new Vector3(-.75f, -deg3, -3f);
            var ed = new PluginHostTestEditor(pmx);
            ed.SelectedJoints = new[] { 0 };

            // The plugin must finish with no messages.
            Assert.Empty(Run(ed, "023_RotateJoint.dll", "[Joint] 選択したJointを接続剛体の角度で調整", DialogResult.OK,
                "056_CreateJoint.dll", "092_UnvisibleMaterialMorph.dll"));

            Near(new Vector3(0, 0, (float)Math.PI), ed.Model.JointList[0].Rotation);
        }

        [Fact]
        public void AverageNormalGivesCoincidentSelectedVerticesTheSameNormalWhateverTheOrder()
        {
            var pmx = PluginHostTests.BuildModel();
            // The two added vertices share a position and have perpendicular normals.
            foreach (var n in new[] { new Vector3(1, 0, 0), new Vector3(0, 1, 0) })
                pmx.VertexList.Add(new PmxVertex() { Position = new Vector3(5, 5, 5), Normal = n });
            var ed = new PluginHostTestEditor(pmx);
            ed.SelectedVertices = new[] { 3, 4 };

            Assert.Empty(Run(ed, "043_AverageVertexNormal.dll", "[VERTEX] 近傍頂点の法線平均（鋭角位置のみ）"));

            // (0.5, 0.5, 0) is the plain mean of (1, 0, 0) and (0, 1, 0), and both vertices must
            // get it.
            Near(new Vector3(.5f, .5f, 0), ed.Model.VertexList[3].Normal);
            Near(new Vector3(.5f, .5f, 0), ed.Model.VertexList[4].Normal);
        }
    }
}
