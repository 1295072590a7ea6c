
/*
 * Turns state watcher callbacks into C# events, with fallbacks when a specific event has no
 * subscriber. Element notices fall back to a parts notification for the element's shadowed part.
 * State events fall back to a notification for all parts. Both fallbacks end at OnNotify. Delta
 * notifications count as handled only when a subscriber sets call_base to false.
 */
namespace Autodesk.Pelvotor.Animator
{
using LcOpStatePart = PelvoTor.clr.LcOpPluginEnum.Part;
using PelvoTor.clr;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api;
	/// <summary>
	/// State watcher which dispatches notifications to separate
	/// events.
	/// </summary>
	public class StateWatcher : LcOpSwigStateWatcher
	{
		/// <summary>
		/// Without an OnNotifyElem subscriber, an element with a nonzero shadowed part goes through
		/// Notify; a null element or a zero part is dropped.
		/// </summary>
		override public void NotifyElement(LcOpElementClass elData, LcOpStatePart undoFlags, LcOpStateAccess access)
		{
			if (OnNotifyElem != null)
			{
				OnNotifyElem(elData, undoFlags, access);
			}
			else if (elData != null && elData.GetShadowedPart() != 0)
			{
				Notify(elData.GetShadowedPart(), access);
			}
		}

		override public void Notify(LcOpStatePart parts, LcOpStateAccess access)
		{
			if (OnNotify != null)
			{
				OnNotify(parts, access);
			}
		}

		/// <summary>
		/// When OnNotifyEvents has a subscriber, OnNotify does not get the ePART_ALL notification.
		/// </summary>
		override public void NotifyEvent(LcOpStateEvent evnt, LcOpStateAccess access)
		{
			if (OnNotifyEvents != null)
			{
				OnNotifyEvents(evnt, access);
			}
			else
			{
				Notify(LcOpStatePart.ePART_ALL, access);
			}
		}

		/// <summary>
		/// call_base starts true, so with no subscriber, or one leaving it true, this returns
		/// false; a subscriber setting it false makes it return true. Each handler must assign the
		/// out value.
		/// </summary>
		override public bool TryNotifyDelta(LcOpElementClass el_data, LcOpDelta delta, LcOpStatePart undo_flags, LcOpStateAccess access)
		{
			bool call_base = true;
			if (OnNotifyDelta != null)
			{
				OnNotifyDelta(el_data, delta, undo_flags, access, out call_base);
			}
			return !call_base;
		}

		/// <summary>
		/// Reads the main document's state on every access rather than caching it.
		/// </summary>
		static public LcOpState GlobalState
		{
			get { return Autodesk.Pelvotor.Api.Application.MainDocument.State; }
		}

		public delegate void NotifyElemEvent(LcOpElementClass el_data, LcOpStatePart undo_flags, LcOpStateAccess access);
		public event NotifyElemEvent OnNotifyElem;

		public delegate void NotifyPartsEvent(LcOpStatePart parts, LcOpStateAccess access);
		public event NotifyPartsEvent OnNotify;

		public delegate void NotifyEventsEvent(LcOpStateEvent evnt, LcOpStateAccess access);
		public event NotifyEventsEvent OnNotifyEvents;

		public delegate void NotifyDeltaEvent(LcOpElementClass el_data, LcOpDelta delta, LcOpStatePart undo_flags, LcOpStateAccess access, out bool call_base);
		public event NotifyDeltaEvent OnNotifyDelta;
	}
}
