// Engine stand-in: Autodesk.Pelvotor.Api.Document exported or published to a file. The stand-in writes
// no 3D format: the file gets the bytes of the document's file (as SaveFile does); the document keeps its
// own name.
using System;
using System.IO;

namespace Autodesk.Pelvotor.Api
{
    public partial class Document
    {
        /// <summary>False when the document has no file to export.</summary>
        public bool TryExportToNwd(string fileName, NwdExportOptions options)
        {
            return CopyFileTo(fileName);
        }

        // The document's file copied to the file name (unless it names the same file); false when the document has no file.
        private bool CopyFileTo(string fileName)
        {
            if (string.IsNullOrEmpty(m_file_name) || !File.Exists(m_file_name))
                return false;
            if (string.Compare(Path.GetFullPath(m_file_name), Path.GetFullPath(fileName), StringComparison.OrdinalIgnoreCase) != 0)
                File.Copy(m_file_name, fileName, true);
            return true;
        }

        /// <summary>As TryExportToNwd; the stand-in's file holds no publish properties.</summary>
        public bool TryPublishFile(string fileName, NwdExportOptions options, PublishProperties properties)
        {
            return TryExportToNwd(fileName, options);
        }
    }
}
