// Engine stand-in: the native ModificationStateContainer (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct ModificationStateContainer
{
    private long value;
}
