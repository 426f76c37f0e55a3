using System.Linq;
using PmxLib;
using SlimDX;
using Xunit;

namespace PmxEditor.Tests
{
    /// <summary>
    /// List edits of the editor (PmxEdit / CE with the *IndexAdjust classes): inserting, moving and
    /// removing bones, materials, morphs and bodies rewires every index that points at them.
    /// </summary>
    public class IndexRemapTests
    {
        /// <summary>
        /// A static constructor runs once, before any test in this class first touches the editor
        /// types.
        /// </summary>
        static IndexRemapTests()
        {
            ProgramStart.Unlock();
        }

        /// <summary>
        /// A negative index maps to null, so a reference cleared to -1 compares as null instead of
        /// throwing on the list lookup.
        /// </summary>
        static string Bone(PmxS p, int ix) { return ix < 0 ? null : p.BoneList[ix].Name; }

        /// <summary>
        /// Bones b0..b4 in a chain, b3 an IK bone (target b4, link b2), b1 appends b0, b2 points
        /// to b3; a vertex weighted to b3, a bone morph on b3, a body on b4, the root frame with
        /// bone 0 and a frame with bone 3.
        /// </summary>
        static PmxS BoneModel()
        {
            var pmx = new PmxS();
            for (int i = 0; i < 5; i++)
                pmx.BoneList.Add(new PmxBone { Name = "b" + i, Parent = i - 1 });
            pmx.BoneList[1].AddParent = 0;
            pmx.BoneList[2].To_Bone = 3;
            var ik = pmx.BoneList[3];
            ik.SetFlag(PmxBone.BoneFlags.IK, true);
            ik.IK.Target = 4;
            ik.IK.LinkList.Add(new PmxIK.IKLink { Bone = 2 });

            var v = new PmxVertex();
            // Only slot 0 is set, so every weight the edits move sits in that slot.
            v.Weight[0].Bone = 3;
            pmx.VertexList.Add(v);

            var mo = new PmxMorph { Name = "bm", Kind = PmxMorph.OffsetKind.Bone };
            mo.OffsetList.Add(new PmxBoneMorph { Index = 3 });
            pmx.MorphList.Add(mo);

            pmx.BodyList.Add(new PmxBody { Bone = 4 });

            var root = new PmxNode { Name = "Root", SystemNode = true };
            root.ElementList.Add(new PmxNode.NodeElement { ElementType = PmxNode.ElementType.Bone, Index = 0 });
            var frame = new PmxNode { Name = "frame" };
            frame.ElementList.Add(new PmxNode.NodeElement { ElementType = PmxNode.ElementType.Bone, Index = 3 });
            pmx.NodeList.Add(root);
            pmx.NodeList.Add(frame);
            // This runs after both frames are in the list. The assertions read the bone-3 frame as
            // NodeList[1].
            pmx.UpdateSystemNode();
            return pmx;
        }

        /// <summary>Every bone reference still names the bone it named before the edit.</summary>
        static void AssertBoneRefs(PmxS p)
        {
            // Bones are looked up by name because the edits move them. First throws if an edit
            // lost a bone.
            PmxBone b(string n) => p.BoneList.First(x => x.Name == n);
            Assert.Equal("b0", Bone(p, b("b1").AddParent));
            Assert.Equal("b1", Bone(p, b("b2").Parent));
            Assert.Equal("b3", Bone(p, b("b2").To_Bone));
            Assert.Equal("b4", Bone(p, b("b3").IK.Target));
            Assert.Equal("b2", Bone(p, b("b3").IK.LinkList[0].Bone));
            Assert.Equal("b3", Bone(p, b("b4").Parent));
            Assert.Equal("b3", Bone(p, p.VertexList[0].Weight[0].Bone));
            Assert.Equal("b3", Bone(p, ((PmxBoneMorph)p.MorphList[0].OffsetList[0]).Index));
            Assert.Equal("b3", Bone(p, p.NodeList[1].ElementList[0].Index));
            Assert.Equal("b4", Bone(p, p.BodyList[0].Bone));
        }

