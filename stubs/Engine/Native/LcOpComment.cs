// Engine stand-in: the native LcOpComment (opaque) and its status values. Public because the
// program's public comment search results carry the status.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcOpComment
{
    private long value;

    public enum EStatus
    {
        New,
        Active,
        Approved,
        Resolved
    }
}
