// Engine stand-in: the native std.dz (an opaque C++ library type of the engine).
using System.Runtime.InteropServices;

namespace std
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct dz
    {
        private long value;
    }
}
