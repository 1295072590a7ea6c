// Engine stand-in: the native LcOpFolderItem object (40 bytes, as the wrapper allocates; a group item).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 40)]
public struct LcOpFolderItem
{
    private LcOpGroupItem group;
}
