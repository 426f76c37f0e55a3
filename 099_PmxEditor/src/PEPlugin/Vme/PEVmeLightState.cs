/*
 * Holds the light's colour and direction as two vector values that events change and that a run
 * steps each frame. Unlike the camera and bone states, Next updates every value it holds, so
 * colour and direction both advance each frame. The copy constructor builds new value objects from
 * the source's, and Clone uses it.
 */
using System;
using SlimDX;

namespace PEPlugin.Vme
{
    /// <summary>
    /// State of the light: colour and direction.
    /// </summary>
    internal class PEVmeLightState : PEVmeEventState, IPEVmeLightState
    {
        public PEVmeLightState(IPEVmeObject ext, Vector3 color, Vector3 direction)
            : base(ext)
        {
            InnerC = new PEVmeVectorValue(color);
            InnerD = new PEVmeVectorValue(direction);
        }

        public PEVmeLightState(PEVmeLightState s)
            : base(s)
        {
            InnerC = new PEVmeVectorValue(s.InnerC);
            InnerD = new PEVmeVectorValue(s.InnerD);
        }

        public PEVmeVectorValue InnerC { get; private set; }
        public PEVmeVectorValue InnerD { get; private set; }

        public IPEVmeVectorValue C { get { return InnerC; } }
        public IPEVmeVectorValue Color { get { return InnerC; } }
        public IPEVmeVectorValue D { get { return InnerD; } }
        public IPEVmeVectorValue Direction { get { return InnerD; } }

        protected override void ClearValues()
        {
            InnerC.Clear();
            InnerD.Clear();
        }

        protected override void UpdateValues()
        {
            InnerC.Update();
            InnerD.Update();
        }

        public override object Clone()
        {
            return new PEVmeLightState(this);
        }
    }
}
