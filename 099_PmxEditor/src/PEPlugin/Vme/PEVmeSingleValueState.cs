/*
 * Wraps one PEVmeSingleValue in an event state. The base class's clear and update hooks are passed
 * on to that value, and Clone makes a state holding its own value object, built from this one's.
 */
using System;

namespace PEPlugin.Vme
{
    /// <summary>
    /// State of a single value element (a morph weight, the field of view).
    /// </summary>
    internal class PEVmeSingleValueState : PEVmeEventState, IPEVmeSingleValueState
    {
        public PEVmeSingleValueState(IPEVmeObject ext, float initial)
            : base(ext)
        {
            InnerV = new PEVmeSingleValue(initial);
        }

        public PEVmeSingleValueState(PEVmeSingleValueState s)
            : base(s)
        {
            // This is a new value object, so the clone and the source never hold the same one.
            InnerV = new PEVmeSingleValue(s.InnerV);
        }

        public PEVmeSingleValue InnerV { get; private set; }
        public IPEVmeSingleValue V { get { return InnerV; } }
        public IPEVmeSingleValue Value { get { return InnerV; } }

        protected override void ClearValues() { InnerV.Clear(); }
        protected override void UpdateValues() { InnerV.Update(); }

        public override object Clone()
        {
            return new PEVmeSingleValueState(this);
        }
    }
}
