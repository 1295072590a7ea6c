// Engine stand-in: Autodesk.Pelvotor.Api.Application.Plugins, the plug-in host's registry.
using Autodesk.Pelvotor.Api.Plugins;

namespace Autodesk.Pelvotor.Api
{
    public static partial class Application
    {
        private static readonly ApplicationPlugins s_plugins = new ApplicationPlugins();

        public static ApplicationPlugins Plugins { get { return s_plugins; } }
    }
}
