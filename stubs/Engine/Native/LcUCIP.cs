// Engine stand-in: the native LcUCIP struct (the customer involvement programme recorder), opaque to the wrappers; public because the
// wrappers name it in protected members.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcUCIP
{
    private long value;
}
