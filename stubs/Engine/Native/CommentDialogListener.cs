// Engine stand-in: the native CommentDialogListener (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct CommentDialogListener
{
    private long value;
}
