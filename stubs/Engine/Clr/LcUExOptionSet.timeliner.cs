// Engine stand-in: PelvoTor.clr.LcUExOptionSet members the TimeLiner's options and the column settings
// use: wide string options defined in the set (kept in the option store).
using System;
using System.Runtime.InteropServices;

namespace PelvoTor.clr
{
    public unsafe partial class LcUExOptionSet
    {
        private void Define(string path, int type, object value, LcUOptionSet.Profile profile)
        {
            IntPtr p = Marshal.StringToHGlobalAnsi(path);
            try
            {
                EngineOptions.Define(EngineOptions.SetOf(NativePtr), (sbyte*)p.ToPointer(), type, value, (int)profile, 0u, null);
            }
            finally
            {
                Marshal.FreeHGlobal(p);
            }
        }

        public void DefineWideString(string path, string default_value, LcUOptionSet.Profile profile)
        {
            Define(path, EngineOptions.TypeWideString, default_value ?? string.Empty, profile);
        }
    }
}
