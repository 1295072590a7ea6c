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
                root.CreateSubKey("Recent File List").Dispose();
            }
            return UserRoot;
        }
    }
}
