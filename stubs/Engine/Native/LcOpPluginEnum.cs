// Engine stand-in: the native LcOpPluginEnum object (opaque) and its capability flags type.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcOpPluginEnum
{
    public enum Caps { }

    private long value;
}
