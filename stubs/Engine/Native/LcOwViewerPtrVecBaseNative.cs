// Engine stand-in: the native vector of viewer pointers (start, finish, end of storage) that the
// PelvoTor.clr vector wrappers read in place and the engine grows (NativeModule.VoidPtrVector*).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct LcOwViewerPtrVecBaseNative
{
    internal LcOwViewer** M_pStart_pointer;
    internal LcOwViewer** M_pFinish_pointer;
    internal LcOwViewer** M_pEndOfStorage_pointer;
}
