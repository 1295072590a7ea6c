// Engine stand-in: the native "stub" blocks of the C++/CLI wrappers (PelvoTor.clr.stub.*): native
// objects that call back into a managed object, whose GCHandle they keep at byte 4 (036's Module1
// reads it from there). Opaque blocks.
using System.Runtime.InteropServices;

namespace PelvoTor.clr.stub
{
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct LcOpSimulationSourceGUINotify { private long value; }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct LcOpSwigStateWatcher { private long value; }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct LcOpSwigTargetHandler { private long value; }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct LcOwOjectManager { private long value; }
}
