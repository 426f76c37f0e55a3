/*
 * Builds a three-bone, three-vertex model, records steps on LegacyUndoManager before editing it,
 * then checks Undo, Redo and the step counts. Steps come from a type and an index, from converted
 * buffers grouped into one step, from an index map for reorders, or from PmxEdit calls that take
 * the manager and record their own step. Compression, the ClearUndo step and cutting the stack
 * down at MaxUndoSize are covered too.
 */
using System.Linq;
using PmxLib;
using SlimDX;
using Xunit;

namespace PmxEditor.Tests
{
    /// <summary>
    /// The editor's undo stack (LegacyUndoManager / LegacyUndoBuffer) on a PmxS model: a step
    /// recorded before an edit gives the model back on Undo and the edit again on Redo.
    /// </summary>
    public class UndoTests
    {
        /// <summary>
        /// Unlock runs once before any test in this class.
        /// </summary>
        static UndoTests()
        {
            ProgramStart.Unlock();
        }

        /// <summary>Three bones in a chain (b0 &lt;- b1 &lt;- b2) and three vertices.</summary>
        static PmxS Model()
        {
            // Bone i sits at (i, 0, 0) with parent i − 1, and vertex i at (0, i, 0); the values
            // checked after each Undo come from here.
            var pmx = new PmxS();
            for (int i = 0; i < 3; i++)
            {
                pmx.BoneList.Add(new PmxBone { Name = "b" + i, Position = new Vector3(i, 0, 0), Parent = i - 1 });
                pmx.VertexList.Add(new PmxVertex { Position = new Vector3(0, i, 0) });
            }
            return pmx;
        }

        static string[] Names(PmxS pmx) { return pmx.BoneList.Select(b => b.Name).ToArray(); }

        [Fact]
        public void BoneEdit_UndoRestores_RedoReapplies_NewEditDropsRedo()
        {
            var pmx = Model();
            var m = new LegacyUndoManager(pmx);
            // The step is recorded before the edit, so it holds bone 1 as it was.
            m.SetUndo(LegacyUndoType.Bone, 1);
            pmx.BoneList[1].Name = "edited";
            pmx.BoneList[1].Position = new Vector3(5, 6, 7);

            m.Undo();
            Assert.Equal("b1", pmx.BoneList[1].Name);
            Assert.Equal(new Vector3(1, 0, 0), pmx.BoneList[1].Position);
            Assert.Equal(0, m.UndoCount);
            Assert.Equal(1, m.RedoCount);

            m.Redo();
            Assert.Equal("edited", pmx.BoneList[1].Name);
            Assert.Equal(new Vector3(5, 6, 7), pmx.BoneList[1].Position);
            Assert.Equal(1, m.UndoCount);
            Assert.Equal(0, m.RedoCount);

            m.Undo();
            // A new step recorded after an Undo drops the step that was waiting for Redo.
            m.SetUndo(LegacyUndoType.Bone, 0);
            Assert.Equal(0, m.RedoCount);
        }

        [Fact]
        public void RemovedBone_ComesBackFromListSnapshot()
        {
            var pmx = Model();
            var m = new LegacyUndoManager(pmx);
            // The whole bone list is recorded, so the removed bone comes back in its old place.
            m.SetUndo(LegacyUndoType.BoneList, 0);
            pmx.BoneList.RemoveAt(1);

            m.Undo();
            Assert.Equal(new[] { "b0", "b1", "b2" }, Names(pmx));
            m.Redo();
            Assert.Equal(new[] { "b0", "b2" }, Names(pmx));
        }

        /// <summary>
        /// The view's grouped steps start with an empty None step, which undoes and redoes with
        /// the rest; a ClearUndo step (part removal) drops the history before it.
        /// </summary>
        [Fact]
        public void NoneStepInAGroup_UndoesWithIt_ClearUndoDropsTheEarlierSteps()
        {
            var pmx = Model();
            var m = new LegacyUndoManager(pmx);
            // The None step and the bone step share one group, so one Undo or one Redo moves both
            // together.
            m.SetUndo(m.CreateGroupBuffer(m.ConvertUndoBuffer(LegacyUndoType.None, 0), m.ConvertUndoBuffer(LegacyUndoType.ChangeBoneState, 0)));
            pmx.BoneList[1].Name = "edited";

            m.Undo();
            Assert.Equal("b1", pmx.BoneList[1].Name);
            m.Redo();
            Assert.Equal("edited", pmx.BoneList[1].Name);

            // After ClearUndo the next Undo changes nothing, and UndoCount reads 0.
            m.SetUndo(LegacyUndoType.ClearUndo, -1);
            m.Undo();
            Assert.Equal("edited", pmx.BoneList[1].Name);
            Assert.Equal(0, m.UndoCount);
        }

