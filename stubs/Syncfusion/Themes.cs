// Stand-in for the Syncfusion WPF skin manager and the system theme's skin helper. The stand-in ships
// no theme dictionaries, so a helper asked for a control's dictionaries has none to give.
using System.Collections.Generic;

namespace Syncfusion.SfSkinManager
{
    internal static class SkinManagerNamespace
    {
    }
}

namespace Syncfusion.Themes.SystemTheme.WPF
{
    public class SystemThemeSkinHelper
    {
        public List<string> GetDictionaries(string controlName, string themeResource)
        {
            return new List<string>();
        }
    }
}
