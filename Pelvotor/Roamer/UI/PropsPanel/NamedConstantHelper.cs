/*
 * Fills an INamings object's Name and DisplayName from its CombinedName. Name always gets the
 * plain display name, while DisplayName adds the internal name when asked to, which by default
 * follows the panel settings flag.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common.View;

namespace Autodesk.Pelvotor.Roamer.UI.PropsPanel
{
    internal static class NamedConstantHelper
    {
        public static void InitNames(INamings names)
        {
            InitNames(names, Gui.Roamer.PropsPanel.Settings.TheSettings.WithInternalNames);
        }

        public static void InitNames(INamings names, bool withInternalNames)
        {
            names.Name = names.CombinedName.DisplayName;
            names.DisplayName = BuildDisplayName(names.CombinedName, withInternalNames);
        }

        public static string BuildDisplayName(NamedConstant name, bool withInternalNames)
        {
            if (withInternalNames)
            {
                // Example: display name "Length" with internal name "len" gives "Length (len)".
                return string.Format("{0} ({1})", name.DisplayName, name.Name);
            }
            else
            {
                return name.DisplayName;
            }
        }
    }
}