        [Fact]
        public void Bones_InsertMoveAndMerge_KeepEveryReferenceOnItsBone()
        {
            // insert before b1: everything at or after 1 shifts up
            var pmx = BoneModel();
            // Inserting at 1 moves b1..b4 to 2..5. For example, IK.Target 4 becomes 5 and the IK
            // link 2 becomes 3, yet each still names the same bone.
            Assert.True(PmxEdit.InsertBone(pmx, new PmxBone { Name = "new" }, 1));
            Assert.Equal("new", Bone(pmx, 1));
            AssertBoneRefs(pmx);

            // move b4 to the top: references follow, the root frame keeps index 0
            pmx = BoneModel();
            // The value checked here is 0, the index where b4 lands.
            Assert.Equal(0, PmxEdit.SwapRangeBone(pmx, new[] { 4 }, true, true));
            Assert.Equal(new[] { "b4", "b0", "b1", "b2", "b3" }, pmx.BoneList.Select(x => x.Name));
            AssertBoneRefs(pmx);
            // The root frame entry does not follow b0 to index 1. It stays 0 and so now names b4.
            Assert.Equal(0, pmx.NodeList[0].ElementList[0].Index);

            // merge b3 into b1: b3 is removed, what pointed at it points at b1, later bones shift down
            pmx = BoneModel();
            // Merging removes b3 and shifts b4 from 4 to 3. b4's parent (was b3) and b2's To_Bone
            // (was 3) both become 1.
            CE.MergeBone(pmx, 1, 3);
            Assert.Equal(new[] { "b0", "b1", "b2", "b4" }, pmx.BoneList.Select(x => x.Name));
            Assert.Equal("b1", Bone(pmx, pmx.BoneList[3].Parent));
            Assert.Equal("b1", Bone(pmx, pmx.BoneList[2].To_Bone));
            Assert.Equal("b1", Bone(pmx, pmx.VertexList[0].Weight[0].Bone));
            Assert.Equal("b1", Bone(pmx, ((PmxBoneMorph)pmx.MorphList[0].OffsetList[0]).Index));
            Assert.Equal("b4", Bone(pmx, pmx.BodyList[0].Bone));
            // The frame entry on the merged bone is dropped, not redirected to b1.
            Assert.Empty(pmx.NodeList[1].ElementList);
        }

