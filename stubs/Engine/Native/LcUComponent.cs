// Engine stand-in: the native LcUComponent struct (an engine component); public because the
// wrappers name it in protected members.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 24)]
public unsafe struct LcUComponent
{
    public int m_initialised;
    public char* m_name;
    public char* m_info;
}
