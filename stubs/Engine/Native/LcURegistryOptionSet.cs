// Engine stand-in: the native LcURegistryOptionSet struct (an option set kept in the registry), opaque to the wrappers; public because the
// wrappers name it in protected members.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 40)]
public struct LcURegistryOptionSet
{
    private long value;
}
