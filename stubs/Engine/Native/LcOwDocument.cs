// Engine stand-in: the native document (a kernel state of 1072 bytes as the wrapper allocates it).
// The kernel wrappers read the current file name as a char pointer at offset 152.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Explicit, Size = 1072)]
public unsafe struct LcOwDocument
{
    [FieldOffset(152)] internal sbyte* m_current_filename;
}
