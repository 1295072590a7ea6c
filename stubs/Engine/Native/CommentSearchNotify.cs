// Engine stand-in: the native CommentSearchNotify (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct CommentSearchNotify
{
    private long value;
}
