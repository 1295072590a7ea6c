// Plug-in host stand-in: Autodesk.Pelvotor.Api.Plugins.FileProtocolOpenMode, how OpenFile opens a file.
namespace Autodesk.Pelvotor.Api.Plugins
{
    public enum FileProtocolOpenMode
    {
        Read,
        Write
    }
}
