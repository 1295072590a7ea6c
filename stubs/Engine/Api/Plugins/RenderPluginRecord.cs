// Plug-in host stand-in: Autodesk.Pelvotor.Api.Plugins.RenderPluginRecord, the record of a RenderPlugin
// (loaded by the host at start, so that it draws into the views).
using System;

namespace Autodesk.Pelvotor.Api.Plugins
{
    public class RenderPluginRecord : PluginRecord
    {
        internal RenderPluginRecord(Type type) : base(type)
        {
        }

        public new RenderPlugin LoadedPlugin { get { return (RenderPlugin)base.LoadedPlugin; } }
    }
}
