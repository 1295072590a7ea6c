// Engine stand-in: host API CommentCollection members the clash results use.
namespace Autodesk.Pelvotor.Api
{
    public partial class CommentCollection
    {
        public void CopyFrom(CommentCollection other)
        {
            Clear();
            foreach (var c in other) Add(c);
        }
    }
}
