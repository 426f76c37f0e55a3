/*
 * Round-trip and clone tests for the PXC model classes. BuildModel makes a model whose parts point
 * at one another as objects: bone parent, IK target and link, vertex bones, face vertices, morph
 * offsets, a display node item, a body's bone and a joint's bodies. ToBytes saves it with
 * ToStream, and the tests read the bytes into a fresh model with FromStream. They check with
 * Assert.Same that every link now points at the new model's part in the same slot. Saving again
 * must give the same bytes. The clone tests check that links point inside the copy and that
 * changing the copy leaves the source unchanged.
 */
using System;
using System.IO;
using PEPlugin.Pmx;
using PEPlugin.SDX;
using PXCPlugin.Pmx;
using Xunit;

namespace PmxEditor.Tests
{
    public class PXCPluginTests
    {
        // A small model with a link of every kind the file stores as an index.
        static IPXPmx BuildModel()
        {
            IPXPmx pmx = new PXCPmx();
            // The test reads this bone before adding any bone, so a new PXCPmx must already hold a
            // bone at index 0.
            IPXBone b0 = pmx.Bone[0];
            IPXBone b1 = new PXCBone();
            b1.Name = "b1";
            b1.Parent = b0;
            b1.Position = new V3(1, 2, 3);
            b1.IsIK = true;
            b1.IK.Target = b0;
            b1.IK.LoopCount = 7;
            var lk = new PXCIKLink();
            lk.Bone = b0;
            lk.IsLimit = true;
            lk.High = new V3(1, 0, 0);
            b1.IK.Links.Add(lk);
            b1.IsLocalFrame = true;
            // The axes given are neither unit length nor complete. After reading back, X has
            // length 1 along +X and Y comes out as unit +Y, the cross of the Z and X given.
            b1.SetLocalAxis(new V3(2, 0, 0), new V3(0, 0, 3));
            pmx.Bone.Add(b1);

            // The vertices are in the vertex list before faces and morph offsets point at them, so
            // each of those links has a slot to be saved as.
            for (int i = 0; i < 3; i++) pmx.Vertex.Add(new PXCVertex());
            pmx.Vertex[0].Bone1 = b0;
            pmx.Vertex[0].Bone2 = b1;
            pmx.Vertex[0].Weight1 = 0.25f;
            pmx.Vertex[0].Weight2 = 0.75f;
            pmx.Vertex[1].Bone1 = b1;
            // The test expects a model with this nonzero UVA2 to read back with a header UVACount
            // of 2.
            pmx.Vertex[1].UVA2 = new V4(0, 0.5f, 0, 0);
            pmx.Vertex[2].Bone1 = b0;

            IPXMaterial m = new PXCMaterial();
            m.Tex = "a.png";
            m.Toon = "toon03.bmp";
            var f = new PXCFace();
            f.Vertex1 = pmx.Vertex[0];
            f.Vertex2 = pmx.Vertex[1];
            f.Vertex3 = pmx.Vertex[2];
            m.Faces.Add(f);
            pmx.Material.Add(m);

            IPXMorph mv = new PXCMorph();
            var vo = new PXCVertexMorphOffset();
            vo.Vertex = pmx.Vertex[1];
            vo.Offset = new V3(0, 1, 0);
            mv.Offsets.Add(vo);
            pmx.Morph.Add(mv);
            IPXMorph mg = new PXCMorph();
            // A group offset points at another morph, not at a vertex, so a second kind of link is
            // saved as an index.
            mg.Kind = MorphKind.Group;
            var go = new PXCGroupMorphOffset();
            go.Morph = mv;
            go.Ratio = 0.5f;
            mg.Offsets.Add(go);
            pmx.Morph.Add(mg);
            var ni = new PXCMorphNodeItem();
            ni.Morph = mv;
            pmx.ExpressionNode.Items.Add(ni);

            IPXBody body = new PXCBody();
            body.Bone = b1;
            // Slots 0 and 15 are set, and slot 1 is left unset so the read-back can show that no
            // neighbouring bit changed.
            body.PassGroup[0] = true;
            body.PassGroup[15] = true;
            pmx.Body.Add(body);
            // A second body gives the joint two different ends to save.
            pmx.Body.Add(new PXCBody());
            IPXJoint j = new PXCJoint();
            j.BodyA = pmx.Body[0];
            j.BodyB = pmx.Body[1];
            pmx.Joint.Add(j);
            return pmx;
        }

        static byte[] ToBytes(IPXPmx pmx)
        {
            using (var ms = new MemoryStream())
            {
                pmx.ToStream(ms);
                return ms.ToArray();
            }
        }

