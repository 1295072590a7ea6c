using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Interface.Native;

namespace Autodesk.Pelvotor.Gui
{
    using PelvoTor.clr;
    using LcUResource = PelvoTor.clr.LcUResource;
    /// <summary>
    /// Methods for manipulation strings related to the complete Pelvotor GUI framework.
    /// </summary>
    public class NWString
    {
        /// <summary>
        /// Gets the current locale code for the current Windows LCID.
        /// </summary>
        public static string CurrentLocaleCode
        {
            get
            {
                string code = string.Empty;
                string windowsCode = string.Empty;
                // Fills both codes by reference; either can come back empty.
                LcUResource.PelvotorLanguage(ref code, ref windowsCode, LcUResourceLocaleInfoType.LcUResourceLocaleInfoTypeAbbreviatedWindowsLanguageCode);

                // The application's own language code wins, with the Windows code as the fallback,
                // which may itself be empty.
                if (!string.IsNullOrEmpty(code))
                {
                    return code;
                }

                return windowsCode;
            }
        }


        /// <summary>
        /// The UI string stored under a resource id (the id itself when there is none).
        /// </summary>
        public static string GetResString(string id)
        {
            return Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe(id);
        }

        /// <summary>
        /// The UI string stored under a resource id, or an empty string when there is none.
        /// </summary>
        public static string TryGetResString(string id)
        {
            string text = GetResString(id);
            return text == id ? string.Empty : text;
        }

        /// <summary>
        /// Truncates the specified path by inserting ellipses between elements as needed so that the path remains
        /// in bounds when displayed by the current font. The first and last path element are always displayed.
        /// </summary>
        /// <param name="path">The path to truncate.</param>
        /// <param name="length">The maximum length of the path to return.</param>
        /// <returns>The truncated path.</returns>
        public static string TruncatePath(string path, int length)
        {
            // Length is a character count, not pixels, and the final 0 is the reserved flags
            // value; the first and last elements are kept.
            return Shlwapi.PathCompactPathEx(path, length, 0);
        }
    }
}
