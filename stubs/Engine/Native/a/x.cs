// Engine stand-in: the native a.x (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

namespace a
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct x
    {
        private long value;
    }
}