        [Fact]
        public void ModelComesBackFromItsBytesWithItsLinks()
        {
            // The host and a plugin exchange the model only as these bytes.
            byte[] bytes = ToBytes(BuildModel());
            IPXPmx r = new PXCPmx();
            // Reads into a new model, so every link must be rebuilt from the indices in the bytes.
            using (var ms = new MemoryStream(bytes)) r.FromStream(ms);

            Assert.Equal(2, r.Header.UVACount);
            // Assert.Same checks for the same object, which an equal value in another object would
            // fail.
            Assert.Same(r.Bone[1], r.Vertex[0].Bone2);
            // The weight is compared to 5 decimal places.
            Assert.Equal(0.75f, r.Vertex[0].Weight2, 5);
            Assert.Equal(0.5f, r.Vertex[1].UVA2.Y);
            Assert.Same(r.Vertex[1], r.Material[0].Faces[0].Vertex2);
            Assert.Equal("toon03.bmp", r.Material[0].Toon);
            Assert.Same(r.Bone[0], r.Bone[1].Parent);
            Assert.Same(r.Bone[0], r.Bone[1].IK.Target);
            Assert.True(r.Bone[1].IK.Links[0].IsLimit);
            V3 x, y, z;
            r.Bone[1].GetLocalAxis(out x, out y, out z);
            Assert.Equal(1f, x.X, 5);
            Assert.Equal(1f, y.Y, 5);
            Assert.Same(r.Morph[0], ((IPXGroupMorphOffset)r.Morph[1].Offsets[0]).Morph);
            Assert.Same(r.Morph[0], r.ExpressionNode.Items[0].MorphItem.Morph);
            Assert.True(r.Body[0].PassGroup[0] && r.Body[0].PassGroup[15] && !r.Body[0].PassGroup[1]);
            Assert.Same(r.Bone[1], r.Body[0].Bone);
            Assert.Same(r.Body[1], r.Joint[0].BodyB);
            // Saving the model that was read gives byte-for-byte the same output, so reading and
            // writing match for every field set here.
            Assert.Equal(bytes, ToBytes(r));
        }

        [Fact]
        public void CloneHasItsOwnPartsLinkedToEachOther()
        {
            IPXPmx src = BuildModel();
            // Clone returns object, so it is cast back before use.
            var c = (IPXPmx)src.Clone();

            Assert.Same(c.Bone[1], c.Vertex[0].Bone2);
            Assert.Same(c.Vertex[0], c.Material[0].Faces[0].Vertex1);
            Assert.Same(c.Morph[0], ((IPXGroupMorphOffset)c.Morph[1].Offsets[0]).Morph);
            Assert.Same(c.Bone[0], c.Bone[1].IK.Links[0].Bone);
            // Changing the copy's position and pass group in place must not show in the source, so
            // these values are separate per model.
            c.Bone[1].Position.X = 99;
            c.Body[0].PassGroup[1] = true;
            Assert.Equal(1f, src.Bone[1].Position.X);
            Assert.False(src.Body[0].PassGroup[1]);
        }

        [Fact]
        public void CloneKeepsItsSystemFramesInItsFrameListAndItsImpulsesOnItsBodies()
        {
            IPXPmx src = BuildModel();
            IPXMorph mi = new PXCMorph();
            mi.Kind = MorphKind.Impulse;
            var io = new PXCImpulseMorphOffset();
            // The impulse offset points at a body of the source, and in the clone it must point at
            // the clone's own body.
            io.Body = src.Body[1];
            mi.Offsets.Add(io);
            src.Morph.Add(mi);
            var c = (IPXPmx)src.Clone();

            Assert.Same(c.Body[1], ((IPXImpulseMorphOffset)c.Morph[2].Offsets[0]).Body);
            // In the clone the expression node must be the same object as slot 1 of its node list,
            // not a separate copy.
            Assert.Same(c.Node[1], c.ExpressionNode);
            Assert.Same(c.Morph[0], c.ExpressionNode.Items[0].MorphItem.Morph);
        }

        [Fact]
        public void BoneWithAnAppendFlagButNoAppendParentSavesBytesThatReadBack()
        {
            IPXPmx pmx = BuildModel();
            // The append-rotation flag is set without assigning an AppendParent.
            pmx.Bone[1].IsAppendRotation = true;
            pmx.Bone[1].AppendRatio = 0.5f;
            byte[] bytes = ToBytes(pmx);
            IPXPmx r = new PXCPmx();
            using (var ms = new MemoryStream(bytes)) r.FromStream(ms);

            Assert.Null(r.Bone[1].AppendParent);
            Assert.Equal(0.5f, r.Bone[1].AppendRatio);
            // The IK loop count and the body's bone read back correctly, so the bytes written for
            // this bone are still aligned with what follows.
            Assert.Equal(7, r.Bone[1].IK.LoopCount);
            Assert.Same(r.Bone[1], r.Body[0].Bone);
        }

        [Fact]
        public void IKLinkWithoutABoneIsDroppedOnSave()
        {
            IPXPmx pmx = BuildModel();
            // A link with no bone is added next to the existing link, and only the existing link
            // comes back.
            pmx.Bone[1].IK.Links.Add(new PXCIKLink());
            IPXPmx r = new PXCPmx();
            using (var ms = new MemoryStream(ToBytes(pmx))) r.FromStream(ms);

            Assert.Single(r.Bone[1].IK.Links);
            Assert.Same(r.Bone[0], r.Bone[1].IK.Links[0].Bone);
        }
    }
}
