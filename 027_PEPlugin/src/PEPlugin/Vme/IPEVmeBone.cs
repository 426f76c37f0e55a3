/*
 * Declares a bone that is both an event element and a frame-event schedule, with five pairs of
 * event operators, each pair a short and a long name of one type, plus a settable InitialPosition
 * and a read-only IsTransformed. ToBoneState and ToBS take a generic IPEVmeEventState and return
 * the bone state, whose members mirror these operator pairs.
 */
using SlimDX;

namespace PEPlugin.Vme
{
    public interface IPEVmeBone : IPEVmeEventElement, IPEVmeFrameEvent
    {
        bool IsTransformed { get; }
        Vector3 InitialPosition { get; set; }
        IPEVmeBoneState ToBoneState(IPEVmeEventState state);
        IPEVmeBoneState ToBS(IPEVmeEventState state);
        IPEVmeBoneState BS { get; }

        IPEVmeVectorValueEventOperator T { get; }
        IPEVmeVectorValueEventOperator Translate { get; }

        IPEVmeQuaternionValueEventOperator R { get; }
        IPEVmeQuaternionValueEventOperator Rotate { get; }

        IPEVmePositionEventOperator P { get; }
        IPEVmePositionEventOperator Position { get; }

        IPEVmeDirectionEventOperator D { get; }
        IPEVmeDirectionEventOperator Direction { get; }

        IPEVmeScalingEventOperator S { get; }
        IPEVmeScalingEventOperator Scale { get; }
    }
}
