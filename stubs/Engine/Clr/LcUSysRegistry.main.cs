// Engine stand-in: the system registry's wide strings (PelvoTor.clr.LcUSysRegistry, partial), as the
// main window keeps its placement. Kept with the other registry values by section and key.
using System;
using System.Runtime.InteropServices;

namespace PelvoTor.clr
{
    public partial class LcUSysRegistry
    {
        /// <summary>The string under section and key; default_value (and false) when none is kept.</summary>
        public static unsafe bool GetWideString(String section, String key, String default_value, out String value)
        {
            IntPtr section_ptr = Marshal.StringToHGlobalAnsi(section);
            IntPtr key_ptr = Marshal.StringToHGlobalAnsi(key);
            try
            {
                string found = NativeMethods.LcUSysRegistry_GetWideString((sbyte*)section_ptr, (sbyte*)key_ptr);
                value = found ?? default_value;
                return found != null;
            }
            finally
            {
                Marshal.FreeHGlobal(section_ptr);
                Marshal.FreeHGlobal(key_ptr);
            }
        }

        public static unsafe bool SetWideString(String section, String key, String value)
        {
            return SetString(section, key, value);
        }
    }
}
