using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Interface.Native;

namespace Autodesk.Pelvotor.Gui
{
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
