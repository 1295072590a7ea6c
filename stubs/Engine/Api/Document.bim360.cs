// Host API stand-in: Document.CurrentFileName (the document's file, as FileName) and FileNameChanged,
// raised when the document's file name changes (open, clear, save as: Document.vault.cs); and opening a
// file named by a URI through the file protocol plug-in that serves its scheme, as the host does for a
// remote file: its size (GetFileInfo), then its bytes read through the plug-in's handle into a local
// cache file, which becomes the document's one model under the URI's name.
using System;
using System.IO;
using Autodesk.Pelvotor.Api.Plugins;

namespace Autodesk.Pelvotor.Api
{
    public partial class Document
    {
        public string CurrentFileName { get { return FileName; } }

        public event EventHandler<EventArgs> FileNameChanged;

        internal bool TryOpenThroughProtocol(string uri, FileProtocolPlugin protocol)
        {
            var address = new Uri(uri);
            var info = new FileMetadata();
            if (!protocol.GetFileInfo(address, info))
                return false;
            FileProtocolHandle handle = protocol.OpenFile(address, FileProtocolOpenMode.Read);
            if (handle == null)
                return false;
            var data = new byte[info.Size];
            bool read = handle.Read(data, 0, info.Size);
            handle.Close();
            if (!read)
                return false;
            string cache = Path.Combine(Path.GetTempPath(), "Pelvotor-cache", Guid.NewGuid().ToString("N"), Path.GetFileName(address.AbsolutePath));
            Directory.CreateDirectory(Path.GetDirectoryName(cache));
            File.WriteAllBytes(cache, data);
            if (!TryOpenFile(cache))
                return false;
            m_file_name = uri;
            OnFileNameChanged();
            return true;
        }

        internal void OnFileNameChanged()
        {
            FileNameChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
