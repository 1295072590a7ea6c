// Plug-in host stand-in: Autodesk.Pelvotor.Api.Plugins.FileProtocolPlugin, a plug-in that opens files
// named by URIs of its schemes (direct reads through a FileProtocolHandle, or get/put to local files).
using System;
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Api.Plugins
{
    public abstract class FileProtocolPlugin : Plugin
    {
        public abstract IEnumerable<string> SupportedSchemes { get; }

        public abstract bool IsRemote { get; }

        public abstract bool SupportsDirectOpen { get; }

        public abstract bool SupportsGetPut { get; }

        public abstract bool SupportsOwnCache { get; }

        public abstract FileProtocolHandle OpenFile(Uri uri, FileProtocolOpenMode mode);

        public abstract bool GetFile(Uri uri, string localPath, Progress progress);

        public abstract bool PutFile(string localPath, Uri uri, Progress progress);

        public abstract bool GetFileToCache(Uri uri, Progress progress, out string cachePath);

        public abstract bool GetFileInfo(Uri uri, FileMetadata info);

        public abstract bool TryResolveAbsolute(string original_parent, string original_child, string resolved_parent, out string resolved_child);

        public abstract bool TryResolveRelative(string resolved_parent, string relative_child, out string resolved_child);

        public abstract bool TryGetDisplayName(Uri uri, out string displayName);

        public abstract bool TryGetVerboseDisplayName(Uri uri, out string displayName);

        public abstract bool TryGetPhysicalPath(Uri uri, out string physicalPath);

        public abstract bool TryGetMRUPath(Uri uri, out string mruPath);
    }
}
