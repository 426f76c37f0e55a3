/*
 * Builds small PmxS models by hand, runs them through TransformModel and its helpers, and checks
 * the results against numbers worked out from the geometry. The order in each test is to set a
 * pose or IK goal, transform the bones, and then transform the vertices. Anchors gather the
 * vertices inside their shapes, and the anchor manager writes weights and reloads anchors from
 * SkeletonData. No test shares a model with another.
 */
using System;
using System.Linq;
using PmxLib;
using SlimDX;
using Xunit;

namespace PmxEditor.Tests
{
    /// <summary>
    /// Posing a model through the editor's TransformModel: a VPD pose moves the vertices as their
    /// weights say, an IK chain reaches its goal within its angle limits, and weight anchors take
    /// the vertices inside their shapes.
    /// </summary>
    public class TransformTests
    {
        /// <summary>
        /// Passes when the Euclidean distance is under eps, so a small error in any axis is
        /// allowed; the message prints both vectors.
        /// </summary>
        static void Near(Vector3 expected, Vector3 actual, float eps = 1e-4f)
        {
            Assert.True(Vector3.Distance(expected, actual) < eps, "expected " + expected + " got " + actual);
        }

        /// <summary>
        /// boneWeight holds flat (bone, weight) pairs that fill the Weight slots in order: (0,
        /// 0.5f, 1, 0.5f) gives bone 0 at 0.5 in slot 0 and bone 1 at 0.5 in slot 1. Length / 2
        /// rounds down, so an odd trailing value is ignored.
        /// </summary>
        static PmxVertex Vertex(PmxVertex.DeformType deform, Vector3 pos, params float[] boneWeight)
        {
            var v = new PmxVertex { Position = pos, Normal = new Vector3(1, 0, 0), Deform = deform };
            for (int i = 0; i < boneWeight.Length / 2; i++)
            {
                v.Weight[i].Bone = (int)boneWeight[i * 2];
                v.Weight[i].Value = boneWeight[i * 2 + 1];
            }
            return v;
        }

        [Fact]
        public void VpdPose_MovesVerticesByTheirWeights()
        {
            var pmx = new PmxS();
            pmx.BoneList.Add(new PmxBone { Name = "root", Position = Vector3.Zero, Parent = -1 });
            pmx.BoneList.Add(new PmxBone { Name = "arm", Position = new Vector3(0, 1, 0), Parent = 0 });
            var p = new Vector3(1, 1, 0);
            // All five vertices start at (1, 1, 0): 0 fully on arm, 1 half on root and half on
            // arm, 2 fully on root, 3 a QDEF on arm, and 4 an SDEF split like vertex 1 with C0 at
            // the arm's joint.
            pmx.VertexList.Add(Vertex(PmxVertex.DeformType.BDEF1, p, 1, 1));
            pmx.VertexList.Add(Vertex(PmxVertex.DeformType.BDEF2, p, 0, 0.5f, 1, 0.5f));
            pmx.VertexList.Add(Vertex(PmxVertex.DeformType.BDEF1, p, 0, 1));
            pmx.VertexList.Add(Vertex(PmxVertex.DeformType.QDEF, p, 1, 1));
            var sdef = Vertex(PmxVertex.DeformType.SDEF, p, 0, 0.5f, 1, 0.5f);
            sdef.C0 = new Vector3(0, 1, 0);
            pmx.VertexList.Add(sdef);

            var tm = new TransformModel(pmx);
            var vpd = new Vpd();
            // The arm turns 90° about Z around its own position (0, 1, 0). The offset (1, 0, 0)
            // becomes (0, 1, 0), so a vertex fully on arm lands at (0, 2, 0), and its normal (1,
            // 0, 0) becomes (0, 1, 0).
            vpd.PoseList.Add(new Vpd.PoseData("arm", Quaternion.RotationAxis(Vector3.UnitZ, (float)Math.PI / 2), Vector3.Zero));
            new VpdTransform(pmx, tm).SetVpd(vpd);
            tm.TransformBone(false);

            var posed = pmx.VertexList.Select(v => v.Clone()).ToList();
            tm.TransformPosition(posed, pmx.VertexList);
            Near(new Vector3(0, 2, 0), posed[0].Position);        // turned 90° about the arm bone
            // (0.5, 1.5, 0) is the mean of the root's (1, 1, 0) and the arm's (0, 2, 0).
            Near(new Vector3(0.5f, 1.5f, 0), posed[1].Position);  // half of each bone
            Near(p, posed[2].Position);                           // root bone only: stays
            Near(new Vector3(0, 2, 0), posed[3].Position);        // QDEF, copied back by its index
            Near(new Vector3(0, 1, 0), posed[0].Normal);

            // SDEF keeps the distance to C0 and turns half way (45°), where BDEF2 shortens it.
            Assert.Equal(new[] { 4 }, tm.SDEFVertex.Select(s => s.Index).ToArray());
            Assert.Equal(new[] { -1, -1, -1, 0, -1 }, tm.QDEFVertexTable);
            tm.TransformPosition_SDEF(pmx.VertexList);
            // SDEF trace: the offset from C0 (0, 1, 0) is (1, 0, 0). Turned 45° it becomes (h, h,
            // 0) with h = √0.5, so the vertex lands at (h, 1 + h, 0) and stays 1 from C0, while
            // BDEF2's (0.5, 1.5, 0) is only √0.5 away.
            float h = (float)Math.Sqrt(0.5);
            Near(new Vector3(h, 1 + h, 0), tm.SDEFVertex[0].Position);
        }

