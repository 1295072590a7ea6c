// Engine stand-in: Autodesk.Pelvotor.Api.Interop.EventStateWatcher, the engine's watch on a part of a
// document's state (or on an element class) that calls its handlers before or after a change. Add
// makes the watcher on the first handler, Remove drops it with the last; Raise is the engine telling
// the watchers of a part that it changes (the stand-in engine has no change notifications of its own).
using System;
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Api.Interop
{
    public sealed class EventStateWatcher
    {
        private static readonly List<EventStateWatcher> s_watchers = new List<EventStateWatcher>();

        private EventHandler<EventArgs> m_handlers;
        private readonly object m_watched;
        private readonly bool m_before;

        private EventStateWatcher(Document document, object watched, bool before)
        {
            Document = document;
            m_watched = watched;
            m_before = before;
        }

        public Document Document { get; private set; }

        public static void Add(ref EventStateWatcher watcher, EventHandler<EventArgs> handler, Document document, LcOpStatePart part, bool before)
        {
            AddWatched(ref watcher, handler, document, part, before);
        }

        public static void Add(ref EventStateWatcher watcher, EventHandler<EventArgs> handler, Document document, PelvoTor.clr.LcOpElementClass elementClass, bool before)
        {
            AddWatched(ref watcher, handler, document, elementClass, before);
        }

        private static void AddWatched(ref EventStateWatcher watcher, EventHandler<EventArgs> handler, Document document, object watched, bool before)
        {
            if (watcher == null)
            {
                watcher = new EventStateWatcher(document, watched, before);
                lock (s_watchers)
                    s_watchers.Add(watcher);
            }
            watcher.m_handlers += handler;
        }

        public static void Remove(ref EventStateWatcher watcher, EventHandler<EventArgs> handler)
        {
            if (watcher == null)
                return;
            watcher.m_handlers -= handler;
            if (watcher.m_handlers == null)
            {
                lock (s_watchers)
                    s_watchers.Remove(watcher);
                watcher = null;
            }
        }

        /// <summary>Calls the handlers of the watchers on the part (before or after its change).</summary>
        internal static void Raise(LcOpStatePart part, bool before)
        {
            List<EventStateWatcher> watchers;
            lock (s_watchers)
                watchers = s_watchers.FindAll(w => w.m_before == before && Equals(w.m_watched, part));
            foreach (var w in watchers)
                w.m_handlers?.Invoke(w.Document, EventArgs.Empty);
        }
    }
}
