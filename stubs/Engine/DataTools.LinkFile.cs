// Engine stand-in: the DataTools link file (Roamer.Interop DataTools, partial): the engine reads links
// from and exports them to an XML file. The engine's file layout is not in the files: here each link is
// one element holding its name, SQL, connection string and field map, so what is exported reads back.
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Autodesk.Pelvotor.Roamer.Interop
{
    public partial class DataTools
    {
        /// <summary>Adds the links of the file to the copy being edited (call BeginChanges first).</summary>
        public void ReadLinkFile(string file_name)
        {
            foreach (XElement link in XDocument.Load(file_name).Root.Elements("Link"))
            {
                int idx = NewLink((string)link.Attribute("name"));
                SetSqlString(idx, (string)link.Attribute("sql") ?? string.Empty);
                SetOdbcDriverConnectionString(idx, (string)link.Attribute("connection") ?? string.Empty);
                var fields = new List<Tuple<string, string>>();
                foreach (XElement field in link.Elements("Field"))
                    fields.Add(Tuple.Create((string)field.Attribute("name"), (string)field.Attribute("display")));
                SetFieldMap(idx, fields);
            }
        }

        /// <summary>Writes the links at the given indices of the copy being edited to the file.</summary>
        public void ExportFileFromReadLinks(string file_name, List<int> link_idxs)
        {
            List<string> names = GetLinks();
            var root = new XElement("DataToolsLinks");
            foreach (int idx in link_idxs)
            {
                var link = new XElement("Link",
                    new XAttribute("name", names[idx]),
                    new XAttribute("sql", GetSqlString(idx) ?? string.Empty),
                    new XAttribute("connection", GetOdbcDriverConnectionString(idx) ?? string.Empty));
                foreach (Tuple<string, string> field in GetFieldMap(idx))
                    link.Add(new XElement("Field", new XAttribute("name", field.Item1 ?? string.Empty), new XAttribute("display", field.Item2 ?? string.Empty)));
                root.Add(link);
            }
            new XDocument(root).Save(file_name);
        }
    }
}