        [Fact]
        public void IKChain_ReachesGoal_KneeKeepsItsLimit()
        {
            var pmx = new PmxS();
            // A straight leg down the Y axis: hip at 4, knee at 2, ankle at 0, each bone a child
            // of the one above it.
            pmx.BoneList.Add(new PmxBone { Name = "hip", Position = new Vector3(0, 4, 0), Parent = -1 });
            pmx.BoneList.Add(new PmxBone { Name = "knee", Position = new Vector3(0, 2, 0), Parent = 0 });
            pmx.BoneList.Add(new PmxBone { Name = "ankle", Position = Vector3.Zero, Parent = 1 });
            var ik = new PmxBone { Name = "ik", Position = Vector3.Zero, Parent = -1 };
            ik.SetFlag(PmxBone.BoneFlags.IK, true);
            // The IK bone moves the ankle (bone 2). Its links run from the knee up to the hip, and
            // only the knee is limited: X lies between -π and -0.01, with Y and Z held at 0.
            ik.IK.Target = 2;
            ik.IK.LoopCount = 40;
            ik.IK.Angle = 1.0f;
            ik.IK.LinkList.Add(new PmxIK.IKLink { Bone = 1, IsLimit = true, Low = new Vector3(-(float)Math.PI, 0, 0), High = new Vector3(-0.01f, 0, 0) });
            ik.IK.LinkList.Add(new PmxIK.IKLink { Bone = 0 });
            pmx.BoneList.Add(ik);

            var tm = new TransformModel(pmx);
            Assert.True(tm[1].IsIKLink && tm[0].IsIKLink && !tm[2].IsIKLink);
            // The goal (0, 1, -1) is √10 ≈ 3.16 from the hip, less than the 4 of the straight leg,
            // so the ankle can reach it only with the knee bent.
            tm[3].Translation = new Vector3(0, 1, -1);
            tm[0].Rotation = Quaternion.RotationAxis(Vector3.UnitY, 1.0f);  // the hip's own turn stays under the IK turn
            tm.TransformBone(false);

            Near(new Vector3(0, 1, -1), tm[2].GetTransformedBonePosition(), 1e-3f);
            Near(new Vector3(0, 4, 0), tm[0].GetTransformedBonePosition());
            // The knee bends about its X axis only, and by at least the limit's 0.01.
            var knee = Matrix.RotationQuaternion(tm[1].LocalRotationForIKLink * tm[1].IKRotation);
            var e = CMath.MatrixToEuler_ZXY0(ref knee);
            Assert.InRange(e.X, -(float)Math.PI, -0.01f);
            Assert.InRange(e.Y, -1e-4f, 1e-4f);
            Assert.InRange(e.Z, -1e-4f, 1e-4f);

            // Disabled, the chain stays at rest.
            tm[3].IK.Enable = false;
            // Clears the turns that the solve above left on both links, so the ankle's place comes
            // from the disabled run alone. The hip's own Y turn stays, but the ankle lies on the
            // hip's vertical axis and remains at (0, 0, 0).
            tm[0].IKRotation = tm[1].IKRotation = Quaternion.Identity;
            tm.TransformBone(false);
            Near(Vector3.Zero, tm[2].GetTransformedBonePosition());
        }

