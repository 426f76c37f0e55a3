/*
 * Round-trips PmxLib's other formats and helpers: a VMD motion through ToBytes and a file, VPD
 * pose text, material text pasted whole or by section, and binary-serialized blocks. It also tests
 * the toon slot table, index-list calls on CP, ray-triangle intersection and ZXY Euler extraction
 * in CMath. Each test builds its input by hand, runs it through the writer and reader or the
 * helper, and checks the values that come back.
 */
using System;
using System.Drawing;
using System.IO;
using CommonLib.Serialize;
using PmxLib;
using SlimDX;
using Xunit;

namespace PmxEditor.Tests
{
    public class PmxLibFormatTests
    {
        [Fact]
        public void VmdWrittenByToBytesReadsBackWithTheSameKeys()
        {
            var vmd = new Vmd { ModelName = "モデル" };
            var bone = new VmdMotion { Name = "センター", Position = new Vector3(1, 2, 3), Rotate = new Quaternion(0.1f, 0.2f, 0.3f, 0.9f), PhysicsOff = true };
            bone.FrameIndex = 12;
            // Points are set on two different curves and checked after reading, so each must land
            // back in its own slot.
            bone.IPL.MoveZ.P1 = new Point(5, 6);
            bone.IPL.Rotate.P2 = new Point(100, 120);
            vmd.MotionList.Add(bone);
            // In Shift_JIS each of these characters takes two bytes. Seven of them fill 14 of the
            // 15 bytes, and the eighth, ン, would need bytes 15 and 16, so the name is cut to seven
            // characters.
            vmd.MotionList.Add(new VmdMotion { Name = "とても長いボーンの名前です" });
            vmd.MorphList.Add(new VmdMorph { Name = "まばたき", Value = 0.5f, FrameIndex = 3 });
            var cam = new VmdCamera { Distance = -45, Position = new Vector3(0, 10, 0), Rotate = new Vector3(0.1f, 0.2f, 0.3f), Angle = 30, Pers = 1 };
            cam.IPL.Angle.P2 = new Point(3, 4);
            vmd.CameraList.Add(cam);
            vmd.LightList.Add(new VmdLight { Color = new Color3(0.6f, 0.5f, 0.4f), Direction = new Vector3(-0.5f, -1, 0.5f) });
            vmd.SelfShadowList.Add(new VmdSelfShadow { Mode = 1, Distance = 0.0875f });
            var vik = new VmdVisibleIK { Visible = false, FrameIndex = 4 };
            vik.IKList.Add(new VmdVisibleIK.IK { IKName = "右足ＩＫ", Enable = false });
            vmd.VisibleIKList.Add(vik);

            string path = Path.GetTempFileName();
            try
            {
                File.WriteAllBytes(path, vmd.ToBytes());
                // The Vmd(path) constructor reads the file written from ToBytes.
                var r = new Vmd(path);

                Assert.Equal("モデル", r.ModelName);
                var b = r.MotionList[0];
                Assert.Equal(new object[] { "センター", 12, bone.Position, bone.Rotate, true }, new object[] { b.Name, b.FrameIndex, b.Position, b.Rotate, b.PhysicsOff });
                Assert.Equal(new Point(5, 6), b.IPL.MoveZ.P1);
                Assert.Equal(new Point(100, 120), b.IPL.Rotate.P2);
                // Names are cut to the 15-byte field at a whole character.
                Assert.Equal("とても長いボー", r.MotionList[1].Name);
                // PhysicsOff was never set on the second motion, so its default of false must
                // survive the round trip.
                Assert.False(r.MotionList[1].PhysicsOff);
                Assert.Equal(new object[] { "まばたき", 3, 0.5f }, new object[] { r.MorphList[0].Name, r.MorphList[0].FrameIndex, r.MorphList[0].Value });
                var c = r.CameraList[0];
                // Pers is compared as a byte, so the boxed value must be (byte)1 for Assert.Equal
                // on the object arrays to match.
                Assert.Equal(new object[] { -45f, cam.Position, cam.Rotate, 30f, (byte)1, new Point(3, 4) }, new object[] { c.Distance, c.Position, c.Rotate, c.Angle, c.Pers, c.IPL.Angle.P2 });
                Assert.Equal(new Color3(0.6f, 0.5f, 0.4f), r.LightList[0].Color);
                Assert.Equal(new object[] { 1, 0.0875f }, new object[] { r.SelfShadowList[0].Mode, r.SelfShadowList[0].Distance });
                Assert.False(r.VisibleIKList[0].Visible);
                Assert.Equal("右足ＩＫ", r.VisibleIKList[0].IKList[0].IKName);
                Assert.False(r.VisibleIKList[0].IKList[0].Enable);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void VpdTextReadsBackAndBadBlocksAreRejected()
        {
            var vpd = new Vpd { ModelName = "model" };
            vpd.PoseList.Add(new Vpd.PoseData("右腕", new Quaternion(0.1f, -0.2f, 0.3f, 0.927f), new Vector3(1.5f, -2, 0)));
            vpd.MorphList.Add(new Vpd.MorphData("あ", 0.25f));
            string text = vpd.ToString();

            var r = new Vpd();
            Assert.True(Vpd.IsVpdText(text));
            Assert.True(r.FromText(text));
            Assert.Equal("model", r.ModelName);
            Assert.Equal("右腕", r.PoseList[0].BoneName);
            Assert.Equal(new Vector3(1.5f, -2, 0), r.PoseList[0].Translation);
            // Translation is compared exactly, but this rotation component only to five decimal
            // places.
            Assert.Equal(-0.2f, r.PoseList[0].Rotation.Y, 5);
            Assert.Equal(0.25f, r.MorphList[0].Value);

            // With Extend off, the text carries no morph section. r still held one morph from the
            // previous read, and FromText leaves the list empty, so a new read replaces the
            // earlier content.
            vpd.Extend = false;
            Assert.True(r.FromText(vpd.ToString()));
            Assert.Empty(r.MorphList);

            // Text with the VPD header but a malformed bone block makes FromText return false.
            Assert.False(r.FromText("Vocaloid Pose Data file\nm.osm;\n1;\nBone0{a\n  1,2;\n}"));
        }

        [Fact]
        public void MaterialTextPastesAllOrOneSection()
        {
            // The comma in Tex and the backslash and CRLF in Memo are characters the text form
            // must carry through intact.
            var m = new PmxMaterial
            {
                Name = "肌", NameE = "skin", Diffuse = new Color4(0.5f, 0.1f, 0.2f, 0.3f), Specular = new Color3(0.4f, 0.5f, 0.6f), Power = 5.5f,
                Ambient = new Color3(0.7f, 0.8f, 0.9f), Flags = PmxMaterial.MaterialFlags.BothDraw | PmxMaterial.MaterialFlags.Edge,
                EdgeColor = new Color4(1f, 0.1f, 0.1f, 0.1f), EdgeSize = 0.7f, Tex = "tex,1.png", Sphere = "s.spa", SphereMode = PmxMaterial.SphereModeType.Add,
                Toon = "toon02.bmp", Memo = "a\\b\r\nc",
            };
            string text = PmxMaterialText.ToText(m, true);
            Assert.True(PmxMaterialText.IsMaterialText(text));

            var r = PmxMaterialText.FromText(new PmxMaterial(), text);
            Assert.Equal(new object[] { m.Name, m.NameE, m.Diffuse, m.Specular, m.Power, m.Ambient, m.Flags, m.EdgeColor, m.EdgeSize, m.Tex, m.Sphere, m.SphereMode, m.Toon, m.Memo },
                new object[] { r.Name, r.NameE, r.Diffuse, r.Specular, r.Power, r.Ambient, r.Flags, r.EdgeColor, r.EdgeSize, r.Tex, r.Sphere, r.SphereMode, r.Toon, r.Memo });

            // Without names, and with one section only, the other fields stay.
            r = PmxMaterialText.FromText(new PmxMaterial { Name = "keep" }, PmxMaterialText.ToText(m, false));
            Assert.Equal("keep", r.Name);
            string diffuseOnly = PmxMaterialText.ToText(PmxMaterialText.MaterialType.Header, m) + "\r\n" + PmxMaterialText.ToText(PmxMaterialText.MaterialType.Diffuse, m);
            r = PmxMaterialText.FromText(new PmxMaterial(), diffuseOnly);
            Assert.Equal(m.Diffuse, r.Diffuse);
            // Only the header and diffuse sections were pasted, so Tex keeps the empty value of
            // the new material.
            Assert.Equal("", r.Tex);

            // Replacing 0.5 with x breaks a diffuse number, and FromText returns null instead of a
            // partly filled material.
            Assert.Null(PmxMaterialText.FromText(new PmxMaterial(), diffuseOnly.Replace("0.5", "x")));
        }

        [Fact]
        public void ToonTableKeepsSharedToonsAndFillsFreeSlots()
        {
            var mats = new System.Collections.Generic.List<PmxMaterial>();
            foreach (var t in new[] { "toon03.bmp", "my.bmp", "", "my.bmp", "toon01.bmp" }) mats.Add(new PmxMaterial { Toon = t });
            var info = new SystemToon().GetToonInfo(mats);
            // toon03 takes slot 2 and toon01 slot 0. my.bmp takes free slot 1 and its second use
            // shares that slot, while the empty name gets 255.
            Assert.Equal(new[] { 2, 1, 255, 1, 0 }, info.MaterialToon);
            Assert.Equal("my.bmp", info.ToonNames[1]);
            Assert.False(info.IsRejection);

            // my.bmp plus t0 to t8 make ten custom names, more than the slots left once 0 and 2
            // are taken. The table overflows: IsRejection is set and the last material, t8, gets
            // 255.
            for (int i = 0; i < 9; i++) mats.Add(new PmxMaterial { Toon = "t" + i + ".bmp" });
            info = new SystemToon().GetToonInfo(mats);
            Assert.True(info.IsRejection);
            Assert.Equal(255, info.MaterialToon[mats.Count - 1]);
        }

        [Fact]
        public void IndexSetsComposeRemoveAndSortForRemoval()
        {
            Assert.Equal(new[] { 3, 1, 5 }, CP.ComposeIndices(new[] { 3, 1 }, new[] { 1, 5 }));
            Assert.Equal(new[] { 1, 5 }, CP.RemoveIndices(new[] { 1, 3, 5 }, new[] { 3 }));
            // Highest first and each once, so RemoveAt in this order removes exactly these items.
            var list = new System.Collections.Generic.List<char>("abcdefgh");
            // The indices 2, 7, 2, 4 come out as 7, 4, 2, so h, e and c are removed and abdfg is
            // left. Removing in the given order would shift later items and remove the wrong ones.
            foreach (int i in CP.SortIndexForRemove(new[] { 2, 7, 2, 4 })) list.RemoveAt(i);
            Assert.Equal("abdfg", new string(list.ToArray()));
        }

        [Fact]
        public void TriangleIntersectHitsFrontAndBackAndMissesOutside()
        {
            var v0 = new Vector3(0, 0, 0);
            var v1 = new Vector3(0, 1, 0);
            var v2 = new Vector3(1, 0, 0);
            var dir = new Vector3(0, 0, 1);
            var org = new Vector3(0.2f, 0.2f, -5);
            // The ray from (0.2, 0.2, -5) along +Z meets the triangle's plane z = 0 after a
            // distance of 5. X holds that distance, and Y and Z hold 0.2 and 0.2.
            Assert.Equal(new Vector3(5, 0.2f, 0.2f), CMath.GetTriangleIntersect(ref org, ref dir, ref v0, ref v1, ref v2));
            var back = new Vector3(0, 0, -1);
            var behind = new Vector3(0.2f, 0.2f, 5);
            // The same distance is found from the other side along -Z, so both faces are hit.
            Assert.Equal(5f, CMath.GetTriangleIntersect(ref behind, ref back, ref v0, ref v1, ref v2).X);
            var outside = new Vector3(0.8f, 0.8f, -5);
            // The point (0.8, 0.8) lies past the x + y = 1 edge, so the ray misses and X comes
            // back negative.
            Assert.True(CMath.GetTriangleIntersect(ref outside, ref dir, ref v0, ref v1, ref v2).X < 0);
            // This ray starts at z = -5 and points toward -Z, away from the triangle, so it misses
            // as well.
            Assert.True(CMath.GetTriangleIntersect(ref org, ref back, ref v0, ref v1, ref v2).X < 0);
            // The front face (clockwise as seen along +Z) faces the viewer.
            Assert.Equal(new Vector3(0, 0, -1), CMath.GetFaceNormal(ref v0, ref v1, ref v2));
        }

        [Fact]
        public void EulerZXYGivesBackTheYawPitchRollAngles()
        {
            foreach (var e in new[] { new Vector3(0.3f, -1.2f, 2.5f), new Vector3(-1.0f, 0.5f, -0.4f) })
            {
                // RotationYawPitchRoll takes yaw, pitch and roll, so e.X is pitch, e.Y is yaw and
                // e.Z is roll, and the extractor returns them in the same slots. Both pitches, 0.3
                // and 0.5, lie inside ±π/2, where the angles are unique.
                var m = Matrix.RotationYawPitchRoll(e.Y, e.X, e.Z);
                var got = CMath.MatrixToEuler_ZXY0(ref m);
                Assert.Equal(e.X, got.X, 4);
                Assert.Equal(e.Y, got.Y, 4);
                Assert.Equal(e.Z, got.Z, 4);
                // The scale of a posed matrix does not change the angles.
                var scaled = Matrix.Scaling(2, 3, 4) * m * Matrix.Translation(5, 6, 7);
                // The matrix has a scale of (2, 3, 4) before the rotation and a translation after
                // it, and roll and yaw still come back.
                got = CMath.MatrixToEuler_ZXY(ref scaled);
                Assert.Equal(e.Z, got.Z, 4);
                Assert.Equal(e.Y, got.Y, 4);
            }
        }

        [Fact]
        public void SerializedBlocksReadBackInOrder()
        {
            using (var ms = new MemoryStream())
            {
                SerializeHelper.BinSerializeBlock<int[]>(ms, new[] { 2, 0, 1 });
                SerializeHelper.BinSerializeBlock<int[]>(ms, new[] { 7 });
                ms.Position = 0;
                // Each block reads back as its own array in write order. The stream ends right
                // after the second block, so the first read stops exactly where the second block
                // begins.
                Assert.Equal(new[] { 2, 0, 1 }, SerializeHelper.BinDeserializeBlock<int[]>(ms));
                Assert.Equal(new[] { 7 }, SerializeHelper.BinDeserializeBlock<int[]>(ms));
                Assert.Equal(ms.Length, ms.Position);
            }
        }
    }
}
