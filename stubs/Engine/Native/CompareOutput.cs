// Engine stand-in: the native CompareOutput (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct CompareOutput
{
    private long value;
}
