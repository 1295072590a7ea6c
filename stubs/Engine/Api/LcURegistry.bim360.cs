// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcURegistry string values: a value under a section of
// the program's key (GetUserRoot) is kept in the user's registry and read back.
using Microsoft.Win32;

namespace Autodesk.Pelvotor.Api.Interop
{
    public static partial class LcURegistry
    {
        public static void SetString(string section, string name, string value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(GetUserRoot() + "\\" + section))
            {
                key.SetValue(name, value ?? "");
            }
        }

        public static bool GetString(string section, string name, string defaultValue, out string value)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(GetUserRoot() + "\\" + section))
            {
                object stored = key?.GetValue(name);
                value = stored as string ?? defaultValue;
                return stored != null;
            }
        }
    }
}
