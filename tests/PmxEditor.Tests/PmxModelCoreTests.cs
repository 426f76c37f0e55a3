/*
 * Round-trip tests of the model core. A PMX model built in code is saved, loaded into PmxS and
 * saved again. A PMD model is written, read, converted to PMX and exported back byte for byte. A
 * PMX model goes to the CSV text form and is read back from it. BuildPmx and BuildPmd give each
 * test a fresh model, so one test's edits never reach another, and TempFile gives each file test
 * its own path, which its finally block deletes. Further tests cover a PMD reload from a shortened
 * file, an IK bone with no target, a cut text row, FromPmx keeping the skeleton, and multi-item
 * field copies.
 */
using System;
using System.IO;
using System.Linq;
using PmxLib;
using SlimDX;
using Xunit;

namespace PmxEditor.Tests
{
    /// <summary>
    /// The editor's model core: PmxS file loading and saving, the old PMD format (MMD_Pmd and
    /// its records) with its conversion to and from PMX, the CSV text form of a model, and the
    /// field copies of a multi-item edit.
    /// </summary>
    public class PmxModelCoreTests
    {
        /// <summary>
        /// xUnit creates an instance of this class for each test, so the static constructor, and
        /// with it the one call to ProgramStart.Unlock, has run before any test body.
        /// </summary>
        static PmxModelCoreTests()
        {
            ProgramStart.Unlock();
        }

        static string TempFile(string ext)
        {
            // The "N" form of a new GUID is 32 hex digits without dashes, so repeated or parallel
            // runs never share a path; nothing is created on disk here.
            return Path.Combine(Path.GetTempPath(), "PmxModelCoreTests_" + Guid.NewGuid().ToString("N") + ext);
        }

        /// <summary>
        /// A small model: 4 weighted vertices, 2 faces of one material, center + leg chain with an
        /// IK bone, a vertex morph, a bone frame, two bodies and a joint.
        /// </summary>
        static PmxS BuildPmx()
        {
            var pmx = new PmxS();
            // Initialize leaves one bone at index 0, so the four named bones become indices 1 to
            // 4; the file test expects 5 bones, and BoneList[4] is the IK bone.
            pmx.Initialize();
            pmx.ModelInfo.ModelName = "モデル";
            pmx.ModelInfo.Comment = "コメント";
            for (int i = 0; i < 4; i++)
            {
                var v = new PmxVertex { Position = new Vector3(i, i * 2, 0), Normal = new Vector3(0, 0, -1), UV = new Vector2(i * 0.25f, 0.5f), EdgeScale = 1 };
                v.Deform = PmxVertex.DeformType.BDEF2;
                // The two BDEF2 weights, on bones 1 and 2, add up to 1 (0.75 + 0.25).
                v.Weight[0].Bone = 1; v.Weight[0].Value = 0.75f;
                v.Weight[1].Bone = 2; v.Weight[1].Value = 0.25f;
                pmx.VertexList.Add(v);
            }
            // Two triangles share the edge 1-2, and the six indices match the material's FaceCount
            // of 6.
            pmx.FaceList.AddRange(new[] { 0, 1, 2, 1, 3, 2 });
            pmx.MaterialList.Add(new PmxMaterial { Name = "材質", Diffuse = new Color4(1f, 0.8f, 0.6f, 0.4f), Power = 5, Tex = "tex.png", Toon = "toon01.bmp", FaceCount = 6 });
            string[] names = { "左足", "左ひざ", "左足首", "左足ＩＫ" };
            for (int i = 0; i < names.Length; i++)
            {
                // Parent i hangs each named bone on the one before it: bone 1 on 0, bone 2 on 1,
                // bone 3 on 2, while the IK bone (i == 3, index 4) hangs on bone 0; y steps down
                // 6, 4, 2, 0.
                var b = new PmxBone { Name = names[i], Parent = (i == 3) ? 0 : i, Position = new Vector3(1, 6 - 2 * i, 0) };
                b.SetFlag(PmxBone.BoneFlags.CanRotate | PmxBone.BoneFlags.Visible | PmxBone.BoneFlags.CanUserControl, true);
                pmx.BoneList.Add(b);
            }
            PmxBone ik = pmx.BoneList[4];
            ik.SetFlag(PmxBone.BoneFlags.IK | PmxBone.BoneFlags.CanTranslate, true);
            // Target 3 is the third named bone, and the links are listed as bone 2 then bone 1;
            // the text test checks this order after reading the model back.
            ik.IK.Target = 3;
            ik.IK.LoopCount = 40;
            ik.IK.Angle = 2;
            ik.IK.LinkList.Add(new PmxIK.IKLink { Bone = 2 });
            ik.IK.LinkList.Add(new PmxIK.IKLink { Bone = 1 });
            var morph = new PmxMorph { Name = "あ", Panel = 3, Kind = PmxMorph.OffsetKind.Vertex };
            morph.OffsetList.Add(new PmxVertexMorph { Index = 3, Offset = new Vector3(0, 1, 0) });
            pmx.MorphList.Add(morph);
            // Index 0 is the morph added just above, so the expression frame refers to it.
            pmx.ExpNode.ElementList.Add(new PmxNode.NodeElement { ElementType = PmxNode.ElementType.Morph, Index = 0 });
            var node = new PmxNode { Name = "足" };
            node.ElementList.Add(new PmxNode.NodeElement { ElementType = PmxNode.ElementType.Bone, Index = 1 });
            node.ElementList.Add(new PmxNode.NodeElement { ElementType = PmxNode.ElementType.Bone, Index = 4 });
            pmx.NodeList.Add(node);
            pmx.BodyList.Add(new PmxBody { Name = "剛体", Bone = 2, Group = 3, BoxType = PmxBody.BoxKind.Capsule, BoxSize = new Vector3(1, 2, 0), Position = new Vector3(1.5f, 4, 0), Mass = 2, Mode = PmxBody.ModeType.Dynamic });
            // Group, BoxType and Mode are left at their defaults, unlike the first body.
            pmx.BodyList.Add(new PmxBody { Name = "剛体2", Bone = 3, Position = new Vector3(1, 2, 0), Mass = 1 });
            pmx.JointList.Add(new PmxJoint { Name = "J", BodyA = 0, BodyB = 1, Position = new Vector3(1, 3, 0), Limit_MoveLow = new Vector3(-1, -1, -1), SpConst_Rotate = new Vector3(10, 0, 0) });
            return pmx;
        }

