// Engine stand-in: the language and localised-file lookups of the engine's resources
// (PelvoTor.clr.LcUResource, partial), as the GUI's help and string code calls them. The language is
// the current UI culture's; a localised file is looked for in the culture's subfolder, then beside
// the given name.
using System.Globalization;
using System.IO;
using Autodesk.Pelvotor.Api.Interop;

namespace PelvoTor.clr
{
    public partial class LcUResource
    {
        public static void SystemLanguage(out string localeName, out string languageId, LcUResourceLocaleInfoType type)
        {
            CultureInfo culture = CultureInfo.CurrentUICulture;
            localeName = culture.Name;
            languageId = culture.ThreeLetterWindowsLanguageName;
        }

        public static void PelvotorLanguage(ref string code, ref string windowsCode, LcUResourceLocaleInfoType type)
        {
            CultureInfo culture = CultureInfo.CurrentUICulture;
            code = culture.Name;
            windowsCode = culture.ThreeLetterWindowsLanguageName;
        }

        public static bool FindLocalisedFile(string directory, string name, out string path)
        {
            string[] candidates =
            {
                Path.Combine(Path.Combine(directory ?? string.Empty, CultureInfo.CurrentUICulture.Name), name),
                Path.Combine(directory ?? string.Empty, name),
            };
            foreach (string candidate in candidates)
            {
                if (File.Exists(candidate))
                {
                    path = candidate;
                    return true;
                }
            }
            path = null;
            return false;
        }

        public static bool FindLocalisedDataFile(string subdir, string name, out string path)
        {
            return FindDataFile(Path.Combine(subdir ?? string.Empty, CultureInfo.CurrentUICulture.Name), name, out path)
                || FindDataFile(subdir, name, out path);
        }
    }
}
