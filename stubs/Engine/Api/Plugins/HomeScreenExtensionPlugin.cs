// Plug-in host stand-in: Autodesk.Pelvotor.Api.Plugins.HomeScreenExtensionPlugin, a plug-in that adds a
// frame to the home screen: its page, the object it hands to the page's script, and the page shown when
// the frame fails.
using System;

namespace Autodesk.Pelvotor.Api.Plugins
{
    public abstract class HomeScreenExtensionPlugin : Plugin
    {
        public abstract Uri FrameUrl { get; }

        public abstract object HostObject { get; }

        public abstract string HostObjectName { get; }

        public abstract string GetErrorHtml(HomeScreenError error);

        /// <summary>The origins whose pages may reach HostObject.</summary>
        public virtual string[] GetHostObjectOrigins()
        {
            return new string[0];
        }
    }
}
