// Engine stand-in: the native vector of untyped pointers (start, finish, end of storage).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct LcUVoidPtrVector
{
    internal void** m_start;
    internal void** m_finish;
    internal void** m_end_of_storage;
}
