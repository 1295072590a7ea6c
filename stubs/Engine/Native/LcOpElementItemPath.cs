// Engine stand-in: the native LcOpElementItemPath object: the element name (an LcUString) first, then
// (as the wrapper reads it, at byte 4) the path text pointer; plus the class's static start-up calls.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Explicit, Size = 16)]
public unsafe struct LcOpElementItemPath
{
    [FieldOffset(0)] public LcUString m_element;

    private static bool s_initialised;

    public static void Initialise() { s_initialised = true; }
    public static void Terminate() { s_initialised = false; }
    public static int IsInitialised() { return s_initialised ? 1 : 0; }
}
