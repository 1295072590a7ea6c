// Engine stand-in: the native LcUName struct (a name (internal name and display name)); public because the
// wrappers name it in protected members.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 16)]
public struct LcUName
{
    public int m_num_refs;
}
