// Host API stand-in: Autodesk.Pelvotor.Api.CommentCollection, the comments on a saved item.
using System.Collections.ObjectModel;

namespace Autodesk.Pelvotor.Api
{
    public partial class CommentCollection : Collection<Comment>
    {
    }
}
