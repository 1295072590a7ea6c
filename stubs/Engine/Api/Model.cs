// Engine stand-in: Autodesk.Pelvotor.Api.Model, a model of a document: the file it was loaded from (a URI's
// model: the URI, its bytes in a local cache file) and its root item (the stand-in reads no 3D format, so
// the root item has no children).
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
            LocalFileName = fileName;
            RootItem = rootItem;
        }

        /// <summary>A model named fileName whose bytes were loaded from localFileName.</summary>
        internal Model(string fileName, string localFileName)
        {
            FileName = fileName;
            SourceFileName = fileName;
            LocalFileName = localFileName;
            RootItem = new ModelItem(Path.GetFileName(localFileName));
            m_loaded_write_time = File.GetLastWriteTimeUtc(localFileName);
        }

        public string FileName { get; private set; }

        public string SourceFileName { get; private set; }

        public ModelItem RootItem { get; private set; }

        /// <summary>The local file the model's bytes were loaded from.</summary>
        internal string LocalFileName { get; private set; }

        /// <summary>Loads the file again when it changed since it was loaded; true when it did.</summary>
        internal bool Reload()
        {
            DateTime now = File.GetLastWriteTimeUtc(LocalFileName);
            if (now == m_loaded_write_time)
                return false;
            m_loaded_write_time = now;
            RootItem = new ModelItem(Path.GetFileName(LocalFileName));
            return true;
        }
    }
}
