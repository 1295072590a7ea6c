// Engine stand-in: the native path link vector (the wrappers name its type 'bm'); PelvoTor.clr.LcOaPathLinkVector
// writes and reads its three 32-bit words itself.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 12)]
public struct bm
{
    private int start;
    private int finish;
    private int end_of_storage;
}
