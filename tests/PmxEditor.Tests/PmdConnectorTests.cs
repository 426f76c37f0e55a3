using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using PmxLib;
using SlimDX;
using Xunit;
using static PmxEditor.Tests.BonePluginTests;

namespace PmxEditor.Tests
{
    /// <summary>
    /// The PMD side of the plugin API: bones written back through the PMD connector keep
    /// their tails, and IK-link and IK-target bones name the IK bone that lists them.
    /// </summary>
    public class PmdConnectorTests
    {
        static PmdConnectorTests()
        {
            ProgramStart.Unlock();
        }

        [Fact]
        public void WeightTargetReplaceWriteBackLeavesTaillessAndOffsetTailsAsTheyWere()
        {
            // PluginHostTests.BuildModel: センター, A, B, C with offset tails (A's pointing up);
            // B gets a tail to C, C the "no tail" bone index.
            var pmx = PluginHostTests.BuildModel();
            pmx.BoneList[1].To_Offset = new Vector3(0, 1, 0);
            pmx.BoneList[2].SetFlag(PmxBone.BoneFlags.ToBone, true);
            pmx.BoneList[2].To_Bone = 3;
            pmx.BoneList[3].SetFlag(PmxBone.BoneFlags.ToBone, true);
            foreach (var v in pmx.VertexList)
            {
                v.Weight[1].Bone = 0;
                v.Deform = PmxVertex.DeformType.BDEF2;
            }
            Func<string> tails = () => string.Join(" ", pmx.BoneList.Select(b =>
                b.GetFlag(PmxBone.BoneFlags.ToBone) + ":" + b.To_Bone + ":" + b.To_Offset));
            string before = tails();
            var ed = new PluginHostTestEditor(pmx);

            Assert.Empty(VertexPluginTests.Click(VertexPluginTests.Start(ed, "101_ResourceLoader.dll"), "权重对象骨骼置换"));
            var form = OpenForm("WeightTargetReplace.Form1");
            try
            {
                Assert.Empty(PluginHostTests.AnswerDialogs(() => Control<Button>(form, "btnGo").PerformClick()));
            }
            finally
            {
                form.Close();
            }

            Assert.Equal(before, tails());
        }

        [Fact]
        public void ChunkFileBoneTypesNameTheLegIKBoneForItsLinksAndTarget()
        {
            // PluginHostTests.BuildModel (センター, A, B, C in a chain) plus 足IK on センター,
            // target C, links B and A.
            var pmx = PluginHostTests.BuildModel();
            var ik = new PmxBone();
            ik.Name = "足IK";
            ik.Parent = 0;
            ik.SetFlag(PmxBone.BoneFlags.IK, true);
            ik.IK.Target = 3;
            ik.IK.LinkList.Add(new PmxIK.IKLink() { Bone = 2 });
            ik.IK.LinkList.Add(new PmxIK.IKLink() { Bone = 1 });
            pmx.BoneList.Add(ik);
            string dir = Path.Combine(Path.GetTempPath(), "PmdConnectorTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, "model.pmx");
            pmx.ToFile(path);
            var ed = new PluginHostTestEditor(new PmxS(path));

            Assert.Equal(new[] { "" }, VertexPluginTests.Click(VertexPluginTests.Start(ed, "061_ExportPMXChunk.dll"),
                "[PMX] ExportPMX用Chunk文字列ファイルの出力"));

            string text = File.ReadAllText(path + ".default.txt", Encoding.GetEncoding("Shift_JIS"));
            Assert.Contains("\t\"A\" \"センター\" \"\" \"足IK\" 4", text);
            Assert.Contains("\t\"B\" \"A\" \"\" \"足IK\" 4", text);
            Assert.Contains("\t\"C\" \"B\" \"\" \"足IK\" 6", text);
        }
    }
}
