/*
 * Provides common four-component vectors as readonly instance fields, which are read from a
 * constructed Vector4 object.
 */
using System.Linq.Expressions;
using PEPlugin;
using PEPlugin.Pmx;


namespace CloneMorph
{
    public class Vector4
    {
        public readonly PEPlugin.SDX.V4 Zero = new PEPlugin.SDX.V4(0f, 0f, 0f, 0f);
        public readonly PEPlugin.SDX.V4 One = new PEPlugin.SDX.V4(1f, 1f, 1f, 1f);
        /// <summary>
        /// Components are passed in X, Y, Z, W order, so UnitW sets only the last argument to 1.
        /// </summary>
        public readonly PEPlugin.SDX.V4 UnitW = new PEPlugin.SDX.V4(0f, 0f, 0f, 1f);
        public readonly PEPlugin.SDX.V4 UnitZ = new PEPlugin.SDX.V4(0f, 0f, 1f, 0f);
        public readonly PEPlugin.SDX.V4 UnitY = new PEPlugin.SDX.V4(0f, 1f, 0f, 0f);
        public readonly PEPlugin.SDX.V4 UnitX = new PEPlugin.SDX.V4(1f, 0f, 0f, 0f);

    }
}
