using System;

namespace Autodesk.Pelvotor.Api.Interop
{
	/// <summary>
	/// Turns native found-comment callbacks into a managed event.
	/// </summary>
	internal class SelectionSetsFoundCommentNotify : LcRmSelectionSetsFoundCommentNotify
	{
		// Summary:
		//     Notification of each comment - call SetNotify() first
		//
		// Parameters:
		//   item:
		//     Item comment has been added to
		//
		//   index:
		//     Index of the found comment for the item
		public sealed override void OnFoundComment(
      SavedItem item, Int32 index)
		{
			// With no subscriber, callbacks are dropped silently.
			if (null != m_set_changed_event)
			{
				m_set_changed_event(this,
				new SelectionSetsFoundCommentNotifyEventArgs(item, index));
			}
		}

		public SelectionSetsFoundCommentNotify()
		{
		}
	}
}
