// Host API stand-in: Autodesk.Pelvotor.Api.DocumentParts.ModelItemPathId, where a model item stands: the
// index of its model and its path within that model.
namespace Autodesk.Pelvotor.Api.DocumentParts
{
    public class ModelItemPathId
    {
        public int ModelIndex { get; set; }
        public string PathId { get; set; }
    }
}
