// Engine stand-in: the native LcOpGroupItem object: a saved item with its child vector's start and
// finish words at byte 28 (the stand-in keeps the children in NativeObjects state, these words as
// byte offsets).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Explicit, Size = 40)]
public struct LcOpGroupItem
{
    [FieldOffset(28)] public int m_children_start;
    [FieldOffset(32)] public int m_children_finish;
    [FieldOffset(36)] public int m_children_end;
}
