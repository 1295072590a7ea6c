// The program's own Clash.Properties resources (the designer class of the plug-in's resource file;
// no file held it), in plainest working form: the resource manager of the plug-in's strings. The
// .resx is absent, so a lookup finds nothing and callers fall back to their own text.
using System.Globalization;
using System.Resources;

namespace Autodesk.Pelvotor.Clash.Properties
{
    internal static class Resources
    {
        private static ResourceManager s_manager;

        internal static ResourceManager ResourceManager
        {
            get { return s_manager ?? (s_manager = new ResourceManager("Autodesk.Pelvotor.Clash.Properties.Resources", typeof(Resources).Assembly)); }
        }

        internal static CultureInfo Culture { get; set; }
    }
}
