// Engine stand-in: the native engine object LcOmViewerOpenGLInfo (opaque; the wrapper PelvoTor.clr.LcOmViewerOpenGLInfo holds its address).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcOmViewerOpenGLInfo
{
    private long value;
}
