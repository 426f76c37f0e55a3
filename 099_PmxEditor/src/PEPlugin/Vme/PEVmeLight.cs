/*
 * Starts the light state with a grey colour and a direction of (-0.5, -1, 0.5). It gives two
 * vector operators that schedule colour and direction changes as events on this element. Each
 * operator casts the state it is handed to PEVmeLightState, which matches EventState because
 * EventState always returns LightState.
 */
using System;
using SlimDX;

namespace PEPlugin.Vme
{
    /// <summary>
    /// The light of the motion events: colour (0.6 grey at first) and direction.
    /// </summary>
    internal class PEVmeLight : PEVmeEventElement, IPEVmeLight
    {
        public PEVmeLight(IPEVmeObject vme)
            : base(vme)
        {
            LightState = new PEVmeLightState(vme, new Vector3(0.6f, 0.6f, 0.6f), new Vector3(-0.5f, -1f, 0.5f));
            C = new PEVmeVectorValueEventOperator(this, s => ((PEVmeLightState)s).InnerC);
            D = new PEVmeVectorValueEventOperator(this, s => ((PEVmeLightState)s).InnerD);
        }

        public PEVmeLightState LightState { get; private set; }
        public override PEVmeEventState EventState { get { return LightState; } }

        /// <summary>
        /// These casts throw if the state handed in is not a light state.
        /// </summary>
        public IPEVmeLightState ToLightState(IPEVmeEventState state) { return (IPEVmeLightState)state; }
        public IPEVmeLightState ToLS(IPEVmeEventState state) { return (IPEVmeLightState)state; }
        public IPEVmeLightState LS { get { return LightState; } }

        public IPEVmeVectorValueEventOperator C { get; private set; }
        public IPEVmeVectorValueEventOperator Color { get { return C; } }
        public IPEVmeVectorValueEventOperator D { get; private set; }
        public IPEVmeVectorValueEventOperator Direction { get { return D; } }
    }
}
