// Engine stand-in: the native a.aa (opaque; the engine is not in the files).
using System.Runtime.InteropServices;

namespace a
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct aa
    {
        private long value;
    }
}
