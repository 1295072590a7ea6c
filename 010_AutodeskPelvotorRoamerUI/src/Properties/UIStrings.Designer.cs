// The program's own Roamer.UI.Properties.UIStrings resources (the designer class of 010's resource file;
// no file held it), in plainest working form: the strings the rule editor names, looked up in the
// resource file, which is absent, so a lookup finds nothing.
using System.Globalization;
using System.Resources;

namespace Pelvotor.Roamer.UI.Properties
{
    internal static class UIStrings
    {
        private static ResourceManager s_manager;

        internal static ResourceManager ResourceManager
        {
            get { return s_manager ?? (s_manager = new ResourceManager("Pelvotor.Roamer.UI.Properties.UIStrings", typeof(UIStrings).Assembly)); }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string RuleSwitchQuestion { get { return ResourceManager.GetString("RuleSwitchQuestion", Culture); } }

        internal static string RuleSwitchTitle { get { return ResourceManager.GetString("RuleSwitchTitle", Culture); } }
    }
}
