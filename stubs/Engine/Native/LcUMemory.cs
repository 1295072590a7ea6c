// Engine stand-in: the native LcUMemory allocator's alignment choices (the wrappers pass them to the
// engine's allocate/free functions). A namespace, as the wrappers both name LcUMemory.Alignment and
// import LcUMemory with a using directive; they name the default alignment several ways.
namespace LcUMemory
{
    public enum Alignment
    {
        ALIGN_NONE = 0,
        Default = 1,
        eDEFAULT = Default,
        eALIGN_DEFAULT = Default,
        Four = 4,
        ALIGN_POINTER = 8,
    }
}
