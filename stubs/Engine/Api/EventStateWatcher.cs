// Host API stand-in: Autodesk.Pelvotor.Internal.ApiImplementation.EventStateWatcher, the host's bridge from
// the engine's state watchers to .NET events: one watcher per event, on a document's state, watching a
// state part (before or after it is written), an element class or a state event; its handlers are called
// when the engine reports a change, and it stops watching when its last handler is removed.
using System;

namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
    using PelvoTor.clr;

    public class EventStateWatcher : LcOpSwigStateWatcher
    {
        private EventHandler<EventArgs> m_handlers;
        private readonly object m_sender;

        private EventStateWatcher(Api.Document document)
        {
            m_sender = document;
        }

        public static void Add(ref EventStateWatcher watcher, EventHandler<EventArgs> handler, Api.Document document, LcOpPluginEnum.Part part, bool before)
        {
            if (watcher == null)
            {
                watcher = new EventStateWatcher(document);
                if (before)
                {
                    watcher.BeginWatch(document.State, LcOpPluginEnum.Part.ePART_NONE);
                    watcher.AddPreWriteWatch(part);
                }
                else
                {
                    watcher.BeginWatch(document.State, part);
                }
            }
            watcher.m_handlers += handler;
        }

        public static void Add(ref EventStateWatcher watcher, EventHandler<EventArgs> handler, Api.Document document, LcOpElementClass elementClass, bool before)
        {
            if (watcher == null)
            {
                watcher = new EventStateWatcher(document);
                watcher.BeginWatch(document.State, LcOpPluginEnum.Part.ePART_NONE);
                watcher.AddWatch(elementClass);
            }
            watcher.m_handlers += handler;
        }

        public static void Add(ref EventStateWatcher watcher, EventHandler<EventArgs> handler, Api.Document document, LcOpStateEvent stateEvent)
        {
            if (watcher == null)
            {
                watcher = new EventStateWatcher(document);
                watcher.BeginWatch(document.State, LcOpPluginEnum.Part.ePART_NONE);
                watcher.AddWatch(stateEvent);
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
                watcher.EndWatch();
                watcher.Dispose();
                watcher = null;
            }
        }

        private void Raise()
        {
            EventHandler<EventArgs> handlers = m_handlers;
            if (handlers != null)
                handlers(m_sender, EventArgs.Empty);
        }

        public override void Notify(LcOpPluginEnum.Part parts, LcOpStateAccess access) { Raise(); }

        public override void NotifyElement(LcOpElementClass elData, LcOpPluginEnum.Part undoFlags, LcOpStateAccess access) { Raise(); }

        public override void NotifyEvent(LcOpStateEvent evnt, LcOpStateAccess access) { Raise(); }
    }
}
