/*
 * Delegates for frame events and state procs: PEVmeEvent runs with an IPEVmeEventState, and each
 * Proc delegate computes a float, Vector3, Matrix or Quaternion from one, the alternative to a
 * fixed value in the event operators' overloads.
 */
using SlimDX;

namespace PEPlugin.Vme
{
    public delegate void PEVmeEvent(IPEVmeEventState state);
    /// <summary>
    /// Generic form with result type T and a state type constrained to IPEVmeEventState.
    /// </summary>
    public delegate T StateProc<T, TState>(TState state) where TState : IPEVmeEventState;

    public delegate float StateValueProc(IPEVmeEventState state);
    public delegate Vector3 StateVectorProc(IPEVmeEventState state);
    public delegate Matrix StateMatrixProc(IPEVmeEventState state);
    public delegate Quaternion StateQuaternionProc(IPEVmeEventState state);
}
