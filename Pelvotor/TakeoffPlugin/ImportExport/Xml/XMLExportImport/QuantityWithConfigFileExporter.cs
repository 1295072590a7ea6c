/*
 * Extends the quantity exporter so that the configuration section becomes a ConfigFile element
 * wrapping whatever ConfigurationFile writes into it.
 */
namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.XMLExportImport
{
    public class QuantityWithConfigFileExporter : QuantityXMLExporter
    {
        public override void SerializeConfigFile()
        {
            m_writer.WriteStartElement("ConfigFile");
            IConfigurationFile config = new ConfigurationFile();
            config.WriteTo(m_writer);
            m_writer.WriteEndElement();
        }
    }
}
