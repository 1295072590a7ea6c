// Engine stand-in: native engine objects. Each is a zeroed block of the native struct's size from the
// engine heap (EngineMemory: low addresses, as the wrappers keep pointers in 32-bit fields); what the
// engine would keep inside it lives in a managed state object keyed by the block's address, so values
// a caller stores through a wrapper can be read back.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal static unsafe class NativeObjects
{
    private static readonly Dictionary<IntPtr, object> s_states = new Dictionary<IntPtr, object>();

    public static T* New<T>(object state = null) where T : unmanaged
    {
        IntPtr p = (IntPtr)EngineMemory.Alloc((uint)sizeof(T));
        lock (s_states)
            s_states[p] = state;
        return (T*)p;
    }

    public static TState State<TState>(void* p) where TState : class, new()
    {
        if (p == null)
            return null;
        lock (s_states)
        {
            object state;
            s_states.TryGetValue((IntPtr)p, out state);
            var typed = state as TState;
            if (typed == null)
            {
                typed = new TState();
                s_states[(IntPtr)p] = typed;
            }
            return typed;
        }
    }

    public static void Delete(void* p)
    {
        if (p == null)
            return;
        lock (s_states)
            s_states.Remove((IntPtr)p);
        EngineMemory.Free(p);
    }

    public static string Ansi(sbyte* text)
    {
        return text == null ? null : new string(text);
    }
}
