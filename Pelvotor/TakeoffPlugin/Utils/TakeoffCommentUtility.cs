using System.Text;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.TakeoffPlugin.Utils
{
    /// <summary>
    /// The comments of takeoff rows: reading a row's stored comments (UTF-8 text, one comment a line)
    /// and which row the comments pane follows.
    /// </summary>
    public static class TakeoffCommentUtility
    {
        public static LcTkTableEnum CurrentCommentEntityType { get; private set; }
        public static long CurrentCommentEntityId { get; private set; } = -1;

        public static void DeserializeComment(byte[] data, CommentCollection comments)
        {
            if (data == null)
                return;
            int id = 1;
            foreach (string line in Encoding.UTF8.GetString(data).Split('\n'))
            {
                if (line.Trim().Length > 0)
                    comments.Add(new Comment(line.TrimEnd('\r')) { Id = id++ });
            }
        }

        public static void ChangeCommentEntity(LcTkTableEnum type, long id)
        {
            CurrentCommentEntityType = type;
            CurrentCommentEntityId = id;
        }

        public static void ClearCommentEntity()
        {
            CurrentCommentEntityType = LcTkTableEnum.INVALID;
            CurrentCommentEntityId = -1;
        }

        /// <summary>
        /// After an undo or redo: the row the comments pane follows is let go when it no longer exists.
        /// </summary>
        public static void RefreshCommentEntity()
        {
            if (CurrentCommentEntityType == LcTkTableEnum.INVALID || CurrentCommentEntityId < 0)
                return;
            if (DatabaseUtilities.SelectEntity(CurrentCommentEntityType, CurrentCommentEntityId).Count == 0)
                ClearCommentEntity();
        }
    }
}