        /// <summary>
        /// Removing b1 and b4 (RemoveBones with the weight transfer, as the Remove job calls it):
        /// references past them shift down; weights and parents on a removed bone go to the nearest
        /// bone left above it; bone morph offsets and frame entries on it are dropped; IK target
        /// and body bone on it become -1. Removing body r1: joints and impulse offsets follow.
        /// </summary>
        [Fact]
        public void BonesAndBodies_Remove_ShiftLaterReferences_AndClearThoseOnTheRemoved()
        {
            var pmx = BoneModel();
            var v1 = new PmxVertex();
            v1.Weight[0].Bone = 4;
            pmx.VertexList.Add(v1);
            pmx.MorphList[0].OffsetList.Add(new PmxBoneMorph { Index = 4 });
            // The vertex, offset and frame entry added here all point at b4, one of the two bones
            // removed below.
            pmx.NodeList[1].ElementList.Add(new PmxNode.NodeElement { ElementType = PmxNode.ElementType.Bone, Index = 4 });

            Assert.True(PmxEdit.RemoveBones(pmx, new[] { 1, 4 }, true));
            Assert.Equal(new[] { "b0", "b2", "b3" }, pmx.BoneList.Select(x => x.Name));
            PmxBone b2 = pmx.BoneList[1], b3 = pmx.BoneList[2];
            // b2's parent b1 is removed, so it moves up to b0 (0). b2's To_Bone goes 3 -> 2 and
            // b3's parent goes 2 -> 1. The IK target on b4 is cleared to -1, and the link 2 -> 1.
            Assert.Equal(new[] { 0, 2, 1, -1, 1 }, new[] { b2.Parent, b2.To_Bone, b3.Parent, b3.IK.Target, b3.IK.LinkList.Single().Bone });
            // Vertex 0 (on b3) shifts 3 -> 2. Vertex 1 was on b4, which is removed, so its weight
            // goes to its parent b3, now also 2.
            Assert.Equal(new[] { 2, 2 }, pmx.VertexList.Select(v => v.Weight[0].Bone));
            // The offset on b4 is dropped, and the one on b3 shifts 3 -> 2.
            Assert.Equal(2, ((PmxBoneMorph)pmx.MorphList[0].OffsetList.Single()).Index);
            // The entry on b4 is dropped, not set to -1. The b3 entry shifts to 2.
            Assert.Equal(new[] { 2 }, pmx.NodeList[1].ElementList.Select(e => e.Index));
            Assert.Equal(0, pmx.NodeList[0].ElementList.Single().Index);
            Assert.Equal(-1, pmx.BodyList[0].Bone);

            pmx = new PmxS();
            for (int i = 0; i < 3; i++) pmx.BodyList.Add(new PmxBody { Name = "r" + i });
            var joint = new PmxJoint { BodyA = 1, BodyB = 2 };
            pmx.JointList.Add(joint);
            var imp = new PmxMorph { Name = "imp", Kind = PmxMorph.OffsetKind.Impulse };
            imp.OffsetList.Add(new PmxImpulseMorph { Index = 2 });
            pmx.MorphList.Add(imp);
            Assert.True(PmxEdit.RemoveBodys(pmx, new[] { 1 }));
            Assert.Equal(new[] { "r0", "r2" }, pmx.BodyList.Select(x => x.Name));
            // BodyA pointed at the removed r1 and becomes -1. BodyB follows r2 from 2 to 1.
            Assert.Equal(new[] { -1, 1 }, new[] { joint.BodyA, joint.BodyB });
            // The impulse offset follows r2 from 2 to 1.
            Assert.Equal(1, imp.OffsetList.Single().BaseIndex);
        }

        /// <summary>m0 (1 face), m1 (2 faces), m2 (1 face); a material morph on m2 and on all (-1), a soft body on m1.</summary>
        static PmxS MaterialModel()
        {
            var pmx = new PmxS();
            // Face counts are in triangles. FaceCount holds index entries, so it is triangles * 3.
            int[] faces = { 1, 2, 1 };
            int f = 0;
            for (int i = 0; i < 3; i++)
            {
                pmx.MaterialList.Add(new PmxMaterial { Name = "m" + i, FaceCount = faces[i] * 3 });
                // Face entries are numbered 0..11 in order, so each one shows which block it came
                // from: m0 has 0-2, m1 has 3-8, m2 has 9-11.
                for (int j = 0; j < faces[i] * 3; j++) pmx.FaceList.Add(f++);
            }
            var mo = new PmxMorph { Name = "mm", Kind = PmxMorph.OffsetKind.Material };
            mo.OffsetList.Add(new PmxMaterialMorph { Index = 2 });
            // The -1 (all materials) offset must survive every edit unchanged.
            mo.OffsetList.Add(new PmxMaterialMorph { Index = -1 });
            pmx.MorphList.Add(mo);
            pmx.SoftBodyList.Add(new PmxSoftBody { Material = 1 });
            return pmx;
        }