        /// <summary>Several vertices in one step: per-index group, and the Vertexs buffer.</summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void SeveralVertices_OneStep(bool vertexsBuffer)
        {
            var pmx = Model();
            var m = new LegacyUndoManager(pmx);
            var ix = new[] { 0, 2 };
            // Both ways record the two indices as a single step, so UndoCount is 1.
            if (vertexsBuffer) m.SetUndo(m.CreateVertexsBuffer(ix));
            else m.SetUndo(LegacyUndoType.Vertex, ix);
            // Each vertex gets a different z, so Redo can be checked per index.
            foreach (int i in ix) pmx.VertexList[i].Position = new Vector3(9, 9, i);

            Assert.Equal(1, m.UndoCount);
            m.Undo();
            Assert.Equal(new Vector3(0, 0, 0), pmx.VertexList[0].Position);
            Assert.Equal(new Vector3(0, 2, 0), pmx.VertexList[2].Position);
            m.Redo();
            Assert.Equal(new Vector3(9, 9, 0), pmx.VertexList[0].Position);
            Assert.Equal(new Vector3(9, 9, 2), pmx.VertexList[2].Position);
        }

        /// <summary>A step whose buffers were gzip-compressed still restores the model.</summary>
        [Fact]
        public void CompressedStep_RestoresOnUndo()
        {
            var pmx = Model();
            var m = new LegacyUndoManager(pmx);
            var bone = m.ConvertUndoBuffer(LegacyUndoType.Bone, 2);
            var vertex = m.ConvertUndoBuffer(LegacyUndoType.Vertex, 1);
            var list = m.ConvertUndoBuffer(LegacyUndoType.BoneList, 0);
            var group = m.CreateGroupBuffer(bone, vertex, list);
            // Compressing the group reaches its members: the bone buffer reports IsCompress, and
            // the list buffer's Data becomes a byte array.
            group.Compress();
            Assert.True(bone.IsCompress);
            Assert.IsType<byte[]>(list.Data);
            m.SetUndo(group);

            pmx.BoneList[2].Name = "x";
            pmx.BoneList[2].Position = new Vector3(-1, -1, -1);
            pmx.VertexList[1].Position = new Vector3(4, 4, 4);
            // Each edit falls inside one recorded buffer; the added b3 is undone by the bone-list
            // snapshot.
            pmx.BoneList.Add(new PmxBone { Name = "b3" });

            m.Undo();
            Assert.Equal(new[] { "b0", "b1", "b2" }, Names(pmx));
            Assert.Equal(new Vector3(2, 0, 0), pmx.BoneList[2].Position);
            // Parent was never edited. It is checked to show that the list restored from
            // compressed data carries it.
            Assert.Equal(1, pmx.BoneList[2].Parent);
            Assert.Equal(new Vector3(0, 1, 0), pmx.VertexList[1].Position);
        }

        /// <summary>
        /// Bone reorder recorded the way the editor records it (index snapshot + index map):
        /// undo puts order and parent indices back, redo moves them again.
        /// </summary>
        [Fact]
        public void BoneReorder_UndoRedo()
        {
            var pmx = Model();
            var m = new LegacyUndoManager(pmx);
            // map[0] = 1, map[1] = 2 and map[2] = 0, so b0 moves to 1, b1 to 2 and b2 to 0.
            var map = new[] { 1, 2, 0 };     // map[old] = new: b2 moves to the top
            m.SetUndo(m.CreateGroupBuffer(
                m.ConvertUndoBuffer(LegacyUndoType.RemapBone, 0, true),
                m.CreateIndexMapBuffer(LegacyUndoType.BoneIndexMap, map)));
            // Parents are remapped to the new indices before the list moves: b1's parent 0 becomes
            // 1 and b2's parent 1 becomes 2. After the move the parents read 2, −1, 1, as the Redo
            // check expects.
            foreach (var b in pmx.BoneList) if (b.Parent >= 0) b.Parent = map[b.Parent];
            CommonLib.Index.IndexRemap.RemapListObject(pmx.BoneList, map);
            Assert.Equal(new[] { "b2", "b0", "b1" }, Names(pmx));

            m.Undo();
            Assert.Equal(new[] { "b0", "b1", "b2" }, Names(pmx));
            Assert.Equal(new[] { -1, 0, 1 }, pmx.BoneList.Select(b => b.Parent).ToArray());

            m.Redo();
            Assert.Equal(new[] { "b2", "b0", "b1" }, Names(pmx));
            Assert.Equal(new[] { 2, -1, 1 }, pmx.BoneList.Select(b => b.Parent).ToArray());
        }

