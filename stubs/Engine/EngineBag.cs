// Engine stand-in helper: the values the native engine would hold in an object's fields, kept by
// name in the object's managed state (NativeObjects), so what a caller sets through a wrapper is
// read back; engine-wide switches (Initialise/Terminate of a class) and native strings.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

internal sealed unsafe class EngineBag : Dictionary<string, object>
{
    // Kept apart from NativeObjects' state, which for a saved item is its tree state.
    private static readonly Dictionary<IntPtr, EngineBag> s_bags = new Dictionary<IntPtr, EngineBag>();
    private static readonly HashSet<string> s_initialised = new HashSet<string>();
    private static readonly Dictionary<string, IntPtr> s_strings = new Dictionary<string, IntPtr>();
    private static readonly Dictionary<string, IntPtr> s_singletons = new Dictionary<string, IntPtr>();

    private static EngineBag Of(void* p)
    {
        lock (s_bags)
        {
            EngineBag bag;
            if (!s_bags.TryGetValue((IntPtr)p, out bag))
                s_bags[(IntPtr)p] = bag = new EngineBag();
            return bag;
        }
    }

    public static T Get<T>(void* p, string key, T empty = default(T))
    {
        object value;
        return p != null && Of(p).TryGetValue(key, out value) ? (T)value : empty;
    }

    public static void Set(void* p, string key, object value)
    {
        if (p != null)
            Of(p)[key] = value;
    }

    public static void Clear(void* p, string key)
    {
        if (p != null)
            Of(p).Remove(key);
    }

    // All of an object's values back to the empty value (an engine "reset to defaults").
    public static void Reset(void* p)
    {
        if (p != null)
            Of(p).Clear();
    }

    // Field-by-field comparison and assignment of two objects of one native class.
    public static bool SameValues(void* a, void* b)
    {
        if (a == null || b == null)
            return a == b;
        EngineBag x = Of(a), y = Of(b);
        object other;
        return x.Count == y.Count && x.All(kv => y.TryGetValue(kv.Key, out other) && Equals(kv.Value, other));
    }

    public static void CopyValues(void* from, void* to)
    {
        if (from == null || to == null)
            return;
        EngineBag target = Of(to);
        target.Clear();
        foreach (var kv in Of(from))
            target[kv.Key] = kv.Value;
    }

    public static void Initialise(string cls) { lock (s_initialised) s_initialised.Add(cls); }
    public static void Terminate(string cls) { lock (s_initialised) s_initialised.Remove(cls); }
    public static bool IsInitialised(string cls) { lock (s_initialised) return s_initialised.Contains(cls); }

    // A native string that lives as long as the process (the engine's strings outlive the call).
    public static sbyte* Ansi(string text)
    {
        text = text ?? "";
        lock (s_strings)
        {
            IntPtr p;
            if (!s_strings.TryGetValue(text, out p))
                s_strings[text] = p = Marshal.StringToHGlobalAnsi(text);
            return (sbyte*)p;
        }
    }

    // The engine's single instance of a native class, made on first use.
    public static T* Singleton<T>(string cls) where T : unmanaged
    {
        lock (s_singletons)
        {
            IntPtr p;
            if (!s_singletons.TryGetValue(cls, out p))
                s_singletons[cls] = p = (IntPtr)NativeObjects.New<T>();
            return (T*)p;
        }
    }

    public static void SetSingleton(string cls, void* p)
    {
        lock (s_singletons) s_singletons[cls] = (IntPtr)p;
    }
}
