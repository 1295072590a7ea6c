/*
 * Watches the document's current comments and, while this helper's owner id owns them, raises
 * SaveCurrentComments with the current comments whenever they differ from a snapshot of the item
 * they came from. SetCurrentItem takes the snapshot and makes the item's comments the current
 * source; ClearCurrentItem drops both. The Changed subscription made in the constructor lasts
 * until disposal.
 */
using System;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Gui.Utilities
{
    public class CurrentCommentHelper : Disposing
    {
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

        public void SetCurrentItem(SavedItem item)
        {
            m_cached_copy = item.CreateCopy();
            Application.MainDocument.CurrentComments.ChangeSource(OwnerID, item.Comments);
        }

        public void SetCurrentItem(SavedItem item, int index)
        {
            m_cached_copy = item.CreateCopy();
            Application.MainDocument.CurrentComments.ChangeSource(OwnerID, item.Comments, index);
        }

        public void ClearCurrentItem()
        {
            m_cached_copy = null;
            Application.MainDocument.CurrentComments.ClearSource();
        }

        public bool IsCurrentOwner
        {
            get
            {
                return Application.MainDocument.CurrentComments.Owner == OwnerID;
            }
        }

        public event EventHandler<SaveCurrentCommentsArgs> SaveCurrentComments;

        protected virtual void OnSaveCurrentComments()
        {
            if (SaveCurrentComments != null)
            {
                SaveCurrentComments(this, new SaveCurrentCommentsArgs(Application.MainDocument.CurrentComments.Value));
            }
        }

        /// <summary>
        /// Changes are ignored unless this helper owns the comments and holds a snapshot. A
        /// different count, or the first index where Equals fails, raises the event once. The
        /// snapshot is not refreshed, so each later change that still differs raises it again.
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
                    for (int index = 0; index < m_cached_copy.Comments.Count; index++)
                    {
                        if (!m_cached_copy.Comments[index].Equals(Application.MainDocument.CurrentComments.Value[index]))
                        {
                            OnSaveCurrentComments();
                            break;
                        }
                    }
                }
            }
        }

        public string OwnerID { get; private set; }

        SavedItem m_cached_copy = null;
    }

    /// <summary>
    /// Carries the comment collection that was current when the event was raised.
    /// </summary>
    public class SaveCurrentCommentsArgs : EventArgs
    {
        public SaveCurrentCommentsArgs(CommentCollection comments)
        {
            m_comments = comments;
        }

        public CommentCollection Comments
        {
            get
            {
                return m_comments;
            }
        }

        private readonly CommentCollection m_comments;
    }

}
