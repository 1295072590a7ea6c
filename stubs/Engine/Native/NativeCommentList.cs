// Engine stand-in: the native NativeCommentList (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeCommentList
{
    private long value;
}
