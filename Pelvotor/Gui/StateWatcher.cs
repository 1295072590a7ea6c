using System;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Gui
{
    using PelvoTor.clr;
    /// <summary>
    /// State Watcher class
    /// </summary>
    [Obsolete("Do not use this class. Use the public API. This class does not mix well with API lifetimes.")]
    public class StateWatcher : LcOpSwigStateWatcher
    {
        /// <summary>
        /// Define a delegate function
        /// </summary>
        public delegate void NotifyElemEvent(LcOpElementClass elData, LcOpStatePart undoFlags, LcOpStateAccess access);

        /// <summary>
        /// Define a delegate function
        /// </summary>
        public delegate void NotifyPartsEvent(LcOpStatePart parts, LcOpStateAccess access);

        /// <summary>
        /// Define a delegate function
        /// </summary>
        public delegate void NotifyEventsEvent(LcOpStateEvent evnt, LcOpStateAccess access);

        /// <summary>
        /// Define a delegate function
        /// </summary>
        public delegate void NotifyDeltaEvent(LcOpElementClass el_data, LcOpDelta delta, LcOpStatePart undo_flags, LcOpStateAccess access, out bool call_base);

        /// <summary>
        /// Link to delegate
        /// </summary>
        public event NotifyElemEvent OnNotifyElem;

        /// <summary>
        /// Link to delegate
        /// </summary>
        public event NotifyPartsEvent OnNotify;

        /// <summary>
        /// Link to delegate
        /// </summary>
        public event NotifyEventsEvent OnNotifyEvents;

        /// <summary>
        /// Link to delegate
        /// </summary>
        public event NotifyDeltaEvent OnNotifyDelta;

        /// <summary>
        /// Virtual functions for OnNotifyElem
        /// </summary>
        public override void NotifyElement(LcOpElementClass elData, LcOpStatePart undoFlags, LcOpStateAccess access)
        {
            // A subscriber replaces the default handling entirely, so the shadowed-part forwarding
            // below only runs with no subscriber.
            if (OnNotifyElem != null)
            {
                OnNotifyElem(elData, undoFlags, access);
            }
            else
            {
                // Null elements and elements with no shadowed part produce no notification at all.
                if (elData != null && elData.GetShadowedPart() != LcOpStatePart.ePART_NONE)
                {
                    // Forwarding through Notify means OnNotify subscribers still hear element
                    // changes when no OnNotifyElem subscriber exists.
                    Notify(elData.GetShadowedPart(), access);
                }
            }
        }

        /// <summary>
        /// Virtual functions for OnNotify
        /// </summary>
        public override void Notify(LcOpStatePart parts, LcOpStateAccess access)
        {
            if (OnNotify != null)
            {
                OnNotify(parts, access);
            }
        }

        /// <summary>
        /// Virtual functions for OnNotifyEvents
        /// </summary>
        public override void NotifyEvent(LcOpStateEvent evnt, LcOpStateAccess access)
        {
            if (OnNotifyEvents != null)
            {
                OnNotifyEvents(evnt, access);
            }
            else
            {
                // Without a subscriber, any state event is treated as a change to every state
                // part.
                Notify(LcOpStatePart.ePART_ALL, access);
            }
        }

        /// <summary>
        /// Virtual functions for OnNotifyDelta
        /// </summary>
        public override bool TryNotifyDelta(LcOpElementClass el_data, LcOpDelta delta, LcOpStatePart undo_flags, LcOpStateAccess access)
        {
            // Starting true means the delta is reported as not handled when nobody subscribes.
            bool call_base = true;

            if (OnNotifyDelta != null)
            {
                OnNotifyDelta(el_data, delta, undo_flags, access, out call_base);
            }

            // The result is inverted: a handler that sets call_base false makes this return true,
            // signalling the delta was fully handled here.
            return !call_base;
        }

        /// <summary>
        /// Static states
        /// </summary>
        public static LcOpState GlobalState
        {
            get
            {
                // Reads the main document on every access; it throws or misbehaves if no main
                // document exists.
                LcOwDocument state = Autodesk.Pelvotor.Api.Application.MainDocument.State;
                return state;
            }
        }
    }
}
