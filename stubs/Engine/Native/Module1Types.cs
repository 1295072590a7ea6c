// Engine stand-in: the unnamed native helper types that 036's Module1 (the C++/CLI module start-up and
// the native vectors behind the wrappers) names: vector blocks (begin/end/capacity words), the start-up
// language support block and its GC handle holder. Opaque blocks; public because they appear in
// Module1's signatures.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct g
{
    private long value;

    [StructLayout(LayoutKind.Sequential, Size = 16)]
    public struct LanguageSupport { private long value; }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    public struct q { private long value; }

    public static class ThisModule { }

    public static class Progress
    {
        public enum State { Uninitialized = 0, Initialized = 1 }
    }
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct j { private long value; }

public struct e
{
    [StructLayout(LayoutKind.Sequential, Size = 72)]
    public struct am { private long value; }
}

[StructLayout(LayoutKind.Sequential, Size = 24)]
public struct w { private long value; }

[StructLayout(LayoutKind.Sequential, Size = 24)]
public struct aa { private long value; }

[StructLayout(LayoutKind.Sequential, Size = 24)]
public struct bn { private long value; }

[StructLayout(LayoutKind.Sequential, Size = 24)]
public struct bq { private long value; }

[StructLayout(LayoutKind.Sequential, Size = 24)]
public struct da { private long value; }

[StructLayout(LayoutKind.Sequential, Size = 24)]
public struct db { private long value; }

[StructLayout(LayoutKind.Sequential, Size = 24)]
public struct dc { private long value; }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct dg { private long value; }

[StructLayout(LayoutKind.Sequential, Size = 24)]
public struct di { private long value; }

[StructLayout(LayoutKind.Sequential, Size = 24)]
public struct fe { private long value; }

[StructLayout(LayoutKind.Sequential, Size = 24)]
public struct co { private long value; }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct cp { private long value; }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct ct { private long value; }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct cu { private long value; }

[StructLayout(LayoutKind.Sequential, Size = 24)]
public struct cy { private long value; }