        [Fact]
        public void Materials_MoveAndInsert_KeepMorphsSoftBodiesAndFaceBlocks()
        {
            var pmx = MaterialModel();
            Assert.Equal(1, PmxEdit.SwapRangeMaterial(pmx, new[] { 2 }, true, false));
            Assert.Equal(new[] { "m0", "m2", "m1" }, pmx.MaterialList.Select(x => x.Name));
            // m2's block 9,10,11 moves with it, between m0's and m1's blocks, and the entry values
            // stay as they were.
            Assert.Equal(new[] { 0, 1, 2, 9, 10, 11, 3, 4, 5, 6, 7, 8 }, pmx.FaceList);
            var offsets = pmx.MorphList[0].OffsetList.Cast<PmxMaterialMorph>().ToArray();
            Assert.Equal("m2", pmx.MaterialList[offsets[0].Index].Name);
            Assert.Equal(-1, offsets[1].Index);
            Assert.Equal("m1", pmx.MaterialList[pmx.SoftBodyList[0].Material].Name);

            // the split of a material makes room at index+1 before the new material goes in
            pmx = MaterialModel();
            // The references are shifted before the insert: the m2 offset goes 2 -> 3 and the soft
            // body 1 -> 2. After Insert(1), both name their old materials again.
            MaterialIndexAdjust.AutoAdjustMaterialIndex(pmx, MaterialEditType.InsertMaterial, 1);
            pmx.MaterialList.Insert(1, new PmxMaterial { Name = "new" });
            offsets = pmx.MorphList[0].OffsetList.Cast<PmxMaterialMorph>().ToArray();
            Assert.Equal("m2", pmx.MaterialList[offsets[0].Index].Name);
            Assert.Equal("m1", pmx.MaterialList[pmx.SoftBodyList[0].Material].Name);
        }

        /// <summary>
        /// MaterialModel with a vertex morph "v" (on a vertex of m1) before "mm", a group "g" on
        /// both after it, and a frame with all three. Removing m1 (RemoveMaterials) takes its faces
        /// and vertices and "v", which lost its only offset; then removing "mm" (RemoveMorphs).
        /// </summary>
        [Fact]
        public void MaterialsAndMorphs_Remove_ShiftLaterReferences_AndClearThoseOnTheRemoved()
        {
            var pmx = MaterialModel();
            // One vertex per face entry gives 12 vertices, so vertex i belongs to the block that
            // holds entry i.
            for (int i = 0; i < pmx.FaceList.Count; i++) pmx.VertexList.Add(new PmxVertex());
            var v = new PmxMorph { Name = "v", Kind = PmxMorph.OffsetKind.Vertex };
            // Vertex 4 lies in m1's block (3-8), so removing m1 leaves "v" with no offsets.
            v.OffsetList.Add(new PmxVertexMorph(4, new Vector3(1, 0, 0)));
            var g = new PmxMorph { Name = "g", Kind = PmxMorph.OffsetKind.Group };
            g.OffsetList.Add(new PmxGroupMorph { Index = 0 });
            g.OffsetList.Add(new PmxGroupMorph { Index = 1 });
            // The morph list becomes [v, mm, g], so g's offsets 0 and 1 name v and mm.
            pmx.MorphList.Insert(0, v);
            pmx.MorphList.Add(g);
            var frame = new PmxNode { Name = "frame" };
            for (int i = 0; i < 3; i++) frame.ElementList.Add(PmxNode.NodeElement.MorphElement(i));
            pmx.NodeList.Add(frame);

            Assert.True(PmxEdit.RemoveMaterials(pmx, new[] { 1 }, false));
            Assert.Equal(new[] { "m0", "m2" }, pmx.MaterialList.Select(x => x.Name));
            // m1's six vertices (3-8) are removed: 12 - 6 = 6.
            Assert.Equal(6, pmx.VertexList.Count);
            // m2's entries 9,10,11 are renumbered to 3,4,5 after vertices 3-8 go.
            Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, pmx.FaceList);
            Assert.Equal(new[] { "mm", "g" }, pmx.MorphList.Select(x => x.Name));
            // The offset on m2 shifts 2 -> 1, and the -1 offset is kept.
            Assert.Equal(new[] { 1, -1 }, pmx.MorphList[0].OffsetList.Select(o => o.BaseIndex));
            Assert.Equal(-1, pmx.SoftBodyList[0].Material);
            // g's offset on the removed "v" is dropped, unlike RemoveMorphs below, which keeps it
            // as -1. The offset on mm shifts 1 -> 0.
            Assert.Equal(new[] { 0 }, g.OffsetList.Select(o => o.BaseIndex));
            // v's frame entry goes, and mm and g shift to 0 and 1.
            Assert.Equal(new[] { 0, 1 }, frame.ElementList.Select(e => e.Index));

