// Engine stand-in: the state's element watch (what LcOpStateWatcher::AddWatch(element class) registers):
// the managed watchers made over native watcher blocks (LcOpSwigStateWatcher), the element classes each
// watches, and the element change the engine reports to them (NotifyElement) when an element of the
// class is changed (the Animator's scenes: LcAnSavedAnimationsElement's edits).
using System;
using System.Collections.Generic;
using System.Linq;

internal static unsafe class StateWatchRegistry
{
    private static readonly Dictionary<IntPtr, WeakReference> s_watchers = new Dictionary<IntPtr, WeakReference>();
    private static readonly Dictionary<IntPtr, HashSet<IntPtr>> s_elements = new Dictionary<IntPtr, HashSet<IntPtr>>();

    public static void Register(PelvoTor.clr.LcOpSwigStateWatcher watcher)
    {
        s_watchers[watcher.Handle] = new WeakReference(watcher);
    }

    public static void WatchElement(void* watcher, void* elementClass)
    {
        HashSet<IntPtr> classes;
        if (!s_elements.TryGetValue((IntPtr)watcher, out classes))
            s_elements[(IntPtr)watcher] = classes = new HashSet<IntPtr>();
        classes.Add((IntPtr)elementClass);
    }

    public static void EndWatch(void* watcher)
    {
        s_elements.Remove((IntPtr)watcher);
    }

    /// <summary>A watcher deleted (its wrapper disposed): it is told nothing more.</summary>
    public static void Forget(IntPtr watcher)
    {
        s_elements.Remove(watcher);
        s_watchers.Remove(watcher);
    }

    public static void NotifyElement(PelvoTor.clr.LcOpElementClass elementClass)
    {
        foreach (var entry in s_elements.Where(e => e.Value.Contains(elementClass.Handle)).ToList())
        {
            WeakReference watcher;
            var target = s_watchers.TryGetValue(entry.Key, out watcher) ? watcher.Target as PelvoTor.clr.LcOpSwigStateWatcher : null;
            if (target != null)
                target.NotifyElement(elementClass, 0, null);
        }
    }
}
