// Host API stand-in (Autodesk.Pelvotor.Api.Comment, partial): a copy of a comment, edited apart from it.
namespace Autodesk.Pelvotor.Api
{
    public partial class Comment
    {
        public Comment CreateCopy()
        {
            return (Comment)MemberwiseClone();
        }
    }
}
