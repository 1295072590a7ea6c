/*
 * The three answers to a catalog item conflict: replace, keep, or cancel.
 */
namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Common
{
    public enum CatalogItemConflictResult
    {
        Replace, Keep, Cancel
    }
}
