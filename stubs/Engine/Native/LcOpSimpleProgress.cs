// Engine stand-in: the native LcOpSimpleProgress object, with the started and canceled flags the
// wrapper reads and writes directly.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct LcOpSimpleProgress
{
    private int vtable;
    public int m_fStarted;
    public int m_fCanceled;
}
