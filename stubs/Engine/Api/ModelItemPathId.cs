// Host API stand-in: Autodesk.Pelvotor.Api.DocumentParts.ModelItemPathId, where a model item stands: the
// index of its model in the document and its path of child indexes from the model's root item ("/" for
// the root, else "i/j/..." ), as DocumentModels.CreatePathId gives it and ResolvePathId reads it.
namespace Autodesk.Pelvotor.Api.DocumentParts
{
    public class ModelItemPathId
    {
        public int ModelIndex { get; set; } = -1;
        public string PathId { get; set; }
    }
}
