// Engine stand-in: the native SelectionTreeListener (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct SelectionTreeListener
{
    private long value;
}
