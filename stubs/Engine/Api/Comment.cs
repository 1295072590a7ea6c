// Host API stand-in: Autodesk.Pelvotor.Api.Comment, a comment on a saved item (its text).
namespace Autodesk.Pelvotor.Api
{
    public partial class Comment
    {
        public Comment(string body)
        {
            Body = body;
        }

        public string Body { get; set; }

        public override string ToString()
        {
            return Body;
        }
    }
}
