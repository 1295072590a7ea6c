using System;
using System.IO;
using System.Text;
using System.Xml;

using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.XMLExportImport
{
    /// <summary>
    /// Carries the takeoff configuration workbook into and out of a catalog or quantity XML file.
    /// Temporary files are used to pass it to and from the config manager.
    /// </summary>
    public sealed class ConfigurationFile : IConfigurationFile
    {
        public const string ConfigurationFileName = "TakeoffConfiguration";

        /// <summary>
        /// get the configuration data from the takeoff plugin api and convert it to a string that will be written to the .nwc xml file
        /// </summary>
        /// <param name="writer">the XmlWriter in XMLCatalogExporter when writing element( XmlWriter.WriteStartElement() and XmlWriter.WriteEndElement() ) for configuration data </param>
        public void WriteTo(XmlWriter writer)
        {
            LcTkConfigManager m_mgr = LcTkConfigManager.Instance;

            // A null or empty path means there is no configuration to embed, so the caller's
            // ConfigFile element stays empty.
            string tempConfigFile = m_mgr.GetTempConfigFile();
            if (string.IsNullOrEmpty(tempConfigFile)) return;

            XmlDocument doc = new XmlDocument();
            // The temporary file is deleted right after loading; from then on, only the document
            // in memory is used.
            doc.Load(tempConfigFile);
            // remove the temporary config file after get the data
            File.Delete(tempConfigFile);

            // Only the first Workbook element is copied, written as a whole subtree into the
            // caller's open writer.
            XmlNode root = doc.GetElementsByTagName("Workbook")[0];
            if (null == root) return;

            root.WriteTo(writer);
        }

        /// <summary>
        /// get the content of the COnfigFile node in .nwc file and write it to temp config file
        /// </summary>
        /// <param name="root">the COnfigFile node in xml file</param>
        /// <returns></returns>
        public string Extract(XmlNode root)
        {
            // Returns null when either ConfigFile or Workbook is missing; callers treat null as no
            // configuration.
            string file = null;
            // find the ConfigFile child of the Takeoff node
            XmlNode configNode = FindFirstChild(root, "ConfigFile");
            if (null == configNode) return null;

            // find the Workbook child of the COnfigFile node
            XmlNode projectConfigNode = FindFirstChild(configNode, "Workbook");
            if (null == projectConfigNode)return null;

            // write the child of the COnfigFile node to a config file and return the path of this config file
            file = Path.GetTempPath() + ConfigurationFileName + Path.GetRandomFileName() + ".xml";
            if (File.Exists(file)) File.Delete(file);

            var settings = new XmlWriterSettings { Indent = true, NewLineChars = "\r\n", IndentChars = "\t" , Encoding = Encoding.UTF8 };
            using (XmlWriter w = XmlWriter.Create(file, settings))
            {
                projectConfigNode.WriteTo(w);
            }

            return file;
        }

        /// <summary>
        /// validate the config file with plugin api
        /// </summary>
        /// <param name="filename">the path of the config file to be validated</param>
        /// <param name="errorMessage">the message that show the reason the config file is invalid</param>
        /// <returns></returns>
        public bool Validate(string filename, out string errorMessage)
        {
            errorMessage = null;
            LcTkConfigManager m_mgr = LcTkConfigManager.Instance;
            return m_mgr.ValidateConfigFileCompatible(filename, out errorMessage);
        }

        /// <summary>
        /// find the first child node of the "parent" node
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="childName"></param>
        /// <returns></returns>
        private XmlNode FindFirstChild(XmlNode parent, string childName)
        {
            // Matches direct children only, by exact case-sensitive name, and returns null when
            // none matches.
            XmlNode child = null;
            foreach (XmlNode node in parent.ChildNodes)
            {
                if (node.Name.Equals(childName))
                {
                    child = node;
                    break;
                }
            }
            return child;
        }
    }
}
