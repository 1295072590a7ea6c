// Engine stand-in: Autodesk.Pelvotor.Api.Model, a model of a document: the file it was loaded from and its
// root item (the stand-in reads no 3D format, so the root item has no children).
using System;
using System.IO;

namespace Autodesk.Pelvotor.Api
{
    public partial class Model
    {
        private DateTime m_loaded_write_time;

        public Model(string fileName, ModelItem rootItem)
        {
            FileName = fileName;
            SourceFileName = fileName;
            RootItem = rootItem;
        }

        internal Model(string fileName)
        {
            FileName = fileName;
            SourceFileName = fileName;
            RootItem = new ModelItem(Path.GetFileName(fileName));
            m_loaded_write_time = File.GetLastWriteTimeUtc(fileName);
        }

        public string FileName { get; private set; }

        public string SourceFileName { get; private set; }

        public ModelItem RootItem { get; private set; }

        /// <summary>Loads the file again when it changed since it was loaded; true when it did.</summary>
        internal bool Reload()
        {
            DateTime now = File.GetLastWriteTimeUtc(FileName);
            if (now == m_loaded_write_time)
                return false;
            m_loaded_write_time = now;
            RootItem = new ModelItem(Path.GetFileName(FileName));
            return true;
        }
    }
}
