// Engine stand-in: the native std.ah (an opaque C++ library type of the engine).
using System.Runtime.InteropServices;

namespace std
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct ah
    {
        private long value;

        [StructLayout(LayoutKind.Sequential, Size = 8)]
        internal struct _Bxty
        {
            private long value;
        }
    }
}
