// Engine stand-in: host API CommentStatus, the status of a comment.
namespace Autodesk.Pelvotor.Api
{
    public enum CommentStatus { New, Active, Approved, Resolved }
}
