using System;

namespace Autodesk.Pelvotor.Api.Interop
{
    //virtual method notifying of found comments
    internal class SelectionSetsFoundCommentNotify : LcRmSelectionSetsFoundCommentNotify
    {
        //this is a derived class of native interface, it will override the native method in native code routine
        public override sealed void OnFoundComment(Autodesk.Pelvotor.Api.SavedItem item, int index)
        {
            // Nothing is raised when no handler is attached, so a found comment with no listeners
            // is silently dropped.
            if (m_set_changed_event != null)
            {
                // The delegate is copied to a local so a handler removed between the check and the
                // call cannot make the invocation null.
                EventHandler<SelectionSetsFoundCommentNotifyEventArgs> e = m_set_changed_event;

                SelectionSetsFoundCommentNotifyEventArgs args = new SelectionSetsFoundCommentNotifyEventArgs(item, index);
                e(this, args);
            }
        }
    }
}
