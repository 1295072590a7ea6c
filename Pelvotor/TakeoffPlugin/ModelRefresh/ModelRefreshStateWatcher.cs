/*
 * Turns host state events into a SheetChanged callback so takeoff code can react when the document
 * changes, while part notifications that arrive through Notify are dropped.
 */
using System;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.TakeoffPlugin.ModelRefresh
{
    using LcOpSwigStateWatcher = PelvoTor.clr.LcOpSwigStateWatcher;
    using LcOpStatePart = PelvoTor.clr.LcOpPluginEnum.Part;
    using LcOpStateAccess = PelvoTor.clr.LcOpStateAccess;
    using LcOpStateEvent = PelvoTor.clr.LcOpStateEvent;
    using LcOpUpdateFilesEvent = PelvoTor.clr.LcOpUpdateFilesEvent;
    public class ModelRefreshStateWatcher : LcOpSwigStateWatcher
    {
        /// <summary>
        /// Left empty, so part and access notifications never reach SheetChanged.
        /// </summary>
        public override void Notify(LcOpStatePart parts, LcOpStateAccess access)
        {
        }
        /// <summary>
        /// File update events that changed no files are ignored; every other state event raises
        /// SheetChanged.
        /// </summary>
        public override void NotifyEvent(LcOpStateEvent evnt, LcOpStateAccess access)
        {
            bool should_notify = true;
            if (evnt is LcOpUpdateFilesEvent)
            {
                LcOpUpdateFilesEvent as_event = evnt as LcOpUpdateFilesEvent;
                if (!as_event.AnyFilesUpdated())
                {
                    should_notify = false;
                }
            }

            if (should_notify && SheetChanged != null)
                SheetChanged(this, new EventArgs());
        }

        /// <summary>
        /// This is a public delegate field rather than an event, so it stays null until something
        /// is assigned, and the check before invoking it avoids a null call.
        /// </summary>
        public EventHandler<System.EventArgs> SheetChanged;
    }
}
