// Host API stand-in: Autodesk.Pelvotor.Api.Search, a search for model items. Plain: the stand-in
// document holds no model geometry to search, so it finds nothing.
namespace Autodesk.Pelvotor.Api
{
    public partial class Search
    {
        public ModelItemCollection FindAll(Document document)
        {
            return new ModelItemCollection();
        }
    }
}
