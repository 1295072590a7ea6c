// Host API stand-in: Autodesk.Pelvotor.Api.HyperlinkCollection, the links attached to a model item.
using System.Collections.ObjectModel;

namespace Autodesk.Pelvotor.Api
{
    public class HyperlinkCollection : Collection<Hyperlink>
    {
    }
}
