/*
 * Holds one impulse morph offset with its rigid body kept as an object rather than an index. The
 * PmxImpulseMorph constructor looks the index up in the model's body list, and ToBase turns the
 * object back into an index through a table, so the two bracket any editing. Clone makes new
 * velocity and torque vectors but keeps the same body object.
 */
using System;
using System.Collections.Generic;
using PmxLib;
using PEPlugin.SDX;

namespace PEPlugin.Pmx
{
    /// <summary>
    /// Impulse morph offset: a body object, whether the values are in its local axes, velocity and
    /// torque.
    /// </summary>
    internal class PXImpulseMorphOffset : IPXImpulseMorphOffset
    {
        public PXImpulseMorphOffset()
        {
            Velocity = new V3();
            Torque = new V3();
        }

        /// <summary>
        /// Stores the given vectors directly rather than copying them.
        /// </summary>
        public PXImpulseMorphOffset(IPXBody body, bool local, V3 velocity, V3 torque)
        {
            Body = body;
            Local = local;
            Velocity = velocity;
            Torque = torque;
        }

        public PXImpulseMorphOffset(PmxImpulseMorph m, PXPmx pmx)
        {
            // Needs the model's body objects to exist already, since the PMX index is looked up in
            // pmx.PXBody at construction.
            Body = CP.SafeGet(pmx.PXBody, m.Index);
            Local = m.Local;
            Velocity = m.Velocity;
            Torque = m.Torque;
        }

        public PmxBaseMorph ToBase(Dictionary<IPXBody, int> bdxTable)
        {
            var m = new PmxImpulseMorph();
            // A null body and a body missing from bdxTable, such as one removed from the model,
            // both give -1.
            m.Index = (Body != null && bdxTable.ContainsKey(Body)) ? bdxTable[Body] : -1;
            m.Local = Local;
            m.Velocity = Velocity;
            m.Torque = Torque;
            m.UpdateZeroFlag();
            return m;
        }

        public IPXBody Body { get; set; }
        public bool Local { get; set; }
        public V3 Velocity { get; set; }
        public V3 Torque { get; set; }

        public object Clone()
        {
            return new PXImpulseMorphOffset(Body, Local, Velocity.Clone(), Torque.Clone());
        }
    }
}
