// Engine stand-in: the native std.dh (an opaque C++ library type of the engine).
using System.Runtime.InteropServices;

namespace std
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct dh
    {
        private long value;

        [StructLayout(LayoutKind.Sequential, Size = 8)]
        internal struct _Clear_guard
        {
            private long value;
        }
    }
}
