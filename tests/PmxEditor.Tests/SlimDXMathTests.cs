/*
 * Checks SlimDX's math conventions: left-handed rotations for row vectors, the order inside
 * yaw-pitch-roll and quaternion products, inversion, cross and dot products, normalizing and
 * slerp. It also covers projection onto a viewport with picking back through the inverse, and the
 * byte layout of a matrix and a vector. The two Near helpers compare vectors by distance and
 * matrices element by element, each within 1e-4.
 */
using System;
using SlimDX;
using Xunit;

namespace PmxEditor.Tests
{
    public class SlimDXMathTests
    {
        const float HalfPi = (float)(Math.PI / 2);

        static void Near(Vector3 expected, Vector3 actual)
        {
            // A tolerance instead of exact equality absorbs the float rounding of sine, cosine and
            // inversion.
            Assert.True(Vector3.Distance(expected, actual) < 1e-4f, "expected " + expected + " got " + actual);
        }

        static void Near(Matrix expected, Matrix actual)
        {
            float[] e = expected.ToArray(), a = actual.ToArray();
            // Each of the 16 elements is checked on its own, so one bad element fails even when
            // the rest match.
            for (int i = 0; i < 16; i++)
                Assert.True(Math.Abs(e[i] - a[i]) < 1e-4f, "element " + i + ": expected " + expected + " got " + actual);
        }

        [Fact]
        public void RotationsTurnVectorsLeftHanded()
        {
            // yaw about Y, pitch about X, roll about Z, for row vectors (v * M)
            var yaw = Matrix.RotationQuaternion(Quaternion.RotationYawPitchRoll(HalfPi, 0, 0));
            // Row 0 of a Y rotation is (cos, 0, -sin), so at π/2 UnitX goes to (0, 0, -1).
            Near(new Vector3(0, 0, -1), Vector3.TransformCoordinate(Vector3.UnitX, yaw));
            // The X rotation maps UnitY to (0, cos, sin), which is UnitZ at π/2. The Z rotation
            // maps UnitX to (cos, sin, 0), which is UnitY.
            Near(Vector3.UnitZ, Vector3.TransformNormal(Vector3.UnitY, Matrix.RotationYawPitchRoll(0, HalfPi, 0)));
            Near(Vector3.UnitY, Vector3.TransformNormal(Vector3.UnitX, Matrix.RotationYawPitchRoll(0, 0, HalfPi)));

            // roll first, then pitch, then yaw
            Near(Matrix.RotationZ(0.3f) * Matrix.RotationX(0.5f) * Matrix.RotationY(0.7f), Matrix.RotationYawPitchRoll(0.7f, 0.5f, 0.3f));

            // a * b turns by a first, then by b, as the matrices do
            var a = Quaternion.RotationAxis(new Vector3(1, 2, 3), 0.4f);
            var b = Quaternion.RotationAxis(Vector3.UnitY, 1.1f);
            // The quaternion product a * b gives the same matrix as a's matrix times b's, so both
            // apply a first.
            Near(Matrix.RotationQuaternion(a) * Matrix.RotationQuaternion(b), Matrix.RotationQuaternion(a * b));
            Near(Matrix.RotationAxis(new Vector3(1, 2, 3), 0.4f), Matrix.RotationQuaternion(a));
            // The round trip quaternion → matrix → quaternion is compared as matrices, so q and
            // -q, which turn alike, both pass.
            Near(Matrix.RotationQuaternion(a), Matrix.RotationQuaternion(Quaternion.RotationMatrix(Matrix.RotationQuaternion(a))));

            // translation moves points, not normals
            var m = yaw * Matrix.Translation(10, 20, 30);
            // UnitX first turns to (0, 0, -1), then the translation adds (10, 20, 30), giving (10,
            // 20, 29).
            Near(new Vector3(10, 20, 29), Vector3.TransformCoordinate(Vector3.UnitX, m));
            // TransformNormal ignores the translation row, so only the turn remains.
            Near(new Vector3(0, 0, -1), Vector3.TransformNormal(Vector3.UnitX, m));
        }

