/*
 * Derives from LcRmSelectionSetsFoundCommentNotify and overrides OnFoundComment to raise
 * m_set_changed_event, passing the saved item and index in a
 * SelectionSetsFoundCommentNotifyEventArgs.
 */
using Autodesk.Pelvotor.Api.CustomControls;
using Autodesk.Pelvotor.Api.DocumentParts;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.Internal.Framework;
using Autodesk.Pelvotor.Api.Remoting;
using Autodesk.Pelvotor.Api.Remoting.Internal.Messages;

namespace Autodesk.Pelvotor.Api.Interop
{
    internal partial class SelectionSetsFoundCommentNotify : LcRmSelectionSetsFoundCommentNotify
    {
        public sealed override void OnFoundComment(Autodesk.Pelvotor.Api.SavedItem item, int index)
        {
            // With no subscribers the event field is null, and the call returns without doing
            // anything.
            if (null != m_set_changed_event)
            {
                m_set_changed_event(this, new SelectionSetsFoundCommentNotifyEventArgs(item, index));
            }
        }

        public SelectionSetsFoundCommentNotify()
        {
        }
    }
}
