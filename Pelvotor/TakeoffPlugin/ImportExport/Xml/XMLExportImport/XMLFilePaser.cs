/*
 * Loads a takeoff XML file, validates it against the catalog and quantity schemas found in the
 * schemas data directory, and picks a version-specific parser from the root's namespace. The
 * constructor does all loading and checking. It throws CatalogFormatCorruptException with a
 * localized message on malformed XML, a schema failure, a missing Takeoff element or an unknown
 * version. ParseCatalog then validates the embedded config file and hands the kept Takeoff node to
 * the chosen parser along with the current progress object. Each config check extracts a fresh
 * temporary file and deletes it afterwards.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Schema;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Common;
using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Node;

namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.XMLExportImport
{
    using Autodesk.Pelvotor.Api.Interop;
    using LcUResource = PelvoTor.clr.LcUResource;
    public class XMLFilePaser
    {
        // Constants:
        public const string SchemasDirectory = "schemas";

        // Fields:
        private XmlNode m_root;
        private CatalogXMLFilePaser m_parser;

        // Constructors:
        public XMLFilePaser(string filename, Progress progress = null)
        {
            ShowProgress = progress;

            var reader = new XmlReaderSettings();

            AddSchemasValidator(reader);

            reader.ValidationType = ValidationType.Schema;

            using (var xmlReader = XmlReader.Create(filename, reader))
            {
                var xmlDoc = new XmlDocument();

                try
                {
                    xmlDoc.Load(xmlReader);
                    // Validate with a null handler raises XmlSchemaValidationException on the
                    // first error instead of reporting it, and the second catch turns that into
                    // the validation-failed message.
                    xmlDoc.Validate(null);
                }
                catch (XmlException)
                {
                    string message = Autodesk.Pelvotor.Api.Application.Resources.
                        TryGetString("TakeoffPlugin_Catalog_XML_Corrupt");
                    throw new CatalogFormatCorruptException(message);
                }
                catch (System.Xml.Schema.XmlSchemaValidationException)
                {
                    string message = Autodesk.Pelvotor.Api.Application.Resources.
                        TryGetString("TakeoffPlugin_Catalog_Validation_Failed");
                    throw new CatalogFormatCorruptException(message);
                }

                // Only the first Takeoff element in the document is used; any later ones are
                // ignored.
                m_root = xmlDoc.GetElementsByTagName("Takeoff")[0];
 
                if (m_root == null)
                {
                    string message = Autodesk.Pelvotor.Api.Application.Resources.
                        TryGetString("TakeoffPlugin_Catalog_TakeoffNode_Missing");
                    throw new CatalogFormatCorruptException(message);
                }

                string version = GetVersionString(m_root);
                // ValidateVersion must run before GetCatalogParser, which returns null for a
                // version it does not know; the check ensures m_parser is set by the time the
                // constructor returns.
                ValidateVersion(version);
                m_parser = GetCatalogParser(version);
            }
            // File is set only after every check has passed.
            File = filename;
        }


        // Properties:
        public string File
        {
            get;
            set;
        }

        protected Progress ShowProgress
        {
            get;
            set;
        }

        // Methods:
        public TakeoffNode ParseCatalog()
        {
            string error;
            // An incompatible config file stops parsing before any node is read, and the
            // validator's message becomes the exception text.
            if (!ValidateConfigFile(out error))
                throw new CatalogFormatCorruptException(error);

            return m_parser.ParseRoot(m_root, ShowProgress);
        }

        public string GetConfigFile()
        {
            return m_parser.GetConfigFile(m_root);
        }

        /// <summary>
        /// Extracts the config file to a temporary path and validates it; a file that has no config
        /// file counts as valid. The finally block deletes the extracted file whether validation
        /// returns or throws, so each call works on its own copy.
        /// </summary>
        public bool ValidateConfigFile(out string errorMessage)
        {
            bool result = false; errorMessage = string.Empty;

            string config_file = GetConfigFile();
            try
            {
                // if there is no config file to validate, return true
                if (string.IsNullOrEmpty(config_file)){
                    result = true;
                }
                else
                {
                    var config = new ConfigurationFile();
                    result = config.Validate(config_file, out errorMessage);
                }
            }
            finally
            {
                // remove the config file extracted from .nwc file
                if (!string.IsNullOrEmpty(config_file) && System.IO.File.Exists(config_file)) System.IO.File.Delete(config_file);
            }
            return result;
        }

        protected virtual void AddSchemasValidator(XmlReaderSettings reader)
        {
            string schema_uri;
            string schema_xsd;
            string schema_path;

            // Validate against a taekoff catalog file
            schema_uri = "http://download.autodesk.com/us/pelvotor/schemas/nw-TakeoffCatalog-10.0.xsd";
            schema_xsd = "nw-TakeoffCatalog-10.0.xsd";
            // A schema whose file is not found in the data directory is not added, and the reader
            // then has no schema for that namespace.
            if (LcUResource.FindDataFile(SchemasDirectory, schema_xsd, out schema_path))
            {
                reader.Schemas.Add(schema_uri, schema_path);
            }
            // Validate against a taekoff quantity file
            schema_uri = "http://download.autodesk.com/us/pelvotor/schemas/nw-TakeoffQuantity-10.0.xsd";
            schema_xsd = "nw-TakeoffQuantity-10.0.xsd";
            if (LcUResource.FindDataFile(SchemasDirectory, schema_xsd, out schema_path))
            {
                reader.Schemas.Add(schema_uri, schema_path);
            }
        }

        /// <summary>
        /// Takes the root namespace, requires the fixed schema prefix and drops the last four
        /// characters of what follows. For example, a tail of nw-TakeoffQuantity-10.0.xsd gives
        /// nw-TakeoffQuantity-10.0. A namespace with another prefix, or a tail of four characters
        /// or fewer, gives null, which ValidateVersion then rejects.
        /// </summary>
        protected virtual string GetVersionString(XmlNode root)
        {
            string version = null;
            string schema_url = root.NamespaceURI;
            if (!string.IsNullOrEmpty(schema_url) &&
                schema_url.StartsWith("http://download.autodesk.com/us/pelvotor/schemas/"))
            {
                string tail = schema_url.Substring("http://download.autodesk.com/us/pelvotor/schemas/".Length);
                if (tail.Length > ".xsd".Length)
                {
                    version = tail.Substring(0, tail.Length - ".xsd".Length);
                }
            }

            return version;
        }

        protected virtual void ValidateVersion(string version)
        {
            bool version_ok = false;
            if ("nw-TakeoffCatalog-10.0".Equals(version) ||
                "nw-TakeoffQuantity-10.0".Equals(version))
            {
                version_ok = true;
            }
            
            if (!version_ok)
            {
                string message = Autodesk.Pelvotor.Api.Application.Resources.
                        TryGetString("TakeoffPlugin_Catalog_Version_Unknown");
                throw new Common.CatalogFormatCorruptException(message);
            }
        }

        protected CatalogXMLFilePaser GetCatalogParser(string catalogVersion)
        {
            CatalogXMLFilePaser parser = null;
            // Only the two versions accepted by ValidateVersion have cases, so a subclass that
            // widens ValidateVersion must add a case here as well.
            switch (catalogVersion)
            {
                case "nw-TakeoffQuantity-10.0":
                    parser = new QuantityWithConfigFileParser();
                    break;

                case "nw-TakeoffCatalog-10.0":
                    parser = new CatalogWithConfigFileParser();
                    break;
            }
            return parser;
        }

        /// <summary>
        /// Replaces the progress object that later ParseCatalog calls pass to the parser.
        /// </summary>
        public void ResetProgress(Progress progress)
        {
            ShowProgress = progress;
        }
    }
}
