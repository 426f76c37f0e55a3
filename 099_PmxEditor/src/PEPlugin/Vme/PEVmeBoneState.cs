/*
 * Holds the values a bone's events change, as five separate value objects that a run clears and
 * steps together. The first constructor starts translation at zero and position at the given
 * point. The copy constructor builds new value objects from another state's, so a Clone holds its
 * own objects rather than sharing the source's. Reset clears all five values. Next calls Update
 * only on translation, rotation and scale, so position and direction keep whatever the events last
 * set.
 */
using System;
using SlimDX;

namespace PEPlugin.Vme
{
    /// <summary>
    /// State of a bone: translation, rotation and scale as given to the skeleton (InnerT, InnerR,
    /// InnerS), and the bone's position and direction.
    /// </summary>
    internal class PEVmeBoneState : PEVmeEventState, IPEVmeBoneState
    {
        /// <summary>
        /// initialPosition seeds only the position; translation starts at zero and the other values
        /// take their own defaults.
        /// </summary>
        public PEVmeBoneState(IPEVmeObject ext, Vector3 initialPosition)
            : base(ext)
        {
            InnerT = new PEVmeVectorValue(Vector3.Zero);
            InnerR = new PEVmeQuaternionValue();
            InnerS = new PEVmeScale();
            InnerP = new PEVmePosition(initialPosition);
            InnerD = new PEVmeDirection();
        }

        public PEVmeBoneState(PEVmeBoneState s)
            : base(s)
        {
            InnerT = new PEVmeVectorValue(s.InnerT);
            InnerR = new PEVmeQuaternionValue(s.InnerR);
            InnerS = new PEVmeScale(s.InnerS);
            InnerP = new PEVmePosition(s.InnerP);
            InnerD = new PEVmeDirection(s.InnerD);
        }

        public PEVmeVectorValue InnerT { get; private set; }
        public PEVmeQuaternionValue InnerR { get; private set; }
        public PEVmeScale InnerS { get; private set; }
        public PEVmePosition InnerP { get; private set; }
        public PEVmeDirection InnerD { get; private set; }

        /// <summary>
        /// Each short and long name returns the same Inner object, so a change made through either
        /// name is also seen by ClearValues and UpdateValues.
        /// </summary>
        public IPEVmeVectorValue T { get { return InnerT; } }
        public IPEVmeVectorValue Translation { get { return InnerT; } }
        public IPEVmeQuaternionValue R { get { return InnerR; } }
        public IPEVmeQuaternionValue Rotation { get { return InnerR; } }
        public IPEVmePosition P { get { return InnerP; } }
        public IPEVmePosition Position { get { return InnerP; } }
        public IPEVmeDirection D { get { return InnerD; } }
        public IPEVmeDirection Direction { get { return InnerD; } }
        public IPEVmeScale S { get { return InnerS; } }
        public IPEVmeScale Scale { get { return InnerS; } }

        protected override void ClearValues()
        {
            InnerT.Clear();
            InnerR.Clear();
            InnerS.Clear();
            InnerP.Clear();
            InnerD.Clear();
        }

        protected override void UpdateValues()
        {
            InnerT.Update();
            InnerR.Update();
            InnerS.Update();
        }

        public override object Clone()
        {
            return new PEVmeBoneState(this);
        }
    }
}
