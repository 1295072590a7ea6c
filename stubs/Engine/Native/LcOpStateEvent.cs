// Engine stand-in: the native LcOpStateEvent object, with the event's name (UTF-16 text) that the
// wrapper reads directly.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct LcOpStateEvent
{
    private int vtable;
    public char* name;
}
