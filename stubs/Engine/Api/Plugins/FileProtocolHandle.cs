// Plug-in host stand-in: Autodesk.Pelvotor.Api.Plugins.FileProtocolHandle, a file a FileProtocolPlugin
// opened, read and written by blocks.
namespace Autodesk.Pelvotor.Api.Plugins
{
    public abstract class FileProtocolHandle
    {
        public abstract bool Close();

        /// <summary>Reads count bytes at offset into data; true only when all were read.</summary>
        public abstract bool Read(byte[] data, ulong offset, ulong count);

        public abstract bool Write(byte[] data, ulong offset, ulong count);
    }
}
