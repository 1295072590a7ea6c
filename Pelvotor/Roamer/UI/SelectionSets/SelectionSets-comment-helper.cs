/*
 * Ties the document's current comments to one owner and reports edits made to them. SetCurrentItem
 * stores a copy of the saved item and publishes its comments as the current ones under OwnerID.
 * When the document's current comments then change while this owner still holds them, the copied
 * comments are compared with the live ones, and SaveCurrentComments is raised with the live
 * collection if they differ. ClearCurrentItem drops the copy and the current comments, after which
 * changes are ignored. The constructor subscribes to the document's change event and disposal
 * unsubscribes, so a helper left undisposed stays subscribed.
 */
using System;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Roamer.Interop;

namespace Autodesk.Pelvotor.Roamer.UI.SelectionSets
{
    using LcOpSavedItem = PelvoTor.clr.LcOpSavedItem;
    public class CurrentCommentHelper : Disposing
    {
        /// <summary>
        /// Snapshot taken when the item was made current; null means no item, and change events are
        /// then ignored. It is not refreshed after the event is raised, so later edits are still
        /// compared with this snapshot.
        /// </summary>
        private SavedItem m_cached_copy = null;

        public CurrentCommentHelper(string owner_id)
        {
            OwnerID = owner_id;
            Application.MainDocument.CurrentComments.Changed += CurrentCommentsChanged;
        }

        protected override void DisposeManaged()
        {
            Application.MainDocument.CurrentComments.Changed -= CurrentCommentsChanged;
        }

        protected override void DisposeManagedChecks()
        {
            base.DisposeManagedChecks();
        }

        /// <summary>
        /// Passes a null index to SetCurrentComments, where the overload below passes the caller's
        /// index.
        /// </summary>
        public void SetCurrentItem(SavedItem item)
        {
            m_cached_copy = item.CreateCopy();

            CommentSearchParams param = new CommentSearchParams();
            param.is_quick_find = false;

            CommentView.SetCurrentComments(Application.MainDocument, OwnerID, item, LcOpSavedItem.GetIconResourceName(item), null);
        }

        public void SetCurrentItem(SavedItem item, int index)
        {
            m_cached_copy = item.CreateCopy();
            
            CommentView.SetCurrentComments(Application.MainDocument, OwnerID, item, LcOpSavedItem.GetIconResourceName(item), index);
        }

        public void ClearCurrentItem()
        {
            m_cached_copy = null;
            CommentView.ClearCurrentComments(Application.MainDocument);
        }

        /// <summary>
        /// True only while the owner string recorded in the document equals this helper's OwnerID,
        /// by ordinal string equality.
        /// </summary>
        public bool IsCurrentOwner
        {
            get { return CommentView.GetCurrentCommentsOwner(Application.MainDocument) == OwnerID; }
        }

        public string OwnerID { get; private set; }

        public event EventHandler<SaveCurrentCommentsArgs> SaveCurrentComments;
        protected virtual void OnSaveCurrentComments()
        {
            SaveCurrentComments?.Invoke(this, new SaveCurrentCommentsArgs(Application.MainDocument.CurrentComments.Value));
        }

        /// <summary>
        /// A count mismatch raises the event at once; otherwise elements are compared in order.
        /// Example: snapshot [a, b] against live [a, c] has equal counts, differs at index 1,
        /// raises one event and stops the loop.
        /// </summary>
        private void CurrentCommentsChanged(object sender, EventArgs e)
        {
            if (IsCurrentOwner && m_cached_copy != null)
            {
                if (m_cached_copy.Comments.Count != Application.MainDocument.CurrentComments.Value.Count)
                {
                    OnSaveCurrentComments();
                }
                else
                {
                    for (int i = 0; i < m_cached_copy.Comments.Count; ++i)
                    {
                        if (!m_cached_copy.Comments[i].Equals(Application.MainDocument.CurrentComments.Value[i]))
                        {
                            OnSaveCurrentComments();
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Carries the comment collection read from the document when the event was raised.
    /// </summary>
    public class SaveCurrentCommentsArgs : System.EventArgs
    {
        private readonly CommentCollection m_comments;

        public SaveCurrentCommentsArgs(CommentCollection comments)
        {
            m_comments = comments;
        }

        public CommentCollection Comments
        {
            get { return m_comments; }
        }
    }
}
