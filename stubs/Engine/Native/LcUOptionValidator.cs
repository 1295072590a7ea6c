// Engine stand-in: the native LcUOptionValidator struct (an option validator); public because the
// wrappers name it in protected members.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Explicit, Size = 16)]
public struct LcUOptionValidator
{
    // The validator's reference count.
    [FieldOffset(0)] public int m_references;
}