            // g's offset on mm is set to -1 and kept; mm's frame entry goes
            Assert.True(PmxEdit.RemoveMorphs(pmx, new[] { 0 }));
            Assert.Equal(new[] { "g" }, pmx.MorphList.Select(x => x.Name));
            Assert.Equal(new[] { -1 }, g.OffsetList.Select(o => o.BaseIndex));
            Assert.Equal(new[] { 0 }, frame.ElementList.Select(e => e.Index));
        }

        [Fact]
        public void Morphs_SplitAndMove_KeepGroupOffsetsAndFrames()
        {
            var pmx = new PmxS();
            for (int i = 0; i < 3; i++) pmx.VertexList.Add(new PmxVertex());
            var m0 = new PmxMorph { Name = "m0", Kind = PmxMorph.OffsetKind.Vertex };
            m0.OffsetList.Add(new PmxVertexMorph(0, new Vector3(1, 0, 0)));
            m0.OffsetList.Add(new PmxVertexMorph(1, new Vector3(0, 1, 0)));
            var m1 = new PmxMorph { Name = "m1", Kind = PmxMorph.OffsetKind.Vertex };
            m1.OffsetList.Add(new PmxVertexMorph(2, new Vector3(0, 0, 1)));
            var g = new PmxMorph { Name = "g", Kind = PmxMorph.OffsetKind.Group };
            g.OffsetList.Add(new PmxGroupMorph { Index = 0 });
            g.OffsetList.Add(new PmxGroupMorph { Index = 1 });
            pmx.MorphList.AddRange(new[] { m0, m1, g });
            var frame = new PmxNode { Name = "frame" };
            for (int i = 0; i < 3; i++) frame.ElementList.Add(PmxNode.NodeElement.MorphElement(i));
            pmx.NodeList.Add(frame);

            // split m0 by vertex 1: [m0 without, m0 with, m1, g]; later morphs shift, the frame gets the new half
            Assert.True(CE.SplitMorphFromVertex(pmx, 0, new[] { 1 }));
            Assert.Equal(new[] { "m0", "m0", "m1", "g" }, pmx.MorphList.Select(x => x.Name));
            // The new half holds only vertex 1's offset. The first half keeps vertex 0.
            Assert.Equal(1, ((PmxVertexMorph)pmx.MorphList[1].OffsetList.Single()).Index);
            // g stays on the first half of m0 (0). m1 shifts 1 -> 2 because the new half sits at
            // 1.
            Assert.Equal(new[] { 0, 2 }, g.OffsetList.Select(o => o.BaseIndex));
            // The new half's entry goes right after m0's, and later entries shift up by one.
            Assert.Equal(new[] { 0, 1, 2, 3 }, frame.ElementList.Select(e => e.Index));

            // move g to the top
            Assert.Equal(0, PmxEdit.SwapRangeMorph(pmx, new[] { 3 }, true, true));
            Assert.Equal(new[] { "g", "m0", "m0", "m1" }, pmx.MorphList.Select(x => x.Name));
            // g's offsets follow the move: m0 is now at 1 and m1 at 3.
            Assert.Equal(new[] { "m0", "m1" }, g.OffsetList.Select(o => pmx.MorphList[o.BaseIndex].Name));
            // The frame order is unchanged and only the indices are remapped: [m0, half, m1, g] is
            // now [1, 2, 3, 0].
            Assert.Equal(new[] { 1, 2, 3, 0 }, frame.ElementList.Select(e => e.Index));
        }

