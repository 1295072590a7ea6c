/*
 * Adds a ConfigFile element to the catalog XML export, filled by a new ConfigurationFile that
 * writes itself into the inherited m_writer.
 */
using System.Xml;

namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.XMLExportImport
{
    public class CatalogWithConfigFileExporter : CatalogXMLExporter
    {
        public override void SerializeConfigFile()
        {
            m_writer.WriteStartElement("ConfigFile");
            IConfigurationFile configFile = new ConfigurationFile();
            configFile.WriteTo(m_writer);
            m_writer.WriteEndElement();
        }
    }
}
