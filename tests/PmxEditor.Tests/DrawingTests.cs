using System;
using System.Drawing;
using System.Windows.Forms;
using PmxEditor;
using PmxLib;
using SDXLib;
using SlimDX;
using SlimDX.Direct3D9;
using Xunit;

namespace PmxEditor.Tests
{
    public class DrawingTests
    {
        static DrawingTests()
        {
            ProgramStart.Unlock();
        }

        static D3DManager CreateManager(int width, int height)
        {
            var view = new Control { ClientSize = new Size(width, height) };
            var manager = new D3DManager();
            Assert.True(manager.InitializeDevice(view, D3DManager.DefaultParameter), manager.DeviceCreateErrorMessage);
            manager.SetDefaultState();
            return manager;
        }

        static void Near(Vector3 expected, Vector3 actual, float eps = 1e-3f)
        {
            Assert.True((expected - actual).Length() < eps, "expected " + expected + " but was " + actual);
        }

        /// <summary>
        /// The camera's matrices, as set on the device, and the picking ray made from them;
        /// then an orbit by the camera controller and the ray again.
        /// </summary>
        [Fact]
        public void Camera_ViewProjection_And_PickingRay()
        {
            var manager = CreateManager(400, 300);
            var d = manager.Direct3DDevice;
            var cam = manager.Camera;
            var eye = new Vector3(0, 10, -50);
            var target = new Vector3(0, 10, 0);
            cam.SetView(eye, target, Vector3.UnitY);
            cam.SetProjection(30f, 1f, 1000f);

            // View: the eye goes to the origin, the target 50 ahead on +Z.
            var view = d.GetTransform(TransformState.View);
            Near(Vector3.Zero, Vector3.TransformCoordinate(eye, view));
            Near(new Vector3(0, 0, 50), Vector3.TransformCoordinate(target, view));

            // Projection: near plane at depth 0, far plane at 1, the top of a 30 degree field
            // at y = 1, and the right edge at x = 1 with the 400:300 aspect of the view.
            var proj = d.GetTransform(TransformState.Projection);
            float t = (float)Math.Tan(Math.PI / 12);
            Near(new Vector3(0, 0, 0), Vector3.TransformCoordinate(new Vector3(0, 0, 1), proj));
            Near(new Vector3(0, 0, 1), Vector3.TransformCoordinate(new Vector3(0, 0, 1000), proj));
            Near(new Vector3(0, 1, 0.99099f), Vector3.TransformCoordinate(new Vector3(0, t * 100, 100), proj));
            Near(new Vector3(1, 0, 0.99099f), Vector3.TransformCoordinate(new Vector3(t * 100 * 4 / 3f, 0, 100), proj));

            // The ray under the centre pixel runs from the eye through the target.
            Vector3 org, dir;
            CE.GetScreenZRay(d, new Point(200, 150), out org, out dir);
            Near(new Vector3(0, 0, 1), dir);
            Near(eye + dir, org);

            // Orbiting 90 degrees right about the target keeps the distance; the centre ray
            // then looks along -X, still through the target.
            var cc = new CameraControler(cam);
            cc.TurnRight(90);
            Near(new Vector3(50, 10, 0), cam.CameraPosition);
            CE.GetScreenZRay(d, new Point(200, 150), out org, out dir);
            Near(new Vector3(-1, 0, 0), dir);
            Near(target, org + dir * 49f);

            // The right edge of the view is half the horizontal field away from the centre.
            CE.GetScreenZRay(d, new Point(400, 150), out org, out dir);
            float half = (float)Math.Atan(t * 4 / 3f);
            Near(new Vector3(-(float)Math.Cos(half), 0, (float)Math.Sin(half)), dir);

            manager.Dispose();
        }

