// Host API stand-in (Autodesk.Pelvotor.Api.Document, partial): a new comment with an id no other comment
// made by this document holds, its author and the time it was made (UTC).
using System;

namespace Autodesk.Pelvotor.Api
{
    public partial class Document
    {
        private int m_last_comment_id;

        public Comment CreateCommentWithUniqueId(string body, CommentStatus status, Assignee author)
        {
            return new Comment(body, status)
            {
                Id = ++m_last_comment_id,
                Author = author,
                CreationDate = DateTime.UtcNow,
            };
        }
    }
}
