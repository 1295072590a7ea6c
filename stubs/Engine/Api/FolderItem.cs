// Host API stand-in: Autodesk.Pelvotor.Api.FolderItem, a plain folder of saved items.
namespace Autodesk.Pelvotor.Api
{
    public class FolderItem : GroupItem
    {
        protected override SavedItem CreateEmptyCopy()
        {
            return new FolderItem();
        }
    }
}
