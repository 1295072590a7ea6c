// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcURegistry values by section and key under the program's key
// (strings, whole numbers, times as ticks); a value not there gives the default passed.
using System;
using Microsoft.Win32;

namespace Autodesk.Pelvotor.Api.Interop
{
    public static partial class LcURegistry
    {
        private static object Get(string section, string key)
        {
            using (RegistryKey k = Registry.CurrentUser.OpenSubKey(UserRoot + "\\" + section))
                return k == null ? null : k.GetValue(key);
        }

        private static bool Set(string section, string key, object value, RegistryValueKind kind)
        {
            using (RegistryKey k = Registry.CurrentUser.CreateSubKey(UserRoot + "\\" + section))
                k.SetValue(key, value, kind);
            return true;
        }

        public static int GetInt32(string section, string key, int defaultValue)
        {
            object value = Get(section, key);
            return value is int ? (int)value : defaultValue;
        }

        public static bool SetInt32(string section, string key, int value)
        {
            return Set(section, key, value, RegistryValueKind.DWord);
        }

        public static DateTime GetTime(string section, string key, DateTime defaultValue)
        {
            object value = Get(section, key);
            return value is long ? new DateTime((long)value) : defaultValue;
        }

        public static bool SetTime(string section, string key, DateTime value)
        {
            return Set(section, key, value.Ticks, RegistryValueKind.QWord);
        }
    }
}
