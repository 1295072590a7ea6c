// Engine stand-in: the native application object (20 bytes as the wrapper allocates it; the idle id
// that PelvoTor.clr.LcOwApplication.GetIdleId reads is the word at offset 16). Its documents and
// creator are kept in its managed state (see Module1.Application.cs).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Explicit, Size = 20)]
public struct LcOwApplication
{
    [FieldOffset(16)] internal uint m_idle_id;
}
