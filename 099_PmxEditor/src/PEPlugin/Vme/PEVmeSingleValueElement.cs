/*
 * An event element that carries one number, starting from initial, or 0 with the shorter
 * constructor. Its state is a PEVmeSingleValueState. The operator V schedules events that reach
 * that state's InnerV.
 */
using System;

namespace PEPlugin.Vme
{
    /// <summary>
    /// An element with one number: a morph weight, or the camera's field of view.
    /// </summary>
    internal class PEVmeSingleValueElement : PEVmeEventElement, IPEVmeSingleValueElement
    {
        public PEVmeSingleValueElement(IPEVmeObject vme)
            : this(vme, 0f)
        {
        }

        public PEVmeSingleValueElement(IPEVmeObject vme, float initial)
            : base(vme)
        {
            ValueState = new PEVmeSingleValueState(vme, initial);
            // The selector casts the state an event receives to PEVmeSingleValueState, so it only
            // works for events run on this kind of state; any other state type throws
            // InvalidCastException.
            V = new PEVmeSingleValueEventOperator(this, s => ((PEVmeSingleValueState)s).InnerV);
        }

        public PEVmeSingleValueState ValueState { get; private set; }
        /// <summary>
        /// The base element sees ValueState through this override.
        /// </summary>
        public override PEVmeEventState EventState { get { return ValueState; } }

        /// <summary>
        /// ToValueState and ToVS both cast without any check.
        /// </summary>
        public IPEVmeSingleValueState ToValueState(IPEVmeEventState state) { return (IPEVmeSingleValueState)state; }
        public IPEVmeSingleValueState ToVS(IPEVmeEventState state) { return (IPEVmeSingleValueState)state; }
        public IPEVmeSingleValueState VS { get { return ValueState; } }

        public IPEVmeSingleValueEventOperator V { get; private set; }
        public IPEVmeSingleValueEventOperator Value { get { return V; } }
    }
}
