// Host API stand-in: Autodesk.Pelvotor.Api.Search, a search for model items: the document's items that
// meet its conditions (Search.Find.cs).
namespace Autodesk.Pelvotor.Api
{
    public partial class Search
    {
        public ModelItemCollection FindAll(Document document)
        {
            return new ModelItemCollection(Find(document, false));
        }
    }
}
