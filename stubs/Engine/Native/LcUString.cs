// Engine stand-in: the native LcUString struct (a narrow string: a pointer to its ANSI text); public
// because the wrappers name it in protected members.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public unsafe struct LcUString
{
    // The string's ANSI text.
    public sbyte* nwiInternalString;
}