        /// <summary>
        /// The same kind of model in the old format, with each bone's kind as PMX export gives it
        /// back, bodies on a bone and on none (then placed from bone 0) and English names.
        /// </summary>
        static MMD_Pmd BuildPmd()
        {
            var pmd = new MMD_Pmd();
            // As in BuildPmx, Initialize leaves a bone at index 0, whose position is set below, so
            // the named bones again take indices 1 to 4.
            pmd.Initialize();
            pmd.Header.ModelName = "テスト";
            pmd.Header.Comment = "コメント";
            pmd.Header.ModelNameE = "test";
            pmd.EnglishFlag = true;
            for (int i = 0; i < 4; i++)
            {
                var v = new PMD_Vertex { Position = new Vector3(i, i * 2, 0), Normal = new Vector3(0, 0, -1), UV = new Vector2(i * 0.25f, 0.5f), Weight = 70 };
                // Bone[0] alternates 1, 2, 1, 2 through i % 2, and Bone[1] is 3 for every vertex.
                v.Bone[0] = 1 + i % 2;
                v.Bone[1] = 3;
                pmd.VertexList.Add(v);
            }
            pmd.FaceList.AddRange(new[] { 0, 1, 2, 1, 3, 2 });
            pmd.MaterialList.Add(new PMD_Material { Diffuse = new Color4(1f, 0.8f, 0.6f, 0.4f), Shininess = 5, ToonNo = 0, Edge = true, FaceVertexCount = 6, TextureFileName = "tex.bmp", SphereFileName = "s.spa", SphereMode = PMD_Material.SphereModeType.Add });
            pmd.BoneList[0].Position = new Vector3(0, 8, 0);
            string[] names = { "左足", "左ひざ", "左足首", "左足ＩＫ" };
            // The kinds must be the ones PMX export writes back (links, then the IK target, then
            // the IK bone), or the byte-for-byte export check in the conversion test fails.
            PMD_Bone.KindType[] kinds = { PMD_Bone.KindType.IKLink, PMD_Bone.KindType.IKLink, PMD_Bone.KindType.IKTo, PMD_Bone.KindType.IK };
            for (int i = 0; i < names.Length; i++)
            {
                // To is the next bone for the first two (bone 1 to 2, bone 2 to 3) and 0 for the
                // others.
                pmd.BoneList.Add(new PMD_Bone { Name = names[i], NameE = "b" + i, Parent = (i == 3) ? 0 : i, To = (i < 2) ? i + 2 : 0, Kind = kinds[i], Position = new Vector3(1, 6 - 2 * i, 0) });
            }
            // The conversion test expects this LimitOnce of 0.5 to come back as an Angle of 2.
            var ik = new PMD_IK { IK = 4, Target = 3, LoopCount = 40, LimitOnce = 0.5f };
            ik.LinkList.AddRange(new[] { 2, 1 });
            pmd.IKList.Add(ik);
            var a = new PMD_Skin { Name = "あ", NameE = "a", Category = 3 };
            a.VertexList.Add(new PMD_Skin.SkinVertex(3, new Vector3(0, 1, 0)));
            // The skin's second offset, on vertex 1, lets the conversion test check both the order
            // of the indices and a non-unit offset.
            a.VertexList.Add(new PMD_Skin.SkinVertex(1, new Vector3(0, 0.5f, 0)));
            var blink = new PMD_Skin { Name = "まばたき", NameE = "blink", Category = 2 };
            blink.VertexList.Add(new PMD_Skin.SkinVertex(2, new Vector3(0, -1, 0)));
            pmd.SkinList.Add(a);
            pmd.SkinList.Add(blink);
            // The expression frame lists the second skin before the first, and the converted
            // ExpNode must keep that order.
            pmd.FrameWindow.ExpressionList.AddRange(new[] { 1, 0 });
            var node = new PMD_FrameWindow.FrameNode { Name = "足", NameE = "leg" };
            node.BoneList.AddRange(new[] { 1, 2, 4 });
            pmd.FrameWindow.NodeList.Add(node);
            var body = new PMD_Body { Name = "剛体", Bone = 2, Group = 3, BoxType = PmxBody.BoxKind.Capsule, BoxSize = new Vector3(1, 2, 0), Position = new Vector3(1.5f, 4, 0), Rotation = new Vector3(0, 0, 1), Mass = 2, Friction = 0.3f, Mode = PmxBody.ModeType.Dynamic };
            // PassGroup flags 0 and 5 come out of the conversion as the text "1 6".
            body.PassGroup[0] = true;
            body.PassGroup[5] = true;
            pmd.BodyList.Add(body);
            // Bone -1 means no bone, so this body's stored place depends on bone 0 at (0, 8, 0);
            // the test expects (0, 9, 0) and Bone -1 back.
            pmd.BodyList.Add(new PMD_Body { Name = "剛体2", Bone = -1, Position = new Vector3(0, 9, 0), Mass = 1 });
            pmd.JointList.Add(new PMD_Joint { Name = "J", BodyA = 0, BodyB = 1, Position = new Vector3(1, 2, 3), Limit_MoveLow = new Vector3(-1, -1, -1), SpConst_Rotate = new Vector3(10, 0, 0) });
            return pmd;
        }

