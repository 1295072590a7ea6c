// Engine stand-in: the native vector of document pointers (start, finish, end of storage) that the
// PelvoTor.clr vector wrappers read in place and the engine grows (NativeModule.VoidPtrVector*).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct LcOwDocumentPtrVecBaseNative
{
    internal LcOwDocument** M_pStart_pointer;
    internal LcOwDocument** M_pFinish_pointer;
    internal LcOwDocument** M_pEndOfStorage_pointer;
}
