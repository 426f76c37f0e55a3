/*
 * Holds a single quaternion, PV, which all four property names read and write. Set combines the
 * incoming rotation with the current one through PEVmeQuaternionValue.Op, in the mode given by op,
 * with Set as the default.
 */
using System;
using SlimDX;

namespace PEPlugin.Vme
{
    /// <summary>
    /// A direction given as a rotation, identity after Clear.
    /// </summary>
    internal class PEVmeDirection : IPEVmeDirection
    {
        public PEVmeDirection()
        {
            Clear();
        }

        /// <summary>
        /// Copies only PV; Quaternion is a struct, so the copy shares nothing with d.
        /// </summary>
        public PEVmeDirection(PEVmeDirection d)
        {
            PV = d.PV;
        }

        public Quaternion PV { get; set; }
        public Quaternion PrimaryValue { get { return PV; } set { PV = value; } }
        public Quaternion D { get { return PV; } set { PV = value; } }
        public Quaternion Direction { get { return PV; } set { PV = value; } }

        public void Clear() { PV = Quaternion.Identity; }
        public Quaternion Get() { return PV; }
        public void Set(Quaternion q, OpType op = OpType.Set) { PV = PEVmeQuaternionValue.Op(PV, q, op); }

        public object Clone()
        {
            return new PEVmeDirection(this);
        }
    }
}
