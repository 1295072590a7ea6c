// Plug-in host stand-in: Autodesk.Pelvotor.Api.Plugins.ClashResultActionPluginRecord, the record of a
// ClashResultActionPlugin.
using System;

namespace Autodesk.Pelvotor.Api.Plugins
{
    public class ClashResultActionPluginRecord : PluginRecord
    {
        internal ClashResultActionPluginRecord(Type type) : base(type)
        {
        }
    }
}
