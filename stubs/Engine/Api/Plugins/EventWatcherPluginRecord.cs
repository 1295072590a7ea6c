// Plug-in host stand-in: Autodesk.Pelvotor.Api.Plugins.EventWatcherPluginRecord, the record of an
// EventWatcherPlugin (loaded by the host at start).
using System;

namespace Autodesk.Pelvotor.Api.Plugins
{
    public class EventWatcherPluginRecord : PluginRecord
    {
        internal EventWatcherPluginRecord(Type type) : base(type)
        {
        }
    }
}