        [Fact]
        public void Bodies_Move_KeepJointsImpulseMorphsAndSoftBodyAnchors()
        {
            var pmx = new PmxS();
            for (int i = 0; i < 3; i++) pmx.BodyList.Add(new PmxBody { Name = "r" + i });
            pmx.JointList.Add(new PmxJoint { BodyA = 0, BodyB = 2 });
            var mo = new PmxMorph { Name = "imp", Kind = PmxMorph.OffsetKind.Impulse };
            mo.OffsetList.Add(new PmxImpulseMorph { Index = 2 });
            pmx.MorphList.Add(mo);
            var sb = new PmxSoftBody();
            sb.BodyAnchorList.Add(new PmxSoftBody.BodyAnchor { Body = 1 });
            pmx.SoftBodyList.Add(sb);

            // r2 moves up one place, to 1, the value checked here.
            Assert.Equal(1, PmxEdit.SwapRangeBody(pmx, new[] { 2 }, true, false));
            Assert.Equal(new[] { "r0", "r2", "r1" }, pmx.BodyList.Select(x => x.Name));
            string Body(int ix) => pmx.BodyList[ix].Name;
            Assert.Equal("r0", Body(pmx.JointList[0].BodyA));
            Assert.Equal("r2", Body(pmx.JointList[0].BodyB));
            Assert.Equal("r2", Body(((PmxImpulseMorph)mo.OffsetList[0]).Index));
            // The anchor follows r1, which is pushed from 1 to 2.
            Assert.Equal("r1", Body(sb.BodyAnchorList[0].Body));
        }

        [Fact]
        public void ValueCopy_PastesOnlyTheComponentsTheValueHas()
        {
            // Surrounding spaces are ignored. Three components make the value a Vector3.
            PmxVectorCopy.CopyFromText("1", " 2", "3 ");
            Assert.Equal(PmxValueKind.Vector3, PmxVectorCopy.State.Kind);
            string x = "a", y = "b", z = "c", w = "d";
            PmxVectorCopy.PasteToText(ref x, ref y, ref z, ref w);
            // A Vector3 has no fourth component, so w keeps its text.
            Assert.Equal(new[] { "1", "2", "3", "d" }, new[] { x, y, z, w });
            PmxVectorCopy.PasteToText(ref x, ref y, ref z, ref w, true);
            // With the extra flag, the component the value lacks is written as "0".
            Assert.Equal("0", w);

            PmxVectorCopy.Copy(new PmxValueData(7));
            x = "a"; y = "b"; z = "c";
            PmxVectorCopy.PasteToText(ref x, ref y, ref z);
            // A single value fills only x.
            Assert.Equal(new[] { "7", "b", "c" }, new[] { x, y, z });
        }

        [Fact]
        public void IndexCopy_RigidAndRigidBodyAreOneKind_AndTheCopyIsKept()
        {
            int[] ix = { 3, 5 };
            PmxIndexCopy.Copy(PmxIndexKind.Rigid, ix);
            // Changing the caller's array after Copy must not change the stored indices.
            ix[0] = 9;
            Assert.True(PmxIndexCopy.IsCopy(PmxIndexKind.RigidBody));
            Assert.False(PmxIndexCopy.IsCopy(PmxIndexKind.Bone));
            Assert.Equal(new[] { 3, 5 }, PmxIndexCopy.GetIndices());
        }

        [Fact]
        public void UVMorph_SplitByVertex_KeepsItsUVOffsets()
        {
            var pmx = new PmxS();
            for (int i = 0; i < 2; i++) pmx.VertexList.Add(new PmxVertex());
            var uv = new PmxMorph { Name = "uv", Kind = PmxMorph.OffsetKind.UV };
            uv.OffsetList.Add(new PmxUVMorph(0, new Vector4(0.5f, 0, 0, 0)));
            uv.OffsetList.Add(new PmxUVMorph(1, new Vector4(0, 0.5f, 0, 0)));
            pmx.MorphList.Add(uv);

            Assert.True(CE.SplitMorphFromVertex(pmx, 0, new[] { 1 }));
            Assert.Equal(0, ((PmxUVMorph)pmx.MorphList[0].OffsetList.Single()).Index);
            var has = (PmxUVMorph)pmx.MorphList[1].OffsetList.Single();
            Assert.Equal(1, has.Index);
            Assert.Equal(new Vector4(0, 0.5f, 0, 0), has.Offset);
        }