        /// <summary>At MaxUndoSize the stack is cut to CutDownSize, keeping the newest steps.</summary>
        [Fact]
        public void CutDown_KeepsNewestSteps()
        {
            var pmx = Model();
            var m = new LegacyUndoManager(pmx) { MaxUndoSize = 3, CutDownSize = 2 };
            for (int k = 1; k <= 4; k++)
            {
                m.SetUndo(LegacyUndoType.Bone, 0);
                pmx.BoneList[0].Name = "n" + k;
            }
            Assert.True(m.IsCutDown);
            Assert.Equal(3, m.UndoCount);

            while (m.UndoCount > 0) m.Undo();
            // The kept steps are the ones recorded at k = 2, 3 and 4, holding n1, n2 and n3.
            // Undoing all three ends at n1, so the step that held b0 was cut.
            Assert.Equal("n1", pmx.BoneList[0].Name);
        }

        [Fact]
        public void RemovedBone_Undo_BringsBackItsBoneMorphOffset()
        {
            var pmx = Model();
            var mo = new PmxMorph { Name = "bm", Kind = PmxMorph.OffsetKind.Bone };
            mo.OffsetList.Add(new PmxBoneMorph { Index = 1, Translation = new Vector3(0, 1, 0) });
            mo.OffsetList.Add(new PmxBoneMorph { Index = 2 });
            pmx.MorphList.Add(mo);
            var m = new LegacyUndoManager(pmx);

            // RemoveBones records its own step on m. The offset on bone 1 goes with the bone,
            // which leaves one offset.
            Assert.True(PmxEdit.RemoveBones(pmx, new[] { 1 }, true, m));
            Assert.Single(pmx.MorphList[0].OffsetList);

            m.Undo();
            Assert.Equal(new[] { "b0", "b1", "b2" }, Names(pmx));
            // Undo brings back both offsets in order, with the one on bone 2 pointing at 2 again.
            Assert.Equal(new[] { 1, 2 }, pmx.MorphList[0].OffsetList.Select(o => o.BaseIndex));
        }

        [Fact]
        public void SwappedBodies_Undo_PutsJointReferencesBack()
        {
            var pmx = Model();
            pmx.BodyList.Add(new PmxBody { Name = "r0" });
            pmx.BodyList.Add(new PmxBody { Name = "r1" });
            var j = new PmxJoint { BodyA = 0, BodyB = 1 };
            pmx.JointList.Add(j);
            var m = new LegacyUndoManager(pmx);

            Assert.True(PmxEdit.SwapBody(pmx, 0, 1, m));
            // The swap rewrites the joint's references along with the bodies.
            Assert.Equal(new[] { 1, 0 }, new[] { pmx.JointList[0].BodyA, pmx.JointList[0].BodyB });

            m.Undo();
            Assert.Equal(new[] { "r0", "r1" }, pmx.BodyList.Select(b => b.Name));
            Assert.Equal(new[] { 0, 1 }, new[] { pmx.JointList[0].BodyA, pmx.JointList[0].BodyB });
        }

        /// <summary>A material remap recorded before a skeleton was added still undoes.</summary>
        [Fact]
        public void MaterialRemap_UndoesAfterASkeletonWasAdded()
        {
            var pmx = Model();
            var morph = new PmxMorph { Name = "m", Kind = PmxMorph.OffsetKind.Material };
            morph.OffsetList.Add(new PmxMaterialMorph { Index = 0 });
            pmx.MorphList.Add(morph);
            var m = new LegacyUndoManager(pmx);
            m.SetUndo(m.ConvertUndoBuffer(LegacyUndoType.RemapMaterial, 0, true));
            // Adding a skeleton changes the model after the step was recorded; the remap still
            // undoes.
            pmx.InitializeSkeleton();
            ((PmxMaterialMorph)morph.OffsetList[0]).Index = 1;

            m.Undo();
            Assert.Equal(0, ((PmxMaterialMorph)morph.OffsetList[0]).Index);
        }
    }
}
