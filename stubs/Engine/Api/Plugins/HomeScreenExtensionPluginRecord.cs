// Plug-in host stand-in: Autodesk.Pelvotor.Api.Plugins.HomeScreenExtensionPluginRecord, the record of a
// HomeScreenExtensionPlugin.
using System;

namespace Autodesk.Pelvotor.Api.Plugins
{
    /// <summary>
    /// Returns base LoadPlugin's instance as HomeScreenExtensionPlugin.
    /// </summary>
    public class HomeScreenExtensionPluginRecord : PluginRecord
    {
        internal HomeScreenExtensionPluginRecord(Type type) : base(type)
        {
        }

        public new HomeScreenExtensionPlugin LoadPlugin()
        {
            return (HomeScreenExtensionPlugin)base.LoadPlugin();
        }
    }
}
