// Engine stand-in: host API Comment members the clash results use: a comment with a status.
namespace Autodesk.Pelvotor.Api
{
    public partial class Comment
    {
        public Comment(string body, CommentStatus status) : this(body) { Status = status; }
        public CommentStatus Status { get; set; }
    }
}
