/*
 * Writes configuration XML, extracts it from a node, and validates a file, returning an error
 * message.
 */
using System.Xml;
namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.XMLExportImport
{
    public interface IConfigurationFile
    {
        void WriteTo(XmlWriter writer);

        string Extract(XmlNode root);

        bool Validate(string filename, out string errorMessage);
    }
}
