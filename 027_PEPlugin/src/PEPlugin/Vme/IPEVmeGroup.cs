/*
 * Indexed collection of event elements that is itself a frame-event schedule, so a group can take
 * events of its own. ForEach visits members as a chosen element type T, optionally with their
 * index, and GetElement with GroupCount gives index access.
 */
using System;

namespace PEPlugin.Vme
{
    public interface IPEVmeGroup : IPEVmeFrameEvent
    {
        void ClearGroup();
        void AddElement(IPEVmeEventElement el);
        void AddElements(params IPEVmeEventElement[] elArr);

        void RemoveElement(IPEVmeEventElement el);
        IPEVmeEventElement GetElement(int index);
        IPEVmeEventElement[] GetGroupElements();

        int GroupCount { get; }

        void ForEach<T>(Action<T> proc) where T : IPEVmeEventElement;
        void ForEach<T>(Action<int, T> proc) where T : IPEVmeEventElement;
    }
}
