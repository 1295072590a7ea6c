// Engine stand-in: the native heap (operator new/delete, LcUMemory allocate/free) that 036's wrappers,
// Module1 helpers and NativeObjects allocate native objects from. Blocks are zeroed.
// The wrappers were built for 32-bit native code: they keep pointers in 32-bit fields and cast object
// pointers to int. So the stand-in hands out blocks below 2 GB (16 MB chunks mapped at low addresses
// with mmap on Linux; elsewhere, or when no low chunk is free, the process heap), where such casts keep
// the address. Low blocks are never reused, so no stale NativeObjects state can meet a new object; only
// heap blocks handed out here are freed.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal static unsafe class EngineMemory
{
    [DllImport("libc", EntryPoint = "mmap")]
    private static extern IntPtr mmap(IntPtr addr, UIntPtr length, int prot, int flags, int fd, IntPtr offset);

    [DllImport("libc", EntryPoint = "munmap")]
    private static extern int munmap(IntPtr addr, UIntPtr length);

    private static long s_low_hint = 0x20000000L;

    private const int Chunk = 16 << 20;
    private static readonly object s_low_lock = new object();
    private static IntPtr s_low_next;
    private static int s_low_left;
    private static bool s_low_unavailable;
    private static readonly HashSet<IntPtr> s_blocks = new HashSet<IntPtr>();

    public static void* Alloc(uint size)
    {
        int n = (int)((Math.Max(size, 16u) + 15u) & ~15u);
        lock (s_low_lock)
        {
            if (n > s_low_left && !s_low_unavailable)
            {
                int length = Math.Max(n, Chunk);
                IntPtr chunk = IntPtr.Zero;
                try
                {
                    if (IntPtr.Size == 4)
                        s_low_unavailable = true;
                    else
                    {
                        // At the hint address, PROT_READ | PROT_WRITE, MAP_PRIVATE | MAP_ANONYMOUS.
                        chunk = mmap(new IntPtr(s_low_hint), (UIntPtr)(uint)length, 3, 0x2 | 0x20, -1, IntPtr.Zero);
                        if (chunk != new IntPtr(-1) && (long)chunk + length > int.MaxValue)
                        {
                            munmap(chunk, (UIntPtr)(uint)length);
                            chunk = IntPtr.Zero;
                        }
                    }
                }
                catch (Exception)
                {
                }
                if (chunk == IntPtr.Zero || chunk == new IntPtr(-1))
                    s_low_unavailable = true;
                else
                {
                    s_low_next = chunk;
                    s_low_left = length;
                    s_low_hint = (long)chunk + length;
                }
            }
            if (n <= s_low_left)
            {
                IntPtr p = s_low_next;
                s_low_next = p + n;
                s_low_left -= n;
                return (void*)p;
            }
        }
        IntPtr h = Marshal.AllocHGlobal(n);
        byte* b = (byte*)h;
        for (int i = 0; i < n; i++)
            b[i] = 0;
        lock (s_blocks)
            s_blocks.Add(h);
        return (void*)h;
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
