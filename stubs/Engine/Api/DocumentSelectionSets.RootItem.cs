// Host API stand-in: the folder that holds a document's selection sets (the saved items commands
// add to it and list it).
namespace Autodesk.Pelvotor.Api
{
    public partial class DocumentSelectionSets
    {
        private readonly FolderItem m_root_item = new FolderItem();

        public FolderItem RootItem { get { return m_root_item; } }
    }
}
