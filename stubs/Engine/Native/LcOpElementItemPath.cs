// Engine stand-in: the native LcOpElementItemPath object: the element name (an LcUString, first field)
// and the path text pointer after it; plus the class's static start-up calls.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct LcOpElementItemPath
{
    public LcUString m_element;
    public sbyte* m_path;

    private static bool s_initialised;

    public static void Initialise() { s_initialised = true; }
    public static void Terminate() { s_initialised = false; }
    public static int IsInitialised() { return s_initialised ? 1 : 0; }
}
