// Engine stand-in: the about-box members of Roamer.Interop's AboutBox (029) that the about dialog
// calls: the extensions and licence texts (none here: the empty value) and the licence manager's
// screen (a sign-in/licensing service: plain stand-in, it opens nothing).
using System;

namespace Autodesk.Pelvotor.Roamer.Interop
{
    public partial class AboutBox
    {
        public static string GetExtensionsText()
        {
            return string.Empty;
        }

        public static string GetLicenseText()
        {
            return string.Empty;
        }

        public static void InvokeSecurityGUI(IntPtr hwnd, int x, int y)
        {
        }
    }
}
