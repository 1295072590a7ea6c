// Stand-in for the Syncfusion localisation hooks: the WinForms ILocalizationProvider/LocalizationProvider
// pair and the WPF resource wrappers that take the assembly and namespace holding translated strings.
using System.Globalization;
using System.Reflection;

namespace Syncfusion.Windows.Forms
{
    public interface ILocalizationProvider
    {
        string GetLocalizedString(CultureInfo culture, string name, object obj);
    }

    public static class LocalizationProvider
    {
        public static ILocalizationProvider Provider { get; set; }
    }
}

namespace Syncfusion.Windows.Shared.Resources
{
    public static class ResourceWrapper
    {
        internal static Assembly ResourceAssembly { get; private set; }
        internal static string ResourceNamespace { get; private set; }

        public static void SetResources(Assembly assembly, string nameSpace)
        {
            ResourceAssembly = assembly;
            ResourceNamespace = nameSpace;
        }
    }
}

namespace Syncfusion.UI.Xaml.Grid
{
    public static class GridResourceWrapper
    {
        internal static Assembly ResourceAssembly { get; private set; }
        internal static string ResourceNamespace { get; private set; }

        public static void SetResources(Assembly assembly, string nameSpace)
        {
            ResourceAssembly = assembly;
            ResourceNamespace = nameSpace;
        }
    }
}
