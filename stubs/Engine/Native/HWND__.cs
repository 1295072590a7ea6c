// Engine stand-in: the native HWND__ (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct HWND__
{
    private long value;
}
