/*
 * A vector value that starts at (1, 1, 1) and also carries a global scale, GS. Clear resets GS to
 * (1, 1, 1) too. SetGS combines GS with the incoming vector through the same Op that the main
 * value uses.
 */
using System;
using SlimDX;

namespace PEPlugin.Vme
{
    /// <summary>
    /// A scale (initially 1 on every axis) with a global scale beside it.
    /// </summary>
    internal class PEVmeScale : PEVmeVectorValue, IPEVmeScale
    {
        public PEVmeScale()
            : base(new Vector3(1f, 1f, 1f))
        {
        }

        public PEVmeScale(PEVmeScale s)
            : base(s)
        {
            // GS lives only in this class, so the copy constructor has to copy it here.
            GS = s.GS;
        }

        public Vector3 GS { get; set; }
        public Vector3 GlobalScale { get { return GS; } set { GS = value; } }

        public override void Clear()
        {
            // The base value is reset first, then GS, so both sides end at one on every axis.
            base.Clear();
            GS = new Vector3(1f, 1f, 1f);
        }

        public Vector3 GetGS() { return GS; }
        public void SetGS(Vector3 v, OpType op = OpType.Set) { GS = Op(GS, v, op); }

        public override object Clone()
        {
            return new PEVmeScale(this);
        }
    }
}
