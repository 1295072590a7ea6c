// The program's own missing class Autodesk.Pelvotor.AutoAppearancePlugin.Constants (no file held it),
// written from its caller (the plug-in's assembly information): its description, company and version.
namespace Autodesk.Pelvotor.AutoAppearancePlugin
{
    public static class Constants
    {
        public const string DESCRIPTION = "Appearance Profiler: colours and hides the model's items by their properties";
        public const string COMPANY = "Contoso Software Ltd.";
        public const string VERSION = "1.0.0.0";
    }
}
