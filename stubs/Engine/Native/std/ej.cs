// Engine stand-in: the native std.ej (an opaque C++ library type of the engine).
using System.Runtime.InteropServices;

namespace std
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct ej
    {
        private long value;
    }
}
