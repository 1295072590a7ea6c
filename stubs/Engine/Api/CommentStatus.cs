// Host API stand-in: Autodesk.Pelvotor.Api.CommentStatus, the review state of a comment.
namespace Autodesk.Pelvotor.Api
{
    public enum CommentStatus
    {
        New,
        Active,
        Approved,
        Resolved,
    }
}
