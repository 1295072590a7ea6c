// Engine stand-in: Autodesk.Pelvotor.OdViewDll.AppFrameBridge (partial), the application frame's
// sign-in to the maker's online account, as the render-online and gallery commands ask for it. A
// plain stand-in: there is no sign-in service, so nobody is ever signed in and signing in does nothing.
namespace Autodesk.Pelvotor.OdViewDll
{
    public static partial class AppFrameBridge
    {
        public static bool IsLoginValid() { return false; }
        public static bool IsLogin() { return false; }
        public static bool Login() { return false; }
        public static string GetLoginAccountName() { return string.Empty; }
    }
}
