// Engine stand-in: what the engine keeps for each TimeLiner object (task, data source, task type,
// appearance) beyond a saved item's name: kept per native block, so every wrapper over the same block
// reads back what another stored.
using System;
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Api.Timeliner
{
    internal static class TimelinerStates
    {
        private static readonly Dictionary<IntPtr, object> s_states = new Dictionary<IntPtr, object>();

        public static T Of<T>(IntPtr handle) where T : class, new()
        {
            lock (s_states)
            {
                object state;
                s_states.TryGetValue(handle, out state);
                var typed = state as T;
                if (typed == null)
                {
                    typed = new T();
                    s_states[handle] = typed;
                }
                return typed;
            }
        }

        public static void Set(IntPtr handle, object state)
        {
            lock (s_states)
                s_states[handle] = state;
        }
    }
}
