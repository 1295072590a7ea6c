// Engine stand-in: the native LcOpState struct, opaque to the wrappers (036's Module1 helpers and
// wrappers name it); public because the wrappers name it in protected members.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 16)]
public struct LcOpState
{
    private long value;

    internal enum Access
    {
        Read,
        Write
    }
}
