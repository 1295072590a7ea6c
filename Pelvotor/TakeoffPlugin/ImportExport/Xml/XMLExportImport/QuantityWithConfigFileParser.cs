/*
 * Extends the catalog parser so the config file comes from ConfigurationFile.Extract applied to
 * the document root.
 */
using System.Xml;

namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.XMLExportImport
{
    public class QuantityWithConfigFileParser : CatalogXMLFilePaser
    {
        public override string GetConfigFile(XmlNode root)
        {
            IConfigurationFile config = new ConfigurationFile();
            return config.Extract(root);
        }
    }
}
