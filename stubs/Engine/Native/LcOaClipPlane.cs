// Engine stand-in: the native LcOaClipPlane struct, opaque to the wrappers (036's Module1 helpers and
// wrappers name it); public because the wrappers name it in protected members.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 48)]
public struct LcOaClipPlane
{
    private long value;
}
