// Engine stand-in: Autodesk.Pelvotor.Api.Model, one model (file) of a document and its tree of items
// under the root item.
namespace Autodesk.Pelvotor.Api
{
    public class Model
    {
        public Model(string fileName, ModelItem rootItem)
        {
            FileName = fileName;
            RootItem = rootItem;
        }

        public string FileName { get; private set; }

        public ModelItem RootItem { get; private set; }
    }
}
