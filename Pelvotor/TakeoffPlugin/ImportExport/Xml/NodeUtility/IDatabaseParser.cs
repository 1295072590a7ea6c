using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Node;

namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.NodeUtility
{
    /// <summary>
    /// Reads the takeoff database into a TakeoffNode tree (the counterpart of IDatabaseImporter).
    /// </summary>
    public interface IDatabaseParser
    {
        TakeoffNode ParseDatabase(Progress progress);
    }
}
