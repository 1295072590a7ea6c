// Engine stand-in: the native LcOpAnimationEngine struct, opaque to the wrappers (036's Module1 helpers and
// wrappers name it); public because it appears in their signatures.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 16)]
public struct LcOpAnimationEngine
{
    private long value;
}
