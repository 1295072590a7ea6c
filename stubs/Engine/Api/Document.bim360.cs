// Host API stand-in: Document.CurrentFileName (the document's file, as FileName) and FileNameChanged,
// raised when the document's file name changes (open, clear, save as: Document.vault.cs); and opening or
// appending a file named by a URI through the loaded file protocol plug-in that serves its scheme, as
// the host does for a remote file: its size (GetFileInfo), then its bytes read through the plug-in's
// handle into a local cache file, the model, named by the URI (no bytes: no model).
using System;
using System.IO;
using System.Linq;
using Autodesk.Pelvotor.Api.Plugins;

namespace Autodesk.Pelvotor.Api
{
    public partial class Document
    {
        public string CurrentFileName { get { return FileName; } }

        public event EventHandler<EventArgs> FileNameChanged;

        /// <summary>The loaded file protocol plug-in that serves the scheme of the URI fileName; null for a local file.</summary>
        private static FileProtocolPlugin FindProtocol(string fileName)
        {
            Uri address;
            if (!Uri.TryCreate(fileName, UriKind.Absolute, out address) || address.IsFile)
                return null;
            return Application.Plugins.PluginRecords.OfType<FileProtocolPluginRecord>()
                .Select(r => r.LoadedPlugin as FileProtocolPlugin)
                .FirstOrDefault(p => p != null && p.SupportedSchemes.Contains(address.Scheme));
        }

        /// <summary>The local cache file the URI's bytes were read into; null when they could not be read, or there were none.</summary>
        private static string FetchThroughProtocol(string uri, FileProtocolPlugin protocol)
        {
            var address = new Uri(uri);
            var info = new FileMetadata();
            if (!protocol.GetFileInfo(address, info) || info.Size == 0)
                return null;
            FileProtocolHandle handle = protocol.OpenFile(address, FileProtocolOpenMode.Read);
            if (handle == null)
                return null;
            var data = new byte[info.Size];
            bool read = handle.Read(data, 0, info.Size);
            handle.Close();
            if (!read)
                return null;
            string cache = Path.Combine(Path.GetTempPath(), "Pelvotor-cache", Guid.NewGuid().ToString("N"), Path.GetFileName(address.AbsolutePath));
            Directory.CreateDirectory(Path.GetDirectoryName(cache));
            File.WriteAllBytes(cache, data);
            return cache;
        }

        internal void OnFileNameChanged()
        {
            FileNameChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
