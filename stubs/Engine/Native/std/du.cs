// Engine stand-in: the native std.du (an opaque C++ library type of the engine).
using System.Runtime.InteropServices;

namespace std
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct du
    {
        private long value;
    }
}
