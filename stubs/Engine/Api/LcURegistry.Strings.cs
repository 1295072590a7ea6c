// Engine stand-in: the engine's registry string values (Autodesk.Pelvotor.Api.Interop.LcURegistry,
// partial), as 019's MRUFileList keeps the recent files: a named string in a section of the
// program's key under HKEY_CURRENT_USER (GetUserRoot).
using Microsoft.Win32;

namespace Autodesk.Pelvotor.Api.Interop
{
    public static partial class LcURegistry
    {
        public static bool SetString(string section, string name, string value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(GetUserRoot() + "\\" + section))
            {
                key.SetValue(name, value ?? string.Empty);
            }
            return true;
        }

        /// <summary>The string stored under name in section; defaultValue when there is none.</summary>
        public static bool GetString(string section, string name, string defaultValue, out string value)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(GetUserRoot() + "\\" + section))
            {
                object stored = key == null ? null : key.GetValue(name);
                value = stored as string ?? defaultValue;
                return stored is string;
            }
        }
    }
}
