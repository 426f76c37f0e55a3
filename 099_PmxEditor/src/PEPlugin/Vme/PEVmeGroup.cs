/*
 * Fans every event operation out to the members, so one call sets, removes, runs or clears events
 * on all of them. Only members that also implement IPEVmeFrameEvent take part. Other members stay
 * in the list but every event call skips them. Nothing stops an element from being added twice,
 * and a repeated member gets each event once per entry. Counts, LastFrame and IsRunning are
 * gathered over the same filtered members.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PEPlugin.Vme
{
    /// <summary>
    /// A group of elements that takes events for all of them at once: an event set on the group
    /// is set on every element in it at that moment.
    /// </summary>
    internal class PEVmeGroup : IPEVmeGroup
    {
        public PEVmeGroup()
        {
            GroupList = new List<IPEVmeEventElement>();
        }

        public List<IPEVmeEventElement> GroupList { get; private set; }

        /// <summary>
        /// The filter is evaluated on each use, so it reflects the list as it is at the moment of
        /// the call.
        /// </summary>
        private IEnumerable<IPEVmeFrameEvent> Events
        {
            get { return GroupList.OfType<IPEVmeFrameEvent>(); }
        }

        public void ClearGroup() { GroupList.Clear(); }
        public void AddElement(IPEVmeEventElement el) { GroupList.Add(el); }
        public void AddElements(params IPEVmeEventElement[] elArr) { GroupList.AddRange(elArr); }
        public void RemoveElement(IPEVmeEventElement el) { GroupList.Remove(el); }
        public IPEVmeEventElement GetElement(int index) { return GroupList[index]; }
        public IPEVmeEventElement[] GetGroupElements() { return GroupList.ToArray(); }
        public int GroupCount { get { return GroupList.Count; } }

        public void ForEach<T>(Action<T> proc) where T : IPEVmeEventElement
        {
            // ToArray copies the members first, so proc may add or remove group members without
            // breaking the loop.
            foreach (var el in GroupList.OfType<T>().ToArray())
            {
                proc(el);
            }
        }

        public void ForEach<T>(Action<int, T> proc) where T : IPEVmeEventElement
        {
            var arr = GroupList.OfType<T>().ToArray();
            for (int i = 0; i < arr.Length; i++)
            {
                proc(i, arr[i]);
            }
        }

        public int EventCount { get { return Events.Sum(e => e.EventCount); } }
        /// <summary>
        /// DefaultIfEmpty keeps Max from throwing on an empty group and gives 0, the same value an
        /// element with no events reports.
        /// </summary>
        public int LastFrame { get { return Events.Select(e => e.LastFrame).DefaultIfEmpty(0).Max(); } }
        public bool IsRunning { get { return Events.Any(e => e.IsRunning); } }

        public void ClearEvents()
        {
            foreach (var e in Events) e.ClearEvents();
        }

        /// <summary>
        /// The same delegate object goes to every member, so a later RemoveEvent(ev) finds it and
        /// removes it from each of them.
        /// </summary>
        public void SetEvent(int frame, PEVmeEvent ev, int id = 0)
        {
            foreach (var e in Events) e.SetEvent(frame, ev, id);
        }

        public void SetEvent(int frame, Action ev, int id = 0)
        {
            foreach (var e in Events) e.SetEvent(frame, ev, id);
        }

        public void SetEvent(int frameSt, int frameEd, PEVmeEvent ev, int id = 0)
        {
            foreach (var e in Events) e.SetEvent(frameSt, frameEd, ev, id);
        }

        public void SetEvent(int frameSt, int frameEd, Action ev, int id = 0)
        {
            foreach (var e in Events) e.SetEvent(frameSt, frameEd, ev, id);
        }

        public PEVmeEvent[] GetEvents(int frame, int id = 0)
        {
            return Events.SelectMany(e => e.GetEvents(frame, id)).ToArray();
        }

        public void RemoveEvent(PEVmeEvent ev)
        {
            foreach (var e in Events) e.RemoveEvent(ev);
        }

        public void RemoveEvent(int frame, int id = 0)
        {
            foreach (var e in Events) e.RemoveEvent(frame, id);
        }

        public void RunEvent(int frame, int id = 0)
        {
            foreach (var e in Events) e.RunEvent(frame, id);
        }
    }
}
