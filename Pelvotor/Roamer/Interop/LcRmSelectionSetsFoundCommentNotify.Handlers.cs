using System;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Roamer.Interop
{
    public partial class LcRmSelectionSetsFoundCommentNotify
    {
        /// <summary>
        /// Handlers for found comments; SelectionSetsFoundCommentNotify raises them from
        /// OnFoundComment.
        /// </summary>
        internal EventHandler<SelectionSetsFoundCommentNotifyEventArgs> m_set_changed_event;

        /// <summary>
        /// Creates the native notifier that the comments set calls back (see SetNotify).
        /// </summary>
        protected unsafe LcRmSelectionSetsFoundCommentNotify()
            : this(new NativeHandleInit(NativeMethods.LcRmSelectionSetsFoundCommentNotify_New(), NativeHandleOwnership.Owned, null))
        {
            NativeMethods.LcRmSelectionSetsFoundCommentNotify_SetTarget(GetNativePtr(), this);
        }

        private LcRmSelectionSetsFoundCommentNotify(NativeHandleInit init)
            : base(ref init)
        {
        }

        /// <summary>
        /// Called for each comment found on a saved item; index is the comment's index on it.
        /// </summary>
        public virtual void OnFoundComment(SavedItem item, Int32 index)
        {
        }
    }
}