        [Fact]
        public void Anchors_TakeTheVerticesInsideTheirShapes()
        {
            var pmx = new PmxS();
            var pts = new[] {
                new Vector3(0, 2, 0.9f),   // 0: capsule body
                new Vector3(0, -0.9f, 0),  // 1: capsule lower cap
                new Vector3(0, 2, 1.1f),   // 2: just outside the capsule
                new Vector3(5, 5, 0),      // 3: on the slanted box's axis
                new Vector3(2, 8, 0),      // 4: inside the slanted box's bounds, far from its axis
                new Vector3(0.5f, 9, 0.5f),// 5: upright box
            };
            foreach (var q in pts) pmx.VertexList.Add(new PmxVertex { Position = q });

            var sphere = new SphereAnchor(pmx, new[] { new Vector3(0, 2, 0), new Vector3(0, 2, 1) });
            // Vertex 0 is 0.9 off the axis from (0, 0, 0) to (0, 4, 0), and vertex 1 is 0.9 below
            // its lower end; both are taken. Vertex 2, 1.1 off the axis, is not.
            var capsule = new CapsuleAnchor(pmx, new[] { Vector3.Zero, new Vector3(0, 4, 0), new Vector3(0, 5, 0) });
            var upright = new CubeAnchor(pmx, CubeAnchor.GetPosFromAxis(new Vector3(0, 10, 0), Vector3.Zero, 1));
            // Vertex 4 (2, 8, 0) lies within the 0..10 range of this box's axis in both x and y.
            // It is |2 − 8| / √2 ≈ 4.24 from the line y = x, though, so it stays out: the box
            // follows its axis, not the world axes.
            var slanted = new CubeAnchor(pmx, CubeAnchor.GetPosFromAxis(new Vector3(10, 10, 0), Vector3.Zero, 1));
            foreach (var a in new Anchor[] { sphere, capsule, upright, slanted }) a.UpdateVertexState();

            Assert.Equal(new[] { 0 }, sphere.VertexList);
            Assert.Equal(new[] { 0, 1 }, capsule.VertexList);
            Assert.Equal(new[] { 0, 5 }, upright.VertexList);
            Assert.Equal(new[] { 3 }, slanted.VertexList);
        }

        [Fact]
        public void AnchorMask_MaterialsSharingAVertex_TakeItOnce()
        {
            var pmx = new PmxS();
            // FaceCount counts FaceList entries, so each material owns one triangle. m0 uses
            // vertices 0, 1, 2 and m1 uses 1, 3, 2, so the two share vertices 1 and 2.
            for (int i = 0; i < 4; i++) pmx.VertexList.Add(new PmxVertex { Position = new Vector3(0, 2, 0) });
            pmx.FaceList.AddRange(new[] { 0, 1, 2, 1, 3, 2 });
            pmx.MaterialList.Add(new PmxMaterial { Name = "m0", FaceCount = 3 });
            pmx.MaterialList.Add(new PmxMaterial { Name = "m1", FaceCount = 3 });
            var sphere = new SphereAnchor(pmx, new[] { new Vector3(0, 2, 0), new Vector3(0, 2, 1) });
            sphere.MaskMaterialList.AddRange(new[] { 0, 1 });

            sphere.UpdateVertexState();
            Assert.Equal(new[] { 0, 1, 2, 3 }, sphere.VertexList);
        }

        [Fact]
        public void BoneKeys_AddedOutOfOrder_InterpolateAfterNormalize()
        {
            var keys = new VmdBoneKeyList();
            keys.Add(new VmdBoneKey { FrameIndex = 10, Position = new Vector3(10, 0, 0) });
            keys.Add(new VmdBoneKey { FrameIndex = 0, Position = Vector3.Zero });
            keys.Normalize();

            Vector3 pos;
            Quaternion rot;
            // Frame 5 is halfway between the keys at frames 0 and 10, and x comes out at 5.
            keys.GetPose(5, out pos, out rot);
            Near(new Vector3(5, 0, 0), pos);
        }

