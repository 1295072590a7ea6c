/*
 * A catalog XML parser whose config-file lookup returns the string that a new ConfigurationFile
 * extracts from the given root node.
 */
using System.Xml;

namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.XMLExportImport
{
    public class CatalogWithConfigFileParser : CatalogXMLFilePaser
    {
        public override string GetConfigFile(XmlNode root)
        {
            IConfigurationFile configFile = new ConfigurationFile();
            return configFile.Extract(root);
        }
    }
}
