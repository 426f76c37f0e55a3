/*
 * Float channel that takes frame events through the V and Value operators; ToValueState and ToVS
 * turn a generic event state into IPEVmeSingleValueState.
 */
namespace PEPlugin.Vme
{
    public interface IPEVmeSingleValueElement : IPEVmeEventElement, IPEVmeFrameEvent
    {
        IPEVmeSingleValueState ToValueState(IPEVmeEventState state);
        IPEVmeSingleValueState ToVS(IPEVmeEventState state);
        IPEVmeSingleValueState VS { get; }

        IPEVmeSingleValueEventOperator V { get; }
        IPEVmeSingleValueEventOperator Value { get; }
    }
}
