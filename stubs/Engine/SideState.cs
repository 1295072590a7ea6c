// Engine stand-in helper: engine data kept beside a native block whose managed state belongs to
// another wrapper (NativeObjects holds one state per block), e.g. a kernel's default viewer or an
// animation's duration.
using System;
using System.Collections.Generic;

internal static unsafe class SideState<T> where T : class, new()
{
    private static readonly Dictionary<IntPtr, T> s_states = new Dictionary<IntPtr, T>();

    public static T Of(void* p)
    {
        lock (s_states)
        {
            T state;
            if (!s_states.TryGetValue((IntPtr)p, out state))
            {
                state = new T();
                s_states[(IntPtr)p] = state;
            }
            return state;
        }
    }
}
