// Engine stand-in: the C++/CLI runtime's language support block (holds the load failure message
// handle).
using System.Runtime.InteropServices;

namespace c
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct LanguageSupport
    {
        private long value;
    }
}
