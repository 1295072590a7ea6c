/*
 * Sends Syncfusion control text lookups to the application's resources: Initialise sets up the
 * WinForms provider and registers this assembly's resources with both wrappers, and each later
 * lookup reads a prefixed name.
 */
using System.Globalization;
using System.Reflection;

using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Shared.Resources;
using Syncfusion.UI.Xaml.Grid;

using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.SfStrings;

public static class Localization
{
    public static void Initialise()
    {
        LocalizationProvider.Provider = new WinFormsLocalization();
        ResourceWrapper.SetResources(Assembly.GetExecutingAssembly(), typeof(Localization).Namespace);
        GridResourceWrapper.SetResources(Assembly.GetExecutingAssembly(), typeof(Localization).Namespace);
    }
}

internal class WinFormsLocalization: ILocalizationProvider
{
    private const string LocalizationPrefix = "Syncfusion.Windows.Forms.";

    public string GetLocalizedString(CultureInfo culture, string stringName, object obj)
    {
        // For example, the name "Foo" is looked up as "Syncfusion.Windows.Forms.Foo".
        return Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe(LocalizationPrefix + stringName);
    }
}
