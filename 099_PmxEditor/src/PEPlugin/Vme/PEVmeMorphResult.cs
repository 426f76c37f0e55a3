using System;

namespace PEPlugin.Vme
{
    /// <summary>
    /// Weight of a morph at one frame of a run.
    /// </summary>
    internal class PEVmeMorphResult : IPEVmeMorphResult
    {
        public float V { get; private set; }
        public float Value { get { return V; } }

        public void Set(PEVmeSingleValueElement morph)
        {
            V = morph.ValueState.InnerV.PV;
        }

        public void Clear()
        {
            V = 0f;
        }

        public PEVmeMorphResult Clone()
        {
            return new PEVmeMorphResult() { V = V };
        }
    }
}
