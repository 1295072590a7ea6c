/*
 * Asks for a decision on a catalog item conflict, given a message and caption.
 */
namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Common
{
    public interface IResolveCatalogItemConflict
    {
        CatalogItemConflictResult ResolveConflict(string message, string caption);
    }
}
