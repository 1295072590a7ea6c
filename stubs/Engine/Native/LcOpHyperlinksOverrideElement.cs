// Engine stand-in: the native LcOpHyperlinksOverrideElement object (opaque; its state, where callers read it back, is kept by NativeObjects).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct LcOpHyperlinksOverrideElement
{
    private long value;
}