        static byte[] ToPmxBytes(Pmx pmx)
        {
            // Serializes to memory, so two models can be compared byte for byte without a file.
            using (var ms = new MemoryStream())
            {
                pmx.ToStream(ms);
                return ms.ToArray();
            }
        }

        [Fact]
        public void PmxFile_LoadedIntoPmxS_SavesBackUnchanged()
        {
            string path = TempFile(".pmx"), path2 = TempFile(".pmx");
            try
            {
                // The model is written, reloaded and written again; equal bytes show that loading
                // and saving add and lose nothing for this model.
                BuildPmx().ToFile(path);
                var loaded = new PmxS(path);
                Assert.Equal(0, loaded.LoadErrCount);
                Assert.Equal(5, loaded.BoneList.Count);
                loaded.ToFile(path2);
                Assert.Equal(File.ReadAllBytes(path), File.ReadAllBytes(path2));
            }
            finally
            {
                File.Delete(path);
                File.Delete(path2);
            }
        }

        [Fact]
        public void PmdFile_ConvertedToPmx_KeepsBonesIKMorphsBodiesAndJoints()
        {
            string path = TempFile(".pmd");
            try
            {
                BuildPmd().ToFile(path);
                // These bytes are kept for comparison with the PMD that PmxToPmd exports at the
                // end.
                byte[] file = File.ReadAllBytes(path);
                var pmd = new MMD_Pmd(path);
                Assert.Equal("テスト", pmd.Header.ModelName);
                Assert.Equal("b3", pmd.BoneList[4].NameE);
                PmxS pmx = PmxConvert.PmdToPmx(pmd);

                // Bone 0 comes back as センター with parent -1, ahead of the four named bones.
                Assert.Equal(new[] { "センター", "左足", "左ひざ", "左足首", "左足ＩＫ" }, pmx.BoneList.Select(b => b.Name));
                Assert.Equal(new[] { -1, 0, 1, 2, 0 }, pmx.BoneList.Select(b => b.Parent));
                // Bone 3 is at (1, 2, 0), as BuildPmd gives it: y = 6 - 2 * 2.
                Assert.Equal(new Vector3(1, 2, 0), pmx.BoneList[3].Position);
                PmxBone ik = pmx.BoneList[4];
                Assert.True(ik.GetFlag(PmxBone.BoneFlags.IK));
                Assert.Equal(3, ik.IK.Target);
                Assert.Equal(40, ik.IK.LoopCount);
                // LimitOnce 0.5 from BuildPmd arrives as an Angle of 2.
                Assert.Equal(2f, ik.IK.Angle);
                Assert.Equal(new[] { 2, 1 }, ik.IK.LinkList.Select(l => l.Bone));

                // Skins come back without the file's base skin, indexing model vertices.
                Assert.Equal(new[] { "あ", "まばたき" }, pmx.MorphList.Select(m => m.Name));
                Assert.Equal("blink", pmx.MorphList[1].NameE);
                var offsets = pmx.MorphList[0].OffsetList.Cast<PmxVertexMorph>().ToArray();
                Assert.Equal(new[] { 3, 1 }, offsets.Select(o => o.Index));
                Assert.Equal(new Vector3(0, 0.5f, 0), offsets[1].Offset);
                Assert.Equal(new[] { 1, 0 }, pmx.ExpNode.ElementList.Select(e => e.Index));
                Assert.Equal(new[] { 1, 2, 4 }, pmx.NodeList.Single(n => n.Name == "足").ElementList.Select(e => e.Index));

                // Body positions are stored relative to the bone (bone 0 without one) and come back
                // as model positions.
                Assert.Equal(new Vector3(1.5f, 4, 0), pmx.BodyList[0].Position);
                Assert.Equal(new Vector3(0, 9, 0), pmx.BodyList[1].Position);
                Assert.Equal(-1, pmx.BodyList[1].Bone);
                // The flags set at 0 and 5 print one-based.
                Assert.Equal("1 6", pmx.BodyList[0].PassGroup.ToText());
                Assert.Equal(PmxBody.BoxKind.Capsule, pmx.BodyList[0].BoxType);
                Assert.Equal(PmxBody.ModeType.Dynamic, pmx.BodyList[0].Mode);
                PmxJoint j = pmx.JointList.Single();
                Assert.Equal(new[] { 0, 1 }, new[] { j.BodyA, j.BodyB });
                Assert.Equal(new Vector3(1, 2, 3), j.Position);
                Assert.Equal(new Vector3(10, 0, 0), j.SpConst_Rotate);
                Assert.Equal("s.spa", pmx.MaterialList[0].Sphere);
                Assert.Equal("toon01.bmp", pmx.MaterialList[0].Toon);

                // Exporting the converted model gives the same file back.
                Assert.Equal(file, PmxConvert.PmxToPmd(pmx).ToBytes());

                // The old format inside a model stream is read by PmxS through the same conversion.
                using (var ms = new MemoryStream())
                {
                    // ToStreamEx writes the old format into the stream, and the position must go
                    // back to 0 before FromStream reads it from the start.
                    pmd.ToStreamEx(ms);
                    ms.Position = 0;
                    var fromStream = new PmxS();
                    fromStream.FromStream(ms, false);
                    // Matching bytes show that the stream path gives the same model as PmdToPmx.
                    Assert.Equal(ToPmxBytes(pmx), ToPmxBytes(fromStream));
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void TextForm_ReadBack_GivesTheSameModel()
        {
            PmxS pmx = BuildPmx();
            // The lines are compared after the round trip, so any field the text form writes but
            // does not read back would show up as a difference.
            var lines = PmxTextConvert.ToLineList(PmxObjectType.All, pmx);
            var back = new PmxS();
            PmxTextConvert.UpdateToPmx(back, lines.ToArray(), PmxObjectType.All);
            Assert.Equal(lines, PmxTextConvert.ToLineList(PmxObjectType.All, back));
            Assert.Equal(4, back.VertexList.Count);
            Assert.Equal(new[] { 2, 1 }, back.BoneList[4].IK.LinkList.Select(l => l.Bone));
        }

        [Fact]
        public void PmxToPmd_IKBoneWithoutTarget_StillConverts()
        {
            PmxS pmx = BuildPmx();
            // With Target -1, the IK entry is still written and bone 2 keeps its IKLink kind.
            pmx.BoneList[4].IK.Target = -1;
            MMD_Pmd pmd = PmxConvert.PmxToPmd(pmx);
            Assert.Single(pmd.IKList);
            Assert.Equal(PMD_Bone.KindType.IKLink, pmd.BoneList[2].Kind);
        }

        [Fact]
        public void PmdReload_FromAFileEndingAfterTheFrames_DropsTheOldBodiesAndJoints()
        {
            // This object holds two bodies before the reload, so empty lists afterwards show that
            // FromBytes clears them when the data ends early instead of keeping the old ones.
            var pmd = new MMD_Pmd(BuildPmd().ToBytes());
            Assert.Equal(2, pmd.BodyList.Count);

            var shortPmd = BuildPmd();
            // With EnglishFlag off, nothing English is written after the flag, so the file ends
            // with the flag, the toon names and the body and joint counts.
            shortPmd.EnglishFlag = false;
            shortPmd.BodyList.Clear();
            shortPmd.JointList.Clear();
            byte[] bytes = shortPmd.ToBytes();
            // Cut the English flag, the toon names and the two empty counts off the end.
            int tail = 1 + shortPmd.ToonNames.Sum(t => t.ByteCount) + 8;
            pmd.FromBytes(bytes.Take(bytes.Length - tail).ToArray(), 0);

            Assert.Empty(pmd.BodyList);
            Assert.Empty(pmd.JointList);
            Assert.False(pmd.EnglishFlag);
        }

        [Fact]
        public void TextForm_IKLinkRowWithoutLinkBone_IsSkipped_AndTheRestIsRead()
        {
            var lines = PmxTextConvert.ToLineList(PmxObjectType.All, BuildPmx()).ToArray();
            // Finds the first IKLink row, which holds the first link of BuildPmx's IK bone.
            int ix = Array.FindIndex(lines, l => l.StartsWith("IKLink,"));
            // Keeps only the first two comma fields, so the row loses its link bone field and
            // everything after it.
            lines[ix] = string.Join(",", lines[ix].Split(',').Take(2));
            var back = new PmxS();
            PmxTextConvert.UpdateToPmx(back, lines, PmxObjectType.All);
            // BuildPmx's links were 2 then 1, so dropping the cut row leaves only 1, and the
            // bodies after it are still read.
            Assert.Equal(new[] { 1 }, back.BoneList[4].IK.LinkList.Select(l => l.Bone));
            Assert.Equal(2, back.BodyList.Count);
        }

        [Fact]
        public void FromPmx_KeepsTheSkeleton_WithItsAnchorsOnThisModel()
        {
            var pmx = BuildPmx();
            // InitializeSkeleton has to run first, so that Skeleton and its AnchorManager exist
            // before an anchor is added.
            pmx.InitializeSkeleton();
            var anchor = new SphereAnchor(pmx, new[] { Vector3.Zero, new Vector3(0, 1, 0) });
            pmx.Skeleton.AnchorManager.AnchorList.Add(anchor);
            // FromPmx loads a separate fresh model, but the same anchor object must stay, now
            // pointing at this model.
            pmx.FromPmx(BuildPmx());
            Assert.Same(anchor, pmx.Skeleton.AnchorManager.AnchorList.Single());
            Assert.Same(pmx, anchor.Pmx);
        }

        [Fact]
        public void MultiItemEdit_TheFormsItemNamesCopyTheFieldTheyName()
        {
            // the names the main window's control table gives the soft body mass box and the
            // vertex's first weight bone box
            var softBody = new PmxSoftBody();
            // Only the field named by the item is copied from the second argument into the third.
            PmxEdit.UpdateItem_SoftBody(PmxEditItem.SoftBody_Core_Mass, new PmxSoftBody() { TotalMass = 3f }, softBody);
            var vertex = new PmxVertex();
            var src = new PmxVertex();
            src.Weight[0].Bone = 2;
            PmxEdit.UpdateItem_Vertex(PmxEditItem.Vertex_Bone0_Index, src, vertex);

            // TotalMass 3 and weight bone 2 both come from the source objects, so each item name
            // copied its own field.
            Assert.Equal(3f, softBody.TotalMass);
            Assert.Equal(2, vertex.Weight[0].Bone);
        }
    }
}
