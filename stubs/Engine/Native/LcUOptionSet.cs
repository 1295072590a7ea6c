// Engine stand-in: the native LcUOptionSet struct (an option set), opaque to the wrappers; its state
// lives in the option store (OptionStore.cs). Public because the wrappers name it in
// protected members.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 40)]
public struct LcUOptionSet
{
    private long value;

    public enum Profile
    {
        WORKSPACE = 0,
    }

    public enum WriteFlag
    {
        eWRITE_ALL = 0,
        eWRITE_DEFAULT_AS_NONE = 1,
        eWRITE_IGNORE_DEFAULT = 2,
    }
}
