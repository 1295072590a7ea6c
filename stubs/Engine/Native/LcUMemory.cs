// Engine stand-in: the native LcUMemory allocator's alignment choices (the stand-in allocator ignores them).
namespace LcUMemory
{
    public enum Alignment
    {
        eDEFAULT = 1,
        A_ONE_BYTE = 2,
        eALIGN4 = 4
    }
}
