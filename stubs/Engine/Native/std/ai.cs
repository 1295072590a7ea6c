// Engine stand-in: the native std.ai (an opaque C++ library type of the engine).
using System.Runtime.InteropServices;

namespace std
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct ai
    {
        private long value;
    }
}
