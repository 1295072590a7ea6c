// Engine stand-in: the native heap (operator new/delete, LcUMemory allocate/free) that 036's wrappers
// and Module1 helpers allocate native objects from. Blocks are zeroed; only blocks handed out here
// are freed.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal static unsafe class EngineMemory
{
    private static readonly HashSet<IntPtr> s_blocks = new HashSet<IntPtr>();

    public static void* Alloc(uint size)
    {
        int bytes = (int)Math.Max(size, 16u);
        IntPtr p = Marshal.AllocHGlobal(bytes);
        byte* b = (byte*)p;
        for (int i = 0; i < bytes; i++)
            b[i] = 0;
        lock (s_blocks)
            s_blocks.Add(p);
        return (void*)p;
    }

    public static void Free(void* p)
    {
        if (p == null)
            return;
        lock (s_blocks)
        {
            if (!s_blocks.Remove((IntPtr)p))
                return;
        }
        Marshal.FreeHGlobal((IntPtr)p);
    }
}
