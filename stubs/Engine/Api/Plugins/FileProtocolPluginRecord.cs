// Plug-in host stand-in: Autodesk.Pelvotor.Api.Plugins.FileProtocolPluginRecord, the record of a
// FileProtocolPlugin.
using System;

namespace Autodesk.Pelvotor.Api.Plugins
{
    public class FileProtocolPluginRecord : PluginRecord
    {
        internal FileProtocolPluginRecord(Type type) : base(type)
        {
        }
    }
}
