// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcURegistry, the engine's registry helpers: the key under
// HKEY_CURRENT_USER where the program keeps its settings. Like the native host, the engine makes the key
// (and its "Recent File List" section) when first asked for it.
using Microsoft.Win32;

namespace Autodesk.Pelvotor.Api.Interop
{
    public static partial class LcURegistry
    {
        private const string UserRoot = "Software\\Pelvotor\\Roamer";

        public static string GetUserRoot()
        {
            using (RegistryKey root = Registry.CurrentUser.CreateSubKey(UserRoot))
            {
                // Left open: under Mono, closing a key closes the other open keys of its folder
                // (the recent files list's, which writes to it after asking for the root).
                root.CreateSubKey("Recent File List");
            }
            return UserRoot;
        }
    }
}
