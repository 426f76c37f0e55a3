/*
 * Supplies fixed two-component vectors as readonly instance fields, so a Vector2 object must be
 * constructed before any of them can be read.
 */
using System.Linq.Expressions;
using PEPlugin;
using PEPlugin.Pmx;


namespace CloneMorph
{
    public class Vector2
    {
        public readonly PEPlugin.SDX.V2 Zero = new PEPlugin.SDX.V2(0f, 0f);
        public readonly PEPlugin.SDX.V2 One = new PEPlugin.SDX.V2(1f, 1f);
        public readonly PEPlugin.SDX.V2 UnitY = new PEPlugin.SDX.V2(0f, 1f);
        public readonly PEPlugin.SDX.V2 UnitX = new PEPlugin.SDX.V2(1f, 0f);

    }
}
