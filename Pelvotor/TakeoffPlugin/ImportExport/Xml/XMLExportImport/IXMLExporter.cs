/*
 * Exports a takeoff node tree to the named XML file, reporting through a Progress object.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Node;
namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.XMLExportImport
{
    public interface IXMLExporter
    {
        void TakeoffNodeToXML(TakeoffNode takeoff, string fileName, Progress progress);
    }
}
