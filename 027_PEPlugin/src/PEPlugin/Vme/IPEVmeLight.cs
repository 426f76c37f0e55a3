/*
 * Light channel that takes frame events through two vector-value operator pairs; ToLightState and
 * ToLS turn a generic event state into IPEVmeLightState, whose members match these pairs.
 */
using SlimDX;

namespace PEPlugin.Vme
{
    public interface IPEVmeLight : IPEVmeEventElement, IPEVmeFrameEvent
    {
        IPEVmeLightState ToLightState(IPEVmeEventState state);
        IPEVmeLightState ToLS(IPEVmeEventState state);
        IPEVmeLightState LS { get; }

        IPEVmeVectorValueEventOperator C { get; }
        IPEVmeVectorValueEventOperator Color { get; }

        IPEVmeVectorValueEventOperator D { get; }
        IPEVmeVectorValueEventOperator Direction { get; }
    }
}
