// Engine stand-in: native functions behind 031's option-set calls: the one native block each option
// set of the store has (so that a set read twice is the same set, with the same change id), and the
// change id (the int at byte 16 of the block) that a set and the sets holding it raise when a value
// in it changes.
using System.Collections.Generic;

internal static unsafe partial class NativeMethods
{
    internal static void* LcUOptionSet_BlockOf(EngineOptionSet set)
    {
        lock (s_set_blocks)
        {
            System.IntPtr block;
            if (!s_set_blocks.TryGetValue(set, out block))
            {
                block = (System.IntPtr)NativeObjects.New<global::LcUOptionSet>(set);
                s_set_blocks[set] = block;
            }
            return (void*)block;
        }
    }

    internal static void LcUOptionSet_Changed(void* block, EngineOptionSet set)
    {
        var raised = new HashSet<System.IntPtr>();
        Raise(block, raised);
        var path = new List<EngineOptionSet>();
        if (PathTo(EngineOptions.Root, set, path))
            foreach (EngineOptionSet holder in path)
                Raise(LcUOptionSet_BlockOf(holder), raised);
    }

    private static void Raise(void* block, HashSet<System.IntPtr> raised)
    {
        if (raised.Add((System.IntPtr)block))
            ++*(int*)((byte*)block + 16);
    }

    // The sets from `from` down to `set`, both included.
    private static bool PathTo(EngineOptionSet from, EngineOptionSet set, List<EngineOptionSet> path)
    {
        path.Add(from);
        if (from == set)
            return true;
        foreach (var entry in from.Options)
            if (entry.Value.Set != null && PathTo(entry.Value.Set, set, path))
                return true;
        path.RemoveAt(path.Count - 1);
        return false;
    }
}
