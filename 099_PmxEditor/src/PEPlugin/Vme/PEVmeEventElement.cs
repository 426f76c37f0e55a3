using System;
using System.Collections.Generic;
using System.Linq;

namespace PEPlugin.Vme
{
    /// <summary>
    /// Base of the elements that take frame events (bones, morphs, camera points, light). Events
    /// are kept per frame and per id; IDTable counts the events of each id, so the motion event
    /// object can run all elements id by id. RunEvent runs the events of one frame and id on the
    /// element's state.
    /// </summary>
    internal abstract class PEVmeEventElement : IPEVmeEventElement, IPEVmeFrameEvent
    {
        private SortedDictionary<int, Dictionary<int, List<PEVmeEvent>>> m_events = new SortedDictionary<int, Dictionary<int, List<PEVmeEvent>>>();

        protected PEVmeEventElement(IPEVmeObject ext)
        {
            Extern = ext;
            Enable = true;
            Name = "";
            IDTable = new Dictionary<int, int>();
        }

        public IPEVmeObject Extern { get; private set; }
        public bool Enable { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// Event id -> number of events with that id.
        /// </summary>
        public Dictionary<int, int> IDTable { get; private set; }

        /// <summary>
        /// The state the events work on.
        /// </summary>
        public abstract PEVmeEventState EventState { get; }

        public int EventCount
        {
            get { return IDTable.Values.Sum(); }
        }

        /// <summary>
        /// The last frame with an event, 0 when there is none.
        /// </summary>
        public int LastFrame
        {
            get
            {
                int last = 0;
                foreach (var kv in m_events)
                {
                    if (kv.Value.Values.Any(l => l.Count > 0))
                    {
                        last = Math.Max(last, kv.Key);
                    }
                }
                return last;
            }
        }

        public bool IsRunning { get; private set; }

        public void ClearEvents()
        {
            m_events.Clear();
            IDTable.Clear();
        }

        public void SetEvent(int frame, PEVmeEvent ev, int id = 0)
        {
            Dictionary<int, List<PEVmeEvent>> ids;
            if (!m_events.TryGetValue(frame, out ids))
            {
                ids = new Dictionary<int, List<PEVmeEvent>>();
                m_events.Add(frame, ids);
            }
            List<PEVmeEvent> list;
            if (!ids.TryGetValue(id, out list))
            {
                list = new List<PEVmeEvent>();
                ids.Add(id, list);
            }
            list.Add(ev);
            int n;
            IDTable.TryGetValue(id, out n);
            IDTable[id] = n + 1;
        }

        public void SetEvent(int frame, Action ev, int id = 0)
        {
            SetEvent(frame, (PEVmeEvent)(s => ev()), id);
        }

        public void SetEvent(int frameSt, int frameEd, PEVmeEvent ev, int id = 0)
        {
            for (int f = frameSt; f <= frameEd; f++)
            {
                SetEvent(f, ev, id);
            }
        }

        public void SetEvent(int frameSt, int frameEd, Action ev, int id = 0)
        {
            for (int f = frameSt; f <= frameEd; f++)
            {
                SetEvent(f, ev, id);
            }
        }

        public PEVmeEvent[] GetEvents(int frame, int id = 0)
        {
            Dictionary<int, List<PEVmeEvent>> ids;
            List<PEVmeEvent> list;
            if (m_events.TryGetValue(frame, out ids) && ids.TryGetValue(id, out list))
            {
                return list.ToArray();
            }
            return new PEVmeEvent[0];
        }

        /// <summary>
        /// Removes ev wherever it was set.
        /// </summary>
        public void RemoveEvent(PEVmeEvent ev)
        {
            foreach (var ids in m_events.Values)
            {
                foreach (var kv in ids)
                {
                    int n = kv.Value.RemoveAll(x => x == ev);
                    Uncount(kv.Key, n);
                }
            }
        }

        public void RemoveEvent(int frame, int id = 0)
        {
            Dictionary<int, List<PEVmeEvent>> ids;
            List<PEVmeEvent> list;
            if (m_events.TryGetValue(frame, out ids) && ids.TryGetValue(id, out list))
            {
                ids.Remove(id);
                Uncount(id, list.Count);
            }
        }

        private void Uncount(int id, int n)
        {
            if (n <= 0)
            {
                return;
            }
            int c = IDTable[id] - n;
            if (c > 0)
            {
                IDTable[id] = c;
            }
            else
            {
                IDTable.Remove(id);
            }
        }

        /// <summary>
        /// Runs the events of frame and id, in the order they were set, on the state.
        /// </summary>
        public void RunEvent(int frame, int id = 0)
        {
            var events = GetEvents(frame, id);
            IsRunning = true;
            try
            {
                foreach (var ev in events)
                {
                    ev(EventState);
                }
            }
            finally
            {
                IsRunning = false;
            }
        }

        /// <summary>
        /// The state back to its initial values at frame begin.
        /// </summary>
        public virtual void InitializeFrame(int begin)
        {
            EventState.Reset(begin);
        }

        /// <summary>
        /// One frame on.
        /// </summary>
        public virtual void NextFrame()
        {
            EventState.Next();
        }
    }
}
