/*
 * Tests for the plugin API types, built from values made inside each test. A plugin subclass must
 * expose its constructor-set option and its Dispose through the IPEPlugin interface. The V3, V4, Q
 * and M wrappers convert implicitly to and from SlimDX Vector3, Vector4, Color4, Color3,
 * Quaternion and Matrix, and their arithmetic and rotation results are checked against plain
 * SlimDX results. Near is the shared tolerance check for float results that exact equality would
 * reject.
 */
using System;
using PEPlugin;
using PEPlugin.SDX;
using SlimDX;
using Xunit;

namespace PmxEditor.Tests
{
    public class PEPluginApiTests
    {
        // A plugin as the scripts write one: the option is set in the constructor.
        public class MenuPlugin : PEPluginClass
        {
            public bool Disposed;
            /// <summary>
            /// The test reads the first constructor argument back as Bootup and the second as
            /// RegisterMenu, so their order matters.
            /// </summary>
            public MenuPlugin() { m_option = new PEPluginOption(true, false, "[BONE] menu text"); }
            public override string Name { get { return "menu plugin"; } }
            /// <summary>
            /// Records the call so the test can see that Dispose through the interface reached this
            /// override.
            /// </summary>
            public override void Dispose() { Disposed = true; }
        }

        /// <summary>
        /// Passes when the difference vector is shorter than 1e-4. Rotation and decomposition
        /// results carry float rounding, and the failure message prints both vectors.
        /// </summary>
        static void Near(Vector3 expected, Vector3 actual)
        {
            Assert.True((expected - actual).Length() < 1e-4f, expected + " != " + actual);
        }

        [Fact]
        public void PluginOptionIsWhatTheHostReadsForMenuAndBoot()
        {
            // The host finds plugins by the interface's full name, then reads Option and calls Dispose.
            Assert.NotNull(typeof(MenuPlugin).GetInterface(typeof(IPEPlugin).FullName));
            // Typed as the interface so that Option, Name and Dispose are reached the way the host
            // reaches them.
            IPEPlugin plugin = new MenuPlugin();
            Assert.True(plugin.Option.Bootup);
            Assert.False(plugin.Option.RegisterMenu);
            Assert.Equal("[BONE] menu text", plugin.Option.RegisterMenuText);
            Assert.Equal("menu plugin", plugin.Name);
            plugin.Dispose();
            Assert.True(((MenuPlugin)plugin).Disposed);
        }

        [Fact]
        public void V3OperatorsWorkThroughVector3Conversions()
        {
            V3 a = new Vector3(1, 2, 3);
            var b = new V3(4, 5, 6);
            Assert.Equal(new Vector3(5, 7, 9), (Vector3)(a + b));
            Assert.Equal(new Vector3(-3, -3, -3), (Vector3)(a - b));
            // V3 times V3 is component-wise, (1*4, 2*5, 3*6) = (4, 10, 18), the same as V3.Mul.
            Assert.Equal(new Vector3(4, 10, 18), (Vector3)(a * b));
            Assert.Equal(new Vector3(2, 4, 6), (Vector3)(2f * a));
            Assert.Equal(new Vector3(0.5f, 1, 1.5f), (Vector3)(a / 2f));
            Assert.Equal(new Vector3(-1, -2, -3), (Vector3)(-a));
            Assert.Equal(new Vector3(4, 10, 18), V3.Mul(a, b));

            // Bounding box as the views compute it: start from MaxValue/MinValue and shrink/grow.
            V3 min = V3.MaxValue, max = V3.MinValue;
            // Starting min at MaxValue lets the first Min take the first vector whole. X goes 1,
            // 1, 0, Y stays 2 and Z goes 3, 3, -1, giving (0, 2, -1). Max gives (4, 9, 6) the same
            // way.
            foreach (var v in new[] { a, b, new V3(0, 9, -1) }) { min = V3.Min(min, v); max = V3.Max(max, v); }
            Assert.Equal(new Vector3(0, 2, -1), (Vector3)min);
            Assert.Equal(new Vector3(4, 9, 6), (Vector3)max);

            // Clone gives a separate value, so changing c.X leaves a.X at 1.
            var c = a.Clone();
            c.X = 100;
            Assert.Equal(1f, a.X);
        }

