/*
 * Keeps one current vector and the initial position it came from, and offers several names for the
 * current vector: PV, P, PrimaryValue and Position all read and write the same value, while IP and
 * GetIP read the initial one. Set combines the incoming vector with the current one through
 * PEVmeVectorValue.Op. Clear puts the current vector back to InitialPosition. Clone copies both
 * vectors through the copy constructor.
 */
using System;
using SlimDX;

namespace PEPlugin.Vme
{
    /// <summary>
    /// A position and the initial position it returns to on Clear.
    /// </summary>
    internal class PEVmePosition : IPEVmePosition
    {
        public PEVmePosition(Vector3 initial)
        {
            InitialPosition = initial;
            // InitialPosition is assigned first so that Clear starts the current position equal to
            // it.
            Clear();
        }

        public PEVmePosition(PEVmePosition p)
        {
            InitialPosition = p.InitialPosition;
            PV = p.PV;
        }

        public Vector3 PV { get; set; }
        public Vector3 PrimaryValue { get { return PV; } set { PV = value; } }
        public Vector3 P { get { return PV; } set { PV = value; } }
        public Vector3 Position { get { return PV; } set { PV = value; } }
        public Vector3 InitialPosition { get; set; }
        public Vector3 IP { get { return InitialPosition; } }

        public void Clear() { PV = InitialPosition; }
        public Vector3 Get() { return PV; }
        public void Set(Vector3 p, OpType op = OpType.Set) { PV = PEVmeVectorValue.Op(PV, p, op); }
        public Vector3 GetIP() { return InitialPosition; }

        public object Clone()
        {
            return new PEVmePosition(this);
        }
    }
}
