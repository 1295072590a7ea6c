// Engine stand-in: the native XmlStreamHost struct, opaque to the wrappers (036's Module1 helpers and
// wrappers name it); public because it appears in their signatures.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 16)]
public struct XmlStreamHost
{
    private long value;
}
