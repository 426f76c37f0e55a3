using System;

namespace PEPlugin.Vme
{
    /// <summary>
    /// State handed to the events of an element: the frame the run started at, the current frame
    /// and the motion event object. Reset starts a run, Next moves one frame on, advancing the
    /// values by their velocities.
    /// </summary>
    internal abstract class PEVmeEventState : IPEVmeEventState
    {
        protected PEVmeEventState(IPEVmeObject ext)
        {
            Extern = ext;
        }

        protected PEVmeEventState(PEVmeEventState s)
        {
            Extern = s.Extern;
            StartFrame = s.StartFrame;
            Frame = s.Frame;
        }

        public int StartFrame { get; set; }
        public int Frame { get; protected set; }
        public IPEVmeObject Extern { get; private set; }

        /// <summary>
        /// Values back to their initial state at frame begin.
        /// </summary>
        public void Reset(int begin)
        {
            Frame = begin;
            ClearValues();
        }

        /// <summary>
        /// One frame on: the values move by their velocities.
        /// </summary>
        public void Next()
        {
            UpdateValues();
            Frame++;
        }

        protected abstract void ClearValues();
        protected abstract void UpdateValues();
        public abstract object Clone();
    }
}
