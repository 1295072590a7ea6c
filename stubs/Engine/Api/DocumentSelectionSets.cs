// Host API stand-in: Autodesk.Pelvotor.Api.DocumentSelectionSets, the document's selection and search
// sets (their root folder).
namespace Autodesk.Pelvotor.Api
{
    public class DocumentSelectionSets
    {
        public FolderItem RootItem { get; } = new FolderItem();
    }
}
