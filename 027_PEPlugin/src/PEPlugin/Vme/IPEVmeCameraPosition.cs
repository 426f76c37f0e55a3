/*
 * One camera point channel that takes frame events like a bone but has only two operator pairs,
 * one for vector values and one for positions. ToCameraState and ToCS turn a generic event state
 * into IPEVmeCameraState, whose T and P members match these pairs.
 */
using SlimDX;

namespace PEPlugin.Vme
{
    public interface IPEVmeCameraPosition : IPEVmeEventElement, IPEVmeFrameEvent
    {
        Vector3 InitialPosition { get; set; }
        IPEVmeCameraState ToCameraState(IPEVmeEventState state);
        IPEVmeCameraState ToCS(IPEVmeEventState state);
        IPEVmeCameraState CS { get; }

        IPEVmeVectorValueEventOperator T { get; }
        IPEVmeVectorValueEventOperator Translate { get; }

        IPEVmePositionEventOperator P { get; }
        IPEVmePositionEventOperator Position { get; }
    }
}
