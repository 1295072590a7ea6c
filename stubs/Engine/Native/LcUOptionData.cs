// Engine stand-in: the native LcUOptionData struct (one option entry of an option set), opaque to the wrappers; public because the
// wrappers name it in protected members.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 16)]
public struct LcUOptionData
{
    private long value;
}
