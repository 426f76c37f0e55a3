using System;
using PEPlugin.Pmx;
using PEPlugin.SDX;

namespace PXCPlugin.Pmx
{
    /// <summary>
    /// Velocity and torque given to one rigid body, in its local frame when Local is set.
    /// </summary>
    internal class PXCImpulseMorphOffset : IPXImpulseMorphOffset
    {
        public PXCImpulseMorphOffset()
        {
            Velocity = new V3();
            Torque = new V3();
        }

        public IPXBody Body { get; set; }
        public bool Local { get; set; }
        public V3 Velocity { get; set; }
        public V3 Torque { get; set; }

        /// <summary>
        /// Copies the values; the body is the same object.
        /// </summary>
        public object Clone()
        {
            PXCImpulseMorphOffset o = new PXCImpulseMorphOffset();
            o.Body = Body;
            o.Local = Local;
            o.Velocity = Velocity.Clone();
            o.Torque = Torque.Clone();
            return o;
        }
    }
}
