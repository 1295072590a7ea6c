// Host API stand-in: Autodesk.Pelvotor.Api.ModelItem (partial): IsInsert, whether the item is an insert (an
// instance of shared geometry). The stand-in document's items are no inserts.
namespace Autodesk.Pelvotor.Api
{
    public partial class ModelItem
    {
        public bool IsInsert
        {
            get { return false; }
        }
    }
}
