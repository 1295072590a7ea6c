// Host API stand-in: Autodesk.Pelvotor.Api.InfoPropertyCategoryCollection (partial): whether the collection
// was disposed, as the sheet browser (030 SheetVM) asks; the document keeps its sheets' collections, never disposed.
namespace Autodesk.Pelvotor.Api
{
    public partial class InfoPropertyCategoryCollection
    {
        public bool IsDisposed { get { return false; } }
    }
}
