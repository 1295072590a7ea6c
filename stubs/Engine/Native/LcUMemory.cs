// Engine stand-in: the native LcUMemory allocator's alignment choices (the wrappers pass them to the
// engine's allocate/free functions; the stand-in allocator ignores them). A namespace, as the wrappers
// both name LcUMemory.Alignment and import LcUMemory with a using directive; they name the default
// alignment several ways.
namespace LcUMemory
{
    public enum Alignment
    {
        ALIGN_NONE = 0,
        Default = 1,
        eDEFAULT = Default,
        eALIGN_DEFAULT = Default,
        kDefault = Default,
        A_ONE_BYTE = 2,
        Four = 4,
        eALIGN4 = Four,
        ALIGN_POINTER = 8,
    }
}