        /// <summary>Three sphere anchors of bones 0..2 around one vertex, with the given radii.</summary>
        static PmxS ThreeAnchors(AnchorGuideType guide, params float[] radii)
        {
            var pmx = new PmxS();
            pmx.InitializeSkeleton();
            var p = new Vector3(0, 1, 0);
            pmx.VertexList.Add(Vertex(PmxVertex.DeformType.BDEF1, p, 0, 1));
            for (int i = 0; i < radii.Length; i++)
            {
                pmx.BoneList.Add(new PmxBone { Name = "b" + i, Position = new Vector3(i, 0, 0), Parent = i - 1 });
                // Each sphere's first point is the vertex itself and its second lies radii[i]
                // above it. Anchor i is bound to bone i, and every anchor asks for BDEF2.
                var a = new SphereAnchor(pmx, new[] { p, p + new Vector3(0, radii[i], 0) }) { Bone = i, WeightMode = PmxVertex.DeformType.BDEF2, GuideType = guide };
                pmx.Skeleton.AnchorManager.AnchorList.Add(a);
            }
            return pmx;
        }

        [Fact]
        public void AnchorWeights_DistanceGuides_EachBoneGetsItsOwnAnchorsShare()
        {
            // At the center the distance guide gives each anchor its radius: 3, 1 and 2. BDEF2
            // keeps two of them, each on its own anchor's bone.
            float[] radii = { 3, 1, 2 };
            var pmx = ThreeAnchors(AnchorGuideType.Distance, radii);
            pmx.Skeleton.AnchorManager.WeightToVertex(pmx, new[] { 0, 1, 2 });

            var v = pmx.VertexList[0];
            Assert.Equal(PmxVertex.DeformType.BDEF2, v.Deform);
            // Whichever two bones are kept, the first weight is its anchor's radius over the sum
            // of the two radii. Keeping bones 0 and 2 gives 3 / (3 + 2) = 0.6 for bone 0.
            float sum = radii[v.Weight[0].Bone] + radii[v.Weight[1].Bone];
            Assert.NotEqual(v.Weight[0].Bone, v.Weight[1].Bone);
            Assert.InRange(v.Weight[0].Value, radii[v.Weight[0].Bone] / sum - 1e-4f, radii[v.Weight[0].Bone] / sum + 1e-4f);
        }

        [Fact]
        public void AnchorWeights_ThreeUnguidedBdef2Anchors_SplitTheVertexOverTwoBones()
        {
            var pmx = ThreeAnchors(AnchorGuideType.None, 1, 1, 1);
            pmx.Skeleton.AnchorManager.WeightToVertex(pmx, new[] { 0, 1, 2 });

            var v = pmx.VertexList[0];
            Assert.Equal(PmxVertex.DeformType.BDEF2, v.Deform);
            // With three equal shares, the two bones kept are 0 and 1, in either slot order.
            Assert.Equal(new[] { 0, 1 }, new[] { v.Weight[0].Bone, v.Weight[1].Bone }.OrderBy(b => b));
            Assert.Equal(0.5f, v.Weight[0].Value, 4);
        }

        [Fact]
        public void SkeletonAnchors_LoadedBesideKeptOnes_LinkTheirOwnParents()
        {
            var src = new PmxS();
            src.InitializeSkeleton();
            var am = src.Skeleton.AnchorManager;
            am.AnchorList.Add(new SphereAnchor(src, new[] { Vector3.Zero, Vector3.UnitY }) { Name = "p" });
            am.AnchorList.Add(new SphereAnchor(src, new[] { Vector3.Zero, Vector3.UnitY }) { Name = "c", ParentAnchor = 0 });
            var data = new SkeletonData();
            data.SetData_Anchor(src);

            var pmx = new PmxS();
            pmx.InitializeSkeleton();
            pmx.Skeleton.AnchorManager.AnchorList.Add(new SphereAnchor(pmx, new[] { Vector3.Zero, Vector3.UnitY }) { Name = "x" });
            // The loaded anchors follow the kept one, so c's parent index 0 from the source
            // becomes 1, where p now sits; p itself has no parent.
            data.LoadAnchorToPmx(pmx, false);

            var list = pmx.Skeleton.AnchorManager.AnchorList;
            Assert.Equal(new[] { "x", "p", "c" }, list.Select(a => a.Name));
            Assert.Equal(new[] { -1, -1, 1 }, list.Select(a => a.ParentAnchor));
        }
    }
}
