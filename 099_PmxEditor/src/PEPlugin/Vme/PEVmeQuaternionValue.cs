/*
 * Holds a rotation, a rotation applied each frame and a change of that per-frame rotation, and
 * advances them one frame per Update. Update and the Add and Mul ops build their results by
 * quaternion multiplication. Set, SetV and SetA all go through Op, so each of the three can be
 * replaced outright or followed by another rotation.
 */
using System;
using SlimDX;

namespace PEPlugin.Vme
{
    /// <summary>
    /// A rotation with a rotation per frame (velocity) and a change of that per frame
    /// (acceleration), all identity after Clear.
    /// </summary>
    internal class PEVmeQuaternionValue : IPEVmeQuaternionValue
    {
        public PEVmeQuaternionValue()
        {
            Clear();
        }

        /// <summary>
        /// All three parts are copied directly, so unlike the other constructor this one does not
        /// call Clear.
        /// </summary>
        public PEVmeQuaternionValue(PEVmeQuaternionValue q)
        {
            PV = q.PV;
            V = q.V;
            A = q.A;
        }

        /// <summary>
        /// cur replaced by q, or followed by q (Add and Mul).
        /// </summary>
        public static Quaternion Op(Quaternion cur, Quaternion q, OpType op)
        {
            if (op == OpType.Set)
            {
                return q;
            }
            // Add and Mul both land here; since quaternion products do not commute, cur * q
            // applies q after cur rather than before it.
            return cur * q;
        }

        public Quaternion PV { get; set; }
        public Quaternion PrimaryValue { get { return PV; } set { PV = value; } }
        public Quaternion V { get; set; }
        public Quaternion A { get; set; }
        public Quaternion Velocity { get { return V; } set { V = value; } }
        public Quaternion Acceleration { get { return A; } set { A = value; } }

        public void Clear()
        {
            PV = Quaternion.Identity;
            V = Quaternion.Identity;
            A = Quaternion.Identity;
        }

        public void ClearV() { V = Quaternion.Identity; }
        public void ClearA() { A = Quaternion.Identity; }

        public void Update()
        {
            // V takes A before PV takes V, so a new acceleration already affects this step; with A
            // at identity, V stays fixed and PV gains V once per call.
            V = V * A;
            PV = PV * V;
        }

        public Quaternion Get() { return PV; }
        public void Set(Quaternion q, OpType op = OpType.Set) { PV = Op(PV, q, op); }
        public Quaternion GetV() { return V; }
        public void SetV(Quaternion q, OpType op = OpType.Set) { V = Op(V, q, op); }
        public Quaternion GetA() { return A; }
        public void SetA(Quaternion q, OpType op = OpType.Set) { A = Op(A, q, op); }

        public object Clone()
        {
            return new PEVmeQuaternionValue(this);
        }
    }
}