        [Fact]
        public void InvertGivesBackThePoint()
        {
            // Scale, rotation and translation combined give a general affine matrix to invert.
            var m = Matrix.Scaling(2, 3, 0.5f) * Matrix.RotationAxis(new Vector3(1, 1, 0), 0.8f) * Matrix.Translation(new Vector3(4, -5, 6));
            var p = new Vector3(1.5f, -2, 7);
            Near(p, Vector3.TransformCoordinate(Vector3.TransformCoordinate(p, m), Matrix.Invert(m)));
            Near(Matrix.Identity, m * Matrix.Invert(m));
            var copy = m;
            // Matrix is a struct, so the instance Invert changes only the copy and m stays as it
            // was.
            copy.Invert();
            Assert.Equal(Matrix.Invert(m), copy);
        }

        [Fact]
        public void CrossDotNormalizeAndSlerp()
        {
            Assert.Equal(Vector3.UnitZ, Vector3.Cross(Vector3.UnitX, Vector3.UnitY));
            // 1·4 + 2·5 + 3·6 = 32.
            Assert.Equal(32f, Vector3.Dot(new Vector3(1, 2, 3), new Vector3(4, 5, 6)));
            var v = new Vector3(3, 0, 4);
            v.Normalize();
            // (3, 0, 4) has length 5, so each part is divided by 5.
            Near(new Vector3(0.6f, 0, 0.8f), v);

            var half = Quaternion.Slerp(Quaternion.Identity, Quaternion.RotationAxis(Vector3.UnitY, HalfPi), 0.5f);
            // Halfway from identity to a π/2 turn about Y is a π/4 turn about Y.
            Near(Matrix.RotationY(HalfPi / 2), Matrix.RotationQuaternion(half));
        }

        [Fact]
        public void ProjectMapsTheCameraViewOntoTheViewport()
        {
            var view = Matrix.LookAtLH(new Vector3(0, 10, -10), Vector3.Zero, Vector3.UnitY);
            var proj = Matrix.PerspectiveFovLH((float)(Math.PI / 4), 640f / 480f, 1f, 100f);
            var wvp = Matrix.Identity * view * proj;

            // The camera looks at the origin, so the origin lands at the centre (320, 240) of the
            // 640×480 viewport, with depth in the 0 to 1 range given.
            var centre = Vector3.Project(Vector3.Zero, 0, 0, 640, 480, 0, 1, wvp);
            Near(new Vector3(320, 240, centre.Z), centre);
            Assert.InRange(centre.Z, 0f, 1f);

            // +X goes right and +Y goes up (smaller screen y); nearer points get smaller depth
            var upRight = Vector3.Project(new Vector3(1, 1, 0), 0, 0, 640, 480, 0, 1, wvp);
            Assert.True(upRight.X > 320 && upRight.Y < 240);
            Assert.True(Vector3.Project(new Vector3(0, 0, -5), 0, 0, 640, 480, 0, 1, wvp).Z < centre.Z);

            // picking: the ray through the centre of the screen hits the ground (y = 0) at the target
            var inv = Matrix.Invert(wvp);
            // Unprojecting the clip-space points (0,0,0) and (0,0,1) through the inverse gives the
            // near-plane and far-plane ends of the ray through the screen centre.
            var near = Vector3.TransformCoordinate(new Vector3(0, 0, 0), inv);
            var far = Vector3.TransformCoordinate(new Vector3(0, 0, 1), inv);
            Vector3 hit;
            // The plane through the origin, UnitZ and UnitX is the ground y = 0.
            Assert.True(Plane.Intersects(new Plane(Vector3.Zero, Vector3.UnitZ, Vector3.UnitX), near, far, out hit));
            Assert.True(hit.Length() < 1e-2f, "hit " + hit);
        }

        [Fact]
        public void GetBytesWritesFloatsRowByRow()
        {
            var m = Matrix.Translation(1, 2, 3);
            byte[] bytes = m.GetBytes();
            Assert.Equal(64, bytes.Length);
            // The translation sits in row 3 (elements 12 to 14). Element 13 starts at byte 52 and
            // holds the y of 2, which shows the rows are written in order.
            Assert.Equal(2f, BitConverter.ToSingle(bytes, 13 * 4));
            // z is the third float of a vector, at byte 8.
            Assert.Equal(3f, BitConverter.ToSingle(new Vector3(1, 2, 3).GetBytes(), 8));
        }
    }
}