        [Fact]
        public void FlipMorphs_JoinedWithASharedMorph_KeepOneEntryForIt()
        {
            var pmx = new PmxS();
            for (int i = 0; i < 3; i++) pmx.MorphList.Add(new PmxMorph { Name = "v" + i, Kind = PmxMorph.OffsetKind.Vertex });
            var f1 = new PmxMorph { Name = "f1", Kind = PmxMorph.OffsetKind.Flip };
            f1.OffsetList.Add(new PmxGroupMorph { Index = 0, Ratio = 1 });
            f1.OffsetList.Add(new PmxGroupMorph { Index = 1, Ratio = 1 });
            var f2 = new PmxMorph { Name = "f2", Kind = PmxMorph.OffsetKind.Flip };
            f2.OffsetList.Add(new PmxGroupMorph { Index = 1, Ratio = 0.5f });
            f2.OffsetList.Add(new PmxGroupMorph { Index = 2, Ratio = 1 });
            pmx.MorphList.Add(f1);
            pmx.MorphList.Add(f2);

            // f1 sits at 3 and f2 at 4. The two join into f1, and f2 leaves the list.
            Assert.Equal(1, CE.JoinMorph(pmx, new[] { 3, 4 }, true));
            Assert.Equal(new[] { "v0", "v1", "v2", "f1" }, pmx.MorphList.Select(x => x.Name));
            // v1 is in both flip morphs but ends up with one entry.
            Assert.Equal(new[] { 0, 1, 2 }, f1.OffsetList.Select(o => o.BaseIndex));
            // The shared entry keeps f1's ratio 1, not f2's 0.5.
            Assert.Equal(1f, ((PmxGroupMorph)f1.OffsetList[1]).Ratio);
        }

        /// <summary>
        /// Two selected triangles (0,1,2) and (1,3,2) border an unselected one (2,3,4) at vertices
        /// 2 and 3: separating only the outline gives each of those one copy, which both selected
        /// triangles share.
        /// </summary>
        [Fact]
        public void SeparateOutline_SelectedFacesSharingABorderVertex_ShareItsCopy()
        {
            var pmx = new PmxS();
            // Odd vertices get y = 1, so no three consecutive vertices lie on one line and none of
            // the faces is degenerate.
            for (int i = 0; i < 5; i++) pmx.VertexList.Add(new PmxVertex { Position = new Vector3(i, i % 2, 0) });
            pmx.FaceList.AddRange(new[] { 0, 1, 2, 1, 3, 2, 2, 3, 4 });

            // Entries 0-5 are the corners of the first two triangles in FaceList.
            CE.SeparateShareVertex(pmx, new[] { 0, 1, 2, 3, 4, 5 }, true);
            // 5 + 2: only border vertices 2 and 3 get one copy each.
            Assert.Equal(7, pmx.VertexList.Count);
            Assert.Equal(pmx.FaceList[2], pmx.FaceList[5]);
            Assert.NotEqual(2, pmx.FaceList[2]);
            // The unselected triangle keeps the original vertices.
            Assert.Equal(new[] { 2, 3, 4 }, pmx.FaceList.Skip(6));
        }

        [Fact]
        public void RepairedNormal_PointsLikeTheFaceNormal()
        {
            var pmx = new PmxS();
            pmx.VertexList.Add(new PmxVertex { Position = new Vector3(0, 0, 0), Normal = new Vector3(float.NaN, 0, 0) });
            pmx.VertexList.Add(new PmxVertex { Position = new Vector3(0, 1, 0) });
            pmx.VertexList.Add(new PmxVertex { Position = new Vector3(1, 0, 0) });
            pmx.FaceList.AddRange(new[] { 0, 1, 2 });

            CE.RepairInvalidVertexNormal(pmx, new System.Collections.Generic.List<int> { 0 });
            Vector3 face = CE.GetVertexNormals_FaceAverage(pmx)[0];
            face.Normalize();
            // Exact equality holds only if the repaired normal is the normalized face average.
            Assert.Equal(face, pmx.VertexList[0].Normal);
        }
    }
}
