// Engine stand-in: the native engine object LcOaSceneBase (opaque; the wrapper PelvoTor.clr.LcOaSceneBase holds its address).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcOaSceneBase
{
    private long value;
}
