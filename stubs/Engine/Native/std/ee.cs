// Engine stand-in: the native std.ee (an opaque C++ library type of the engine).
using System.Runtime.InteropServices;

namespace std
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct ee
    {
        private long value;
    }
}
