/*
 * Frame-keyed event schedule: events are registered at one frame or from frameSt to frameEd,
 * either as PEVmeEvent delegates, which receive the event state, or as plain Actions, with an id
 * defaulting to 0. GetEvents, RemoveEvent and RunEvent use the same frame and id pair, and
 * IsRunning is read-only.
 */
using System;
using SlimDX;

namespace PEPlugin.Vme
{
    public interface IPEVmeFrameEvent
    {
        int EventCount { get; }
        int LastFrame { get; }

        void ClearEvents();

        void SetEvent(int frame, PEVmeEvent ev, int id = 0);
        void SetEvent(int frame, Action ev, int id = 0);

        void SetEvent(int frameSt, int frameEd, PEVmeEvent ev, int id = 0);
        void SetEvent(int frameSt, int frameEd, Action ev, int id = 0);

        PEVmeEvent[] GetEvents(int frame, int id = 0);

        void RemoveEvent(PEVmeEvent ev);
        void RemoveEvent(int frame, int id = 0);

        void RunEvent(int frame, int id = 0);
        bool IsRunning { get; }

    }
}