        /// <summary>
        /// Vertex data written into the device's buffers and data textures, read back from
        /// their memory in the layout the shaders expect.
        /// </summary>
        [Fact]
        public void VertexData_PackedIntoBuffersAndTextures()
        {
            var manager = CreateManager(64, 64);
            var d = manager.Direct3DDevice;

            var pmx = new PmxS();
            for (int i = 0; i < 5; i++)
            {
                var v = new PmxVertex();
                v.Position = new Vector3(i, 2 * i, 3 * i);
                v.Normal = new Vector3(0, 1, 0);
                v.UV = new Vector2(0.25f * i, 0.5f);
                v.EdgeScale = 0.5f;
                pmx.VertexList.Add(v);
            }
            pmx.VertexList[1].Deform = PmxVertex.DeformType.BDEF2;
            pmx.VertexList[1].Weight[0] = new PmxVertex.BoneWeight { Bone = 3, Value = 0.25f };
            pmx.VertexList[1].Weight[1] = new PmxVertex.BoneWeight { Bone = 4, Value = 0.75f };
            pmx.FaceList.AddRange(new[] { 0, 1, 2, 2, 3, 4 });
            var mat = new PmxMaterial();
            mat.FaceCount = 6;
            pmx.MaterialList.Add(mat);

            // The drawn model: one PmxVertexBuf per vertex, indices per material.
            var model = new PmxModelEf(manager, false, null);
            model.InitializePMX(pmx);
            var vb = model.VertexBuffer.Lock(0, 0, LockFlags.ReadOnly).ReadRange<PmxVertexBuf>(5);
            model.VertexBuffer.Unlock();
            Near(new Vector3(4, 8, 12), vb[4].Position);
            Assert.Equal(new Vector4(0.25f, 0.5f, 0.5f, (int)PmxVertex.DeformType.BDEF2), vb[1].UV);
            Assert.Equal(new Vector4(3, 4, -1, -1), vb[1].Bone);
            Assert.Equal(new Vector4(0.25f, 0.75f, 0, 0), vb[1].Weight);
            var ib = model.IndexBuffers[0].Lock(0, 0, LockFlags.ReadOnly).ReadRange<ushort>(6);
            Assert.Equal(new ushort[] { 0, 1, 2, 2, 3, 4 }, ib);

            // Deformed positions and normals: vertex i takes texels 2i and 2i + 1.
            var pn = new VertexPNTexture(d, VertexPNTexture.GetRequireTexSize(3));
            pn.SetValue(new[] { new Vector3(1, 2, 3), new Vector3(4, 5, 6), new Vector3(7, 8, 9) },
                new[] { Vector3.UnitX, Vector3.UnitY, Vector3.UnitZ });
            var texels = pn.Tex.LockRectangle(0, LockFlags.ReadOnly).Data.ReadRange<Vector4>(6);
            Assert.Equal(new Vector4(4, 5, 6, 1), texels[2]);
            Assert.Equal(new Vector4(0, 0, 1, 1), texels[5]);

            // The transformed-vertex texture: its CPU copy follows the model, and the UV each
            // vertex reads from lands on the centre of its position texel (2i) in the packed
            // buffer.
            var tvt = new TransformedVertexTexture(manager);
            tvt.Initailze(pmx.VertexList.Count);
            tvt.SetFromPmx(pmx, true);
            Assert.Equal(new Vector3(3, 6, 9), tvt.GetCurrentPostion()[3]);
            int size = tvt.PNBuffer.TexSize.Width;
            var uv = tvt.PosNormalUV.GetUVPositions();
            for (int i = 0; i < uv.Length; i++)
            {
                Assert.Equal((2 * i) % size, (int)(uv[i].X * size));
                Assert.Equal((2 * i) / size, (int)(uv[i].Y * size));
            }

            // A data texture with two texels per item: F1 then F2, and the per-item UV on the
            // first of the pair.
            var dt = new DataBufferTexture(d, 3, 2);
            dt.SetData(new[]
            {
                new DataTextureDual.Float4x2 { F1 = new Vector4(1, 1, 1, 1), F2 = new Vector4(2, 2, 2, 2) },
                new DataTextureDual.Float4x2 { F1 = new Vector4(3, 3, 3, 3), F2 = new Vector4(4, 4, 4, 4) },
                new DataTextureDual.Float4x2 { F1 = new Vector4(5, 5, 5, 5), F2 = new Vector4(6, 6, 6, 6) },
            }, null);
            texels = dt.Buffer.LockRectangle(0, LockFlags.ReadOnly).Data.ReadRange<Vector4>(6);
            Assert.Equal(new Vector4(4, 4, 4, 4), texels[3]);
            // Six texels fit the smallest square, 4 x 4: item 2 starts at texel 4, row 1.
            uv = dt.GetUVPositions(false);
            Assert.Equal(4, dt.TexSize);
            Assert.Equal(new Vector2(0.125f, 0.375f), uv[2]);

            manager.Dispose();
        }
    }
}