        [Fact]
        public void V4ConvertsToColorsAndVectors()
        {
            // Color4 takes alpha first, but as a Vector4 the colour is (r, g, b, a) = (1, 0.25, 0,
            // 0.5).
            V4 col = new Color4(0.5f, 1f, 0.25f, 0f);   // alpha, red, green, blue
            Assert.Equal(new Vector4(1f, 0.25f, 0f, 0.5f), (Vector4)col);
            Color4 back = col;
            Assert.Equal(new Color4(0.5f, 1f, 0.25f, 0f), back);
            // ToV3 keeps X, Y and Z as the red, green and blue of a Color3 and drops the alpha in
            // W.
            Color3 rgb = col.ToV3();
            Assert.Equal(new Color3(1f, 0.25f, 0f), rgb);
            // Widened ambient (W = 1) averaged with a diffuse colour.
            V4 amb = new V3(new Color3(0f, 0f, 1f)).ToV4();
            // amb is (0, 0, 1, 1) as X, Y, Z, W. Adding col (1, 0.25, 0, 0.5) gives (1, 0.25, 1,
            // 1.5), and halving gives (0.5, 0.125, 0.5, 0.75). ToColor4 puts W first as alpha.
            Assert.Equal(new Color4(0.75f, 0.5f, 0.125f, 0.5f), (0.5f * (col + amb)).ToColor4());
        }

        [Fact]
        public void QuaternionWrapperMatchesSlimDXRotations()
        {
            // Built from three angles in degrees, which ToDeg must give back within Near's
            // tolerance.
            var q = new Q(30f, 45f, 10f);
            V3 deg = q.ToDeg();
            Near(new Vector3(30f, 45f, 10f), deg);

            Quaternion sq = q;
            Q back = sq;
            // W surviving the round trip through Quaternion exactly shows the conversions copy the
            // components unchanged.
            Assert.Equal(q.W, back.W);

            // Q * Q applies the left rotation first, like the matrix product in row-vector order.
            var qx = new Q(90f, 0f, 0f);
            var qy = new Q(0f, 90f, 0f);
            // The two rotations are compared by where they send UnitZ, so equal rotations pass
            // even if their components differ.
            Near(Vector3.TransformCoordinate(Vector3.UnitZ, Matrix.RotationQuaternion(qx) * Matrix.RotationQuaternion(qy)),
                 Vector3.TransformCoordinate(Vector3.UnitZ, (qx * qy).ToMatrix()));

            Vector3 scale, trans;
            Quaternion rot;
            // The matrix is composed as scale, then rotation, then translation in row-vector
            // order, and SubSRT must split it back into those three parts.
            new M(Matrix.Scaling(2, 2, 2) * Matrix.RotationY(0.5f) * Matrix.Translation(1, 2, 3)).SubSRT(out scale, out rot, out trans);
            Near(new Vector3(2, 2, 2), scale);
            Near(new Vector3(1, 2, 3), trans);
            // The rotation is checked by its effect on UnitX rather than by its components,
            // because q and -q are the same rotation.
            Near(Vector3.TransformCoordinate(Vector3.UnitX, Matrix.RotationY(0.5f)), Vector3.TransformCoordinate(Vector3.UnitX, Matrix.RotationQuaternion(rot)));
        }

        [Fact]
        public void DirTowardTheOppositeFrontTurnsHalfWayAroundTheUp()
        {
            // The default front is -Z, so +Z lies exactly opposite it.
            Matrix m = Q.Dir(Vector3.UnitZ).ToMatrix();
            // Dir(UnitZ) must send the default front, -Z, to +Z.
            Near(Vector3.UnitZ, Vector3.TransformCoordinate(-Vector3.UnitZ, m));
            // Keeping +Y fixed shows the half turn is about the up axis and not about some other
            // axis.
            Near(Vector3.UnitY, Vector3.TransformCoordinate(Vector3.UnitY, m));
        }
    }
}
