/*
 * Round-trips a PMX model holding every kind of element through the file and stream writers and
 * checks that nothing changes. Build assembles the model, with a switch for the 2.1-only parts and
 * padding counts that push each list past the sizes where index widths grow. Write and Read wrap
 * ToStream and FromStream on a MemoryStream, and Read also requires that the whole buffer is
 * consumed without load errors. Diff walks both models by reflection and returns the path of the
 * first mismatch, so a failing assertion names the field. Pmx.SaveVersion is static and shared by
 * all tests, so each test that sets it puts Auto back in a finally block.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using PmxLib;
using SlimDX;
using Xunit;

namespace PmxEditor.Tests
{
    public class PmxFileTests
    {
        #region model

        /// <summary>
        /// A model with every element kind; v21 adds the 2.1 parts (QDEF, flip and impulse
        /// morphs, joint kind, 2.1 material flags, soft body). pad adds plain elements to every
        /// list, one texture per padding material, to push the index widths up.
        /// </summary>
        static Pmx Build(bool v21, int padVertex = 0, int padOther = 0, PmxElementFormat.StringEncType enc = PmxElementFormat.StringEncType.UTF16)
        {
            var pmx = new Pmx();
            pmx.Header.Ver = v21 ? 2.1f : 2.0f;
            pmx.Header.ElementFormat.StringEnc = enc;
            // Two additional UVs in the header match the UVA[0] and UVA[1] values that vtx fills
            // in on every vertex, padding vertices included.
            pmx.Header.ElementFormat.UVACount = 2;
            pmx.ModelInfo.ModelName = "モデル";
            pmx.ModelInfo.ModelNameE = "model";
            pmx.ModelInfo.Comment = "コメント\r\n2行目";
            pmx.ModelInfo.CommentE = "comment";

            // Vertex i gets position (i, i/2, -i), so vertices differ by position; vtx(5 + i)
            // below continues the numbering after the five deform samples.
            Func<int, PmxVertex> vtx = i =>
            {
                var v = new PmxVertex { Position = new Vector3(i, i * 0.5f, -i), Normal = new Vector3(0, 1, 0), UV = new Vector2(0.25f, 0.75f), EdgeScale = 0.5f };
                v.UVA[0] = new Vector4(1, 2, 3, 4);
                v.UVA[1] = new Vector4(-1, -2, -3, -4);
                return v;
            };
            var bdef1 = vtx(0);
            bdef1.Weight[0].Bone = 1;
            var bdef2 = vtx(1);
            bdef2.Deform = PmxVertex.DeformType.BDEF2;
            bdef2.Weight[0] = new PmxVertex.BoneWeight { Bone = 1, Value = 0.25f };
            bdef2.Weight[1] = new PmxVertex.BoneWeight { Bone = 2, Value = 0.75f };
            var bdef4 = vtx(2);
            bdef4.Deform = PmxVertex.DeformType.BDEF4;
            for (int k = 0; k < 4; k++) bdef4.Weight[k] = new PmxVertex.BoneWeight { Bone = k, Value = 0.25f };
            var sdef = vtx(3);
            sdef.Deform = PmxVertex.DeformType.SDEF;
            sdef.SDEF = true;
            sdef.Weight[0] = new PmxVertex.BoneWeight { Bone = 1, Value = 0.5f };
            sdef.Weight[1] = new PmxVertex.BoneWeight { Bone = 2, Value = 0.5f };
            sdef.C0 = new Vector3(1, 2, 3);
            sdef.SetSDEF_RV(new Vector3(0, 1, 0), new Vector3(0, 0, 1));
            var qdef = vtx(4);
            if (v21)
            {
                qdef.Deform = PmxVertex.DeformType.QDEF;
                // Bones 3 down to 0 get weights 0.125, 0.25, 0.375 and 0.5 (k = 0 gives bone 3 at
                // 0.125). Under 2.0 this vertex keeps the deform type and weights that vtx gave
                // it, and a 2.0 save of the 2.1 model is expected to read it back as BDEF4.
                for (int k = 0; k < 4; k++) qdef.Weight[k] = new PmxVertex.BoneWeight { Bone = 3 - k, Value = 0.125f * (k + 1) };
            }
            pmx.VertexList.AddRange(new[] { bdef1, bdef2, bdef4, sdef, qdef });
            for (int i = 0; i < padVertex; i++) pmx.VertexList.Add(vtx(5 + i));
            int last = pmx.VertexList.Count - 1;
            // Three triangles. The last index is the final vertex, so with 65536 padding vertices
            // it is 65540 and needs a 4-byte vertex index. The FaceCount values 6 and 3 on the
            // first two materials add up to these nine indices.
            pmx.FaceList.AddRange(new[] { 0, 1, 2, 2, 3, 4, 4, 3, last });

            var mat = new PmxMaterial { Name = "材質", NameE = "mat", Diffuse = new Color4(0.5f, 1, 0.5f, 0.25f), Specular = new Color3(0.1f, 0.2f, 0.3f), Power = 5, Ambient = new Color3(0.4f, 0.5f, 0.6f), EdgeColor = new Color4(1, 0, 0, 1), EdgeSize = 2, Tex = "tex\\a.png", Sphere = "s.spa", SphereMode = PmxMaterial.SphereModeType.Add, Toon = "toon03.bmp", Memo = "メモ", FaceCount = 6 };
            mat.SetFlag(PmxMaterial.MaterialFlags.BothDraw | PmxMaterial.MaterialFlags.Edge | PmxMaterial.MaterialFlags.SelfShadow, true);
            if (v21) mat.SetFlag(PmxMaterial.MaterialFlags.LineDraw | PmxMaterial.MaterialFlags.VertexColor, true);
            pmx.MaterialList.Add(mat);
            pmx.MaterialList.Add(new PmxMaterial { Name = "m2", Tex = "tex\\a.png", Toon = "mytoon.bmp", SphereMode = PmxMaterial.SphereModeType.SubTexture, FaceCount = 3, Memo = "ExDraw:Circuit" });
            // Runs after Memo is set, so whatever attributes the memo text yields are part of the
            // state compared after reading.
            pmx.MaterialList[1].UpdateAttributeFromMemo();
            pmx.MaterialList.Add(new PmxMaterial { Name = "m3", Toon = "toon0.bmp" });
            // Each padding material brings a new texture name, so the texture table grows with
            // padOther as the other lists do, and its index width moves with them.
            for (int i = 0; i < padOther; i++) pmx.MaterialList.Add(new PmxMaterial { Name = "p" + i, Tex = "t" + i + ".png" });

            var center = new PmxBone { Name = "センター", NameE = "center" };
            center.SetFlag(PmxBone.BoneFlags.Translation, true);
            var ik = new PmxBone { Name = "足ＩＫ", Parent = 0, Level = 1, Position = new Vector3(1, 0, 0), To_Bone = 2, AddParent = 0, AddRatio = -0.5f, Axis = new Vector3(0, 0, 1), ExtKey = 7 };
            // This one bone switches on every optional bone flag, so each optional part of the
            // bone record is written and read: tail bone, append parent and ratio, fixed axis,
            // local axes, external key and the IK block.
            ik.SetFlag(PmxBone.BoneFlags.IK | PmxBone.BoneFlags.ToBone | PmxBone.BoneFlags.AppendRotation | PmxBone.BoneFlags.AppendTranslation | PmxBone.BoneFlags.FixAxis | PmxBone.BoneFlags.LocalFrame | PmxBone.BoneFlags.ExtParent | PmxBone.BoneFlags.AfterPhysics, true);
            ik.LocalX = new Vector3(0, 1, 0);
            ik.LocalZ = new Vector3(1, 0, 0);
            ik.NormalizeLocal();
            ik.IK.Target = 3;
            ik.IK.LoopCount = 40;
            ik.IK.Angle = 2;
            ik.IK.LinkList.Add(new PmxIK.IKLink { Bone = 2, IsLimit = true, Low = new Vector3(-3, 0, 0), High = new Vector3(-0.5f, 0, 0) });
            ik.IK.LinkList.Add(new PmxIK.IKLink { Bone = 0 });
            // Bone order is 0 センター, 1 足ＩＫ, 2 ひざ, 3 足首. The IK above targets bone 3 and links bone
            // 2 (with limits) and bone 0 (without), covering both link forms.
            pmx.BoneList.AddRange(new[] { center, ik, new PmxBone { Name = "ひざ", Parent = 0, To_Offset = new Vector3(0, -1, 0) }, new PmxBone { Name = "足首", Parent = 2 } });
            for (int i = 0; i < padOther; i++) pmx.BoneList.Add(new PmxBone { Name = "b" + i });

            Func<string, PmxMorph.OffsetKind, PmxBaseMorph[], PmxMorph> morph = (name, kind, offsets) =>
            {
                // The panel value cycles through 1 to 4 with the kind's numeric value, so
                // different morphs store different panels.
                var m = new PmxMorph { Name = name, Kind = kind, Panel = 1 + (int)kind % 4 };
                m.OffsetList.AddRange(offsets);
                return m;
            };
            var mul = new PmxMaterialMorph.MorphData();
            mul.Clear(PmxMaterialMorph.OpType.Mul);
            mul.Specular.W = 3;
            var add = new PmxMaterialMorph.MorphData();
            add.Clear(PmxMaterialMorph.OpType.Add);
            add.Toon = new Vector4(0.5f, 0, 0, 1);
            pmx.MorphList.Add(morph("頂点", PmxMorph.OffsetKind.Vertex, new[] { new PmxVertexMorph(last, new Vector3(0, 0.5f, 0)) }));
            pmx.MorphList.Add(morph("ボーン", PmxMorph.OffsetKind.Bone, new[] { new PmxBoneMorph { Index = 1, Translation = new Vector3(1, 2, 3), Rotaion = new Quaternion(0, 0.6f, 0, 0.8f) } }));
            pmx.MorphList.Add(morph("UV", PmxMorph.OffsetKind.UV, new[] { new PmxUVMorph(1, new Vector4(0.1f, 0.2f, 0, 0)) }));
            pmx.MorphList.Add(morph("UV4", PmxMorph.OffsetKind.UVA4, new[] { new PmxUVMorph(2, new Vector4(1, 2, 3, 4)) }));
            // Two material offsets are stored. Index -1, the PMX form for all materials, carries
            // the Mul data, and material 1 carries the Add data, so both operation types are
            // written.
            pmx.MorphList.Add(morph("材質", PmxMorph.OffsetKind.Material, new[] { new PmxMaterialMorph(-1, mul, PmxMaterialMorph.OpType.Mul), new PmxMaterialMorph(1, add, PmxMaterialMorph.OpType.Add) }));
            // Morph order so far is 0 vertex, 1 bone, 2 UV, 3 UVA4, 4 material and 5 group; the
            // group refers to morphs 0 and 1 with ratios 0.5 and -1.
            pmx.MorphList.Add(morph("グループ", PmxMorph.OffsetKind.Group, new[] { new PmxGroupMorph { Index = 0, Ratio = 0.5f }, new PmxGroupMorph { Index = 1, Ratio = -1f } }));
            if (v21)
            {
                var impulse = new PmxImpulseMorph { Index = 1, Local = true, Velocity = new Vector3(0, 1, 0), Torque = new Vector3(0, 0, 2) };
                impulse.UpdateZeroFlag();
                // Under v21 the flip morph becomes index 6 and points at group morph 5, and the
                // impulse morph becomes index 7; the 2.0 save test relies on these positions.
                pmx.MorphList.Add(morph("フリップ", PmxMorph.OffsetKind.Flip, new[] { new PmxGroupMorph { Index = 5, Ratio = 1f } }));
                pmx.MorphList.Add(morph("インパルス", PmxMorph.OffsetKind.Impulse, new[] { impulse }));
            }
            for (int i = 0; i < padOther; i++) pmx.MorphList.Add(new PmxMorph { Name = "m" + i });

            // Sets up the system nodes before anything is added to ExpNode. The round-trip test
            // expects the read model's ExpNode to be the very object at NodeList[1].
            pmx.InitializeSystemNode();
            pmx.ExpNode.ElementList.Add(PmxNode.NodeElement.MorphElement(0));
            var node = new PmxNode { Name = "足", NameE = "leg" };
            node.ElementList.Add(new PmxNode.NodeElement { ElementType = PmxNode.ElementType.Bone, Index = 2 });
            // The last morph differs by case: the impulse morph under v21, the group morph under
            // 2.0, or the last padding morph when padOther is above zero.
            node.ElementList.Add(PmxNode.NodeElement.MorphElement(pmx.MorphList.Count - 1));
            pmx.NodeList.Add(node);

            var body = new PmxBody { Name = "剛体", Bone = 1, Group = 3, BoxType = PmxBody.BoxKind.Capsule, BoxSize = new Vector3(1, 2, 0), Position = new Vector3(0, 10, 0), Rotation = new Vector3(0.1f, 0, 0), Mass = 2, Mode = PmxBody.ModeType.DynamicWithBone };
            body.PassGroup.FromText("1 3 16");
            pmx.BodyList.Add(body);
            pmx.BodyList.Add(new PmxBody { Name = "box", BoxType = PmxBody.BoxKind.Box, Mode = PmxBody.ModeType.Dynamic });
            for (int i = 0; i < padOther; i++) pmx.BodyList.Add(new PmxBody { Name = "r" + i });

            // Hinge is only used for 2.1, and a 2.0 model keeps Sp6DOF. A 2.0 save of the 2.1
            // model reads the hinge back as Sp6DOF.
            pmx.JointList.Add(new PmxJoint { Name = "J", BodyA = 0, BodyB = 1, Kind = v21 ? PmxJoint.JointKind.Hinge : PmxJoint.JointKind.Sp6DOF, Position = new Vector3(0, 9, 0), Limit_MoveLow = new Vector3(-1, 0, 0), Limit_MoveHigh = new Vector3(1, 0, 0), Limit_AngleLow = new Vector3(0, -0.5f, 0), Limit_AngleHigh = new Vector3(0, 0.5f, 0), SpConst_Move = new Vector3(10, 0, 0), SpConst_Rotate = new Vector3(0, 0, 20) });

            if (v21)
            {
                var sb = new PmxSoftBody { Name = "ソフト", Material = 1, Group = 2, Shape = PmxSoftBody.ShapeKind.Rope, TotalMass = 3, Margin = 0.1f, IsGenerateClusters = true, ClusterCount = 5 };
                sb.PassGroup.FromText("2");
                sb.Config.V_IT = 3;
                sb.MaterialConfig.VST = 0.5f;
                // The anchor points at body 1 and the last vertex, so anchor indices also widen
                // with the padding.
                sb.BodyAnchorList.Add(new PmxSoftBody.BodyAnchor { Body = 1, Vertex = last, IsNear = true });
                sb.VertexPinList.Add(new PmxSoftBody.VertexPin { Vertex = 3 });
                pmx.SoftBodyList.Add(sb);
            }
            // Called once the bones and IK lists are complete, so the IK kinds it records match
            // the finished bone list.
            pmx.UpdateBoneIKKind();
            return pmx;
        }

        /// <summary>
        /// Holds the public instance members of each type. It is filled on first use, so reflection
        /// runs once per type across all Diff calls.
        /// </summary>
        static readonly Dictionary<Type, MemberInfo[]> s_members = new Dictionary<Type, MemberInfo[]>();

        /// <summary>
        /// First difference between two models over every public field and property (the first
        /// 20 items of each list, plus the counts); Ref* links, the file path and, unless withID,
        /// object IDs are left out. null when equal.
        /// </summary>
        static string Diff(object a, object b, bool withID, string path = "pmx")
        {
            // Two nulls count as equal; a single null is reported at that path.
            if (a == null || b == null) return (a == null && b == null) ? null : path + ": null";
            Type t = a.GetType();
            if (t != b.GetType()) return path + ": type";
            if (a is IList)
            {
                var la = (IList)a;
                var lb = (IList)b;
                if (la.Count != lb.Count) return path + ": count";
                // Counts must match, but only the first 20 items are compared. This keeps the
                // 65536-vertex cases fast while still covering the hand-made elements at the start
                // of each list.
                for (int i = 0; i < Math.Min(la.Count, 20); i++)
                {
                    var d = Diff(la[i], lb[i], withID, path + "[" + i + "]");
                    if (d != null) return d;
                }
                return null;
            }
            // Leaves are compared with Equals, so floats and SlimDX vectors must match exactly;
            // for example, a coordinate read back as 0.50000006 instead of 0.5 is reported.
            if (t.IsPrimitive || t.IsEnum || a is string || t.Namespace == "SlimDX")
                return a.Equals(b) ? null : path + ": " + a + " != " + b;
            MemberInfo[] members;
            if (!s_members.TryGetValue(t, out members)) s_members[t] = members = t.GetMembers(BindingFlags.Public | BindingFlags.Instance);
            foreach (var m in members)
            {
                // Ref* members and FilePath are always skipped, and CID is skipped unless withID
                // is set.
                if (m.Name.StartsWith("Ref") || m.Name == "FilePath" || (m.Name == "CID" && !withID)) continue;
                var f = m as FieldInfo;
                var p = m as PropertyInfo;
                // Methods and other members are neither fields nor properties. Indexers are
                // skipped because GetValue would need index arguments.
                if (f == null && (p == null || p.GetIndexParameters().Length > 0)) continue;
                // Nested objects recurse with the member name appended, so a mismatch reads like
                // pmx.VertexList[3].C0: a != b.
                var d = f != null ? Diff(f.GetValue(a), f.GetValue(b), withID, path + "." + m.Name)
                                  : Diff(p.GetValue(a), p.GetValue(b), withID, path + "." + m.Name);
                if (d != null) return d;
            }
            return null;
        }

        /// <summary>
        /// The id flag is passed to ToStream; true gives the stream with object IDs that the
        /// working-copy test reads back.
        /// </summary>
        static byte[] Write(Pmx pmx, bool id)
        {
            using (var ms = new MemoryStream())
            {
                pmx.ToStream(ms, id);
                return ms.ToArray();
            }
        }

        static Pmx Read(byte[] bytes, bool id)
        {
            var pmx = new Pmx();
            using (var ms = new MemoryStream(bytes))
            {
                pmx.FromStream(ms, id);
                // The reader must stop exactly at the end of the buffer, so a short or overlong
                // read shows up here even when the fields happen to match.
                Assert.Equal(ms.Length, ms.Position);
            }
            Assert.Equal(0, pmx.LoadErrCount);
            return pmx;
        }

        #endregion

        /// <summary>
        /// indexSize follows the padded counts. Five vertices and a handful of other elements fit
        /// in 1 byte; 305 vertices and over 200 of each other element need 2; 65541 vertices and
        /// over 32768 of each other element need 4. The rows also alternate encodings, so each
        /// version is tested with both UTF-8 and UTF-16.
        /// </summary>
        [Theory]
        [InlineData(false, 0, 0, 1, PmxElementFormat.StringEncType.UTF16)]
        [InlineData(false, 300, 200, 2, PmxElementFormat.StringEncType.UTF8)]
        [InlineData(false, 65536, 32768, 4, PmxElementFormat.StringEncType.UTF16)]
        [InlineData(true, 0, 0, 1, PmxElementFormat.StringEncType.UTF8)]
        [InlineData(true, 300, 200, 2, PmxElementFormat.StringEncType.UTF16)]
        [InlineData(true, 65536, 32768, 4, PmxElementFormat.StringEncType.UTF8)]
        public void ModelFileReadsBackAsWritten(bool v21, int padVertex, int padOther, int indexSize, PmxElementFormat.StringEncType enc)
        {
            var src = Build(v21, padVertex, padOther, enc);
            string path = Path.GetTempFileName();
            try
            {
                // Forces the written header version to match the model being built, instead of
                // leaving it to Auto.
                Pmx.SaveVersion = v21 ? PmxSaveVersion.Ver21 : PmxSaveVersion.Ver20;
                Assert.True(src.ToFile(path));
                var read = new Pmx();
                read.FromFile(path);

                Assert.Equal(0, read.LoadErrCount);
                Assert.Equal(path, read.FilePath);
                var f = read.Header.ElementFormat;
                Assert.Equal(new[] { indexSize, indexSize, indexSize, indexSize, indexSize, indexSize },
                    new[] { f.VertexSize, f.TexSize, f.MaterialSize, f.BoneSize, f.MorphSize, f.BodySize });
                // Brings the element format widths of src up to date. Diff also walks the header,
                // so this lets it compare them with the widths read from the file.
                src.UpdateElementFormatSize(null, null);
                Assert.Null(Diff(src, read, false));
                Assert.Same(read.NodeList[1], read.ExpNode);
                // Everything read is written again, byte for byte.
                Assert.True(File.ReadAllBytes(path).SequenceEqual(Write(read, false)));
            }
            finally
            {
                Pmx.SaveVersion = PmxSaveVersion.Auto;
                File.Delete(path);
            }
        }

        [Fact]
        public void IndexWidthFollowsTheCountAndVertexIndicesAreUnsigned()
        {
            var pmx = new Pmx();
            for (int i = 0; i < 200; i++) pmx.VertexList.Add(new PmxVertex());
            pmx.FaceList.AddRange(new[] { 0, 100, 199 });
            for (int i = 0; i < 127; i++) pmx.BoneList.Add(new PmxBone());

            byte[] bytes = Write(pmx, false);
            // Globals after "PMX ", the version and the block size: encoding, UV count, then
            // the vertex, texture, material, bone, morph and body index widths.
            Assert.Equal(new byte[] { 0, 0, 1, 1, 1, 1, 1, 1 }, bytes.Skip(9).Take(8).ToArray());
            // Index 199 reads back as 199, which shows that a 1-byte vertex index is unsigned;
            // with a signed byte it would come back negative.
            Assert.Equal(new[] { 0, 100, 199 }, Read(bytes, false).FaceList);

            // One more bone (128 in all) and 56 more vertices (256 in all) push each of these
            // widths to 2: the bone width at offset 9 + 5 and the vertex width at offset 9 + 2.
            pmx.BoneList.Add(new PmxBone());
            pmx.VertexList.AddRange(Enumerable.Range(0, 56).Select(i => new PmxVertex()));
            bytes = Write(pmx, false);
            Assert.Equal(2, bytes[9 + 5]);
            Assert.Equal(2, bytes[9 + 2]);
        }

        [Fact]
        public void WorkingCopyKeepsIdsHeaderAndEveryPart()
        {
            // A 2.1 model under a 2.0 header with no additional UV in the header: the undo and
            // snapshot stream keeps all of it, object IDs included.
            var src = Build(true);
            // Header version 2.0 and UVACount 0 disagree with the 2.1 content and with the UVA[3]
            // value set next. The ID stream is expected to carry all of it anyway, as Diff over
            // every member then checks.
            src.Header.Ver = 2.0f;
            src.Header.ElementFormat.UVACount = 0;
            src.VertexList[0].UVA[3] = new Vector4(9, 8, 7, 6);
            src.NormalizeCID();
            var read = Read(Write(src, true), true);
            Assert.Null(Diff(src, read, true));

            // Single elements in the undo buffer's format read back with their IDs.
            var f = new PmxElementFormat(2.1f);
            f.InitializeMax();
            f.WithID = true;
            using (var ms = new MemoryStream())
            {
                // The soft body and then morph 4 (the material morph) are written back to back.
                // Rewinding and reading them in the same order checks that each element stops at
                // its own end.
                src.SoftBodyList[0].ToStreamEx(ms, f);
                src.MorphList[4].ToStreamEx(ms, f);
                ms.Position = 0;
                var sb = new PmxSoftBody();
                sb.FromStreamEx(ms, f);
                var morph = new PmxMorph();
                morph.FromStreamEx(ms, f);
                Assert.Null(Diff(src.SoftBodyList[0], sb, true));
                Assert.Null(Diff(src.MorphList[4], morph, true));
            }
        }

        [Fact]
        public void SavingAs20KeepsIndicesAndLeavesOutThe21Parts()
        {
            var src = Build(true);
            bool ex, et, utv, sdef;
            // RequireVersion gives 2.1 for the model with 2.1 parts and 2.0 for the one without;
            // the out flags are not checked here.
            Assert.Equal(2.1f, src.RequireVersion(out ex, out et, out utv, out sdef));
            Assert.Equal(2.0f, Build(false).RequireVersion(out ex, out et, out utv, out sdef));
            try
            {
                Pmx.SaveVersion = PmxSaveVersion.Auto;
                // Auto keeps the 2.1 version that the content needs.
                Assert.Equal(2.1f, Read(Write(src, false), false).Header.Ver);

                Pmx.SaveVersion = PmxSaveVersion.Ver20;
                var read = Read(Write(src, false), false);
                Assert.Equal(2.0f, read.Header.Ver);
                // With 2.0 forced, the QDEF vertex 4 comes back as BDEF4 and the flip morph 6 as a
                // group morph with its one offset. The impulse morph 7 stays but is empty, the
                // hinge becomes Sp6DOF, LineDraw is dropped while Edge stays, and soft bodies are
                // gone. The morph count is unchanged, so morph indices used elsewhere still point
                // at the same morphs.
                Assert.Equal(PmxVertex.DeformType.BDEF4, read.VertexList[4].Deform);
                Assert.Equal(src.MorphList.Count, read.MorphList.Count);
                Assert.Equal(PmxMorph.OffsetKind.Group, read.MorphList[6].Kind);
                Assert.Single(read.MorphList[6].OffsetList);
                Assert.Empty(read.MorphList[7].OffsetList);
                Assert.Equal(PmxJoint.JointKind.Sp6DOF, read.JointList[0].Kind);
                Assert.False(read.MaterialList[0].GetFlag(PmxMaterial.MaterialFlags.LineDraw));
                Assert.True(read.MaterialList[0].GetFlag(PmxMaterial.MaterialFlags.Edge));
                Assert.Empty(read.SoftBodyList);
            }
            finally
            {
                Pmx.SaveVersion = PmxSaveVersion.Auto;
            }
        }
    }
}
