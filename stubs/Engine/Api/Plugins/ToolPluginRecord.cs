// Plug-in host stand-in: Autodesk.Pelvotor.Api.Plugins.ToolPluginRecord, the record of a ToolPlugin.
using System;

namespace Autodesk.Pelvotor.Api.Plugins
{
    /// <summary>
    /// Returns base LoadedPlugin and LoadPlugin as ToolPlugin.
    /// </summary>
    public class ToolPluginRecord : PluginRecord
    {
        internal ToolPluginRecord(Type type) : base(type)
        {
        }

        public new ToolPlugin LoadedPlugin { get { return (ToolPlugin)base.LoadedPlugin; } }

        public new ToolPlugin LoadPlugin()
        {
            return (ToolPlugin)base.LoadPlugin();
        }
    }
}
