// Engine stand-in: the native option store behind 036's LcUOption (the global options, by dotted
// path), LcUOptionSet / LcUExOptionSet (option sets: options defined in a set, read and written by
// path or index) and LcUData (a tagged value: a 32-bit type tag at offset 0, the value at offset 8).
// Options keep what a caller defines and stores, so it can be read back (a set defined by path is
// the caller's set itself); there is no validation and no change notification.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal sealed class EngineOption
{
    public int Type;            // LcUData.Type numbering
    public object Value;
    public object Default;
    public EngineOptionSet Set; // for a set option
    public int Profile;
    public uint Flags;
    public string ClassName;
    public int UserFlags;

    public EngineOption Clone()
    {
        var copy = (EngineOption)MemberwiseClone();
        if (Set != null)
            copy.Set = Set.Clone();
        return copy;
    }
}

internal sealed class EngineOptionSet
{
    public readonly List<KeyValuePair<string, EngineOption>> Options = new List<KeyValuePair<string, EngineOption>>();
    public string MyName;
    public int HelpId;
    public bool Ordered;

    public int IndexOf(string name)
    {
        for (int i = 0; i < Options.Count; i++)
            if (Options[i].Key == name)
                return i;
        return -1;
    }

    public EngineOption Get(string name)
    {
        int i = IndexOf(name);
        return i < 0 ? null : Options[i].Value;
    }

    public EngineOption Get(int index)
    {
        return index >= 0 && index < Options.Count ? Options[index].Value : null;
    }

    public void Put(string name, EngineOption option)
    {
        int i = IndexOf(name);
        if (i < 0)
            Options.Add(new KeyValuePair<string, EngineOption>(name, option));
        else
            Options[i] = new KeyValuePair<string, EngineOption>(name, option);
    }

    public EngineOptionSet Clone()
    {
        var copy = new EngineOptionSet { MyName = MyName, HelpId = HelpId, Ordered = Ordered };
        foreach (var entry in Options)
            copy.Options.Add(new KeyValuePair<string, EngineOption>(entry.Key, entry.Value.Clone()));
        return copy;
    }
}

internal static unsafe class EngineOptions
{
    public const int TypeNone = 0, TypeFloat = 1, TypeInt32 = 2, TypeBoolean = 3, TypeWideString = 4,
        TypeTime = 5, TypeLinearFloat = 6, TypeAngularFloat = 7, TypeName = 8, TypeString = 9;

    public static readonly EngineOptionSet Root = DefineEngineSets(new EngineOptionSet());
    public static bool ComputedOptionsDisabled;

    // What the engine defines itself when it starts: the quick properties' definitions (none until
    // the user adds some), which the properties panel and the selection inspector read; and the display
    // options that the GUI reads and toggles (view cube, head-up display readouts, grids), off.
    private static EngineOptionSet DefineEngineSets(EngineOptionSet root)
    {
        EngineOptionSet parent;
        string leaf;
        Find(root, "interface.smart_tags.definitions", true, out parent, out leaf);
        parent.Put(leaf, new EngineOption { Set = new EngineOptionSet() });
        foreach (string path in new[] { "interface.view_cube.show", "interface.display.hud.xyz_triad", "interface.display.hud.show_position",
            "interface.display.hud.show_grid_location", "interface.display.grids.enabled" })
        {
            Find(root, path, true, out parent, out leaf);
            parent.Put(leaf, new EngineOption { Type = TypeBoolean, Value = false, Default = false });
        }
        return root;
    }

    public static EngineOptionSet SetOf(void* native)
    {
        return native == null ? null : NativeObjects.State<EngineOptionSet>(native);
    }

    // Finds the option at a dotted path below a set; with create, missing sets on the way are made.
    public static EngineOption Find(EngineOptionSet set, string path, bool create, out EngineOptionSet parent, out string leaf)
    {
        parent = null;
        leaf = null;
        if (set == null || string.IsNullOrEmpty(path))
            return null;
        string[] parts = path.Split('.');
        for (int i = 0; i < parts.Length - 1; i++)
        {
            EngineOption next = set.Get(parts[i]);
            if (next == null || next.Set == null)
            {
                if (!create)
                    return null;
                next = new EngineOption { Set = new EngineOptionSet() };
                set.Put(parts[i], next);
            }
            set = next.Set;
        }
        parent = set;
        leaf = parts[parts.Length - 1];
        return set.Get(leaf);
    }

    public static EngineOption Find(EngineOptionSet set, string path)
    {
        EngineOptionSet parent;
        string leaf;
        return Find(set, path, false, out parent, out leaf);
    }

    public static void Define(EngineOptionSet set, sbyte* path, int type, object value, int profile, uint flags, sbyte* className)
    {
        EngineOptionSet parent;
        string leaf;
        EngineOption existing = Find(set, NativeObjects.Ansi(path), true, out parent, out leaf);
        if (parent == null)
            return;
        var option = new EngineOption
        {
            Type = type, Value = value, Default = value, Profile = profile, Flags = flags,
            ClassName = NativeObjects.Ansi(className),
        };
        // A redefinition keeps the value already stored under the same type.
        if (existing != null && existing.Set == null && existing.Type == type)
            option.Value = existing.Value;
        parent.Put(leaf, option);
    }

    public static void DefineSet(EngineOptionSet set, sbyte* path, EngineOptionSet definition, int profile, uint flags, sbyte* className)
    {
        EngineOptionSet parent;
        string leaf;
        Find(set, NativeObjects.Ansi(path), true, out parent, out leaf);
        if (parent == null)
            return;
        parent.Put(leaf, new EngineOption
        {
            Set = definition ?? new EngineOptionSet(),
            Profile = profile, Flags = flags, ClassName = NativeObjects.Ansi(className),
        });
    }

    public static bool Remove(EngineOptionSet set, string path)
    {
        EngineOptionSet parent;
        string leaf;
        Find(set, path, false, out parent, out leaf);
        if (parent == null)
            return false;
        int index = parent.IndexOf(leaf);
        if (index < 0)
            return false;
        parent.Options.RemoveAt(index);
        return true;
    }

    public static object Value(EngineOptionSet set, sbyte* path)
    {
        EngineOption option = Find(set, NativeObjects.Ansi(path));
        return option == null ? null : option.Value;
    }

    public static int Int32(EngineOptionSet set, sbyte* path)
    {
        object v = Value(set, path);
        return v is int ? (int)v : 0;
    }

    public static double Double(EngineOptionSet set, sbyte* path)
    {
        object v = Value(set, path);
        return v is double ? (double)v : 0.0;
    }

    public static int Boolean(EngineOptionSet set, sbyte* path)
    {
        object v = Value(set, path);
        return v is bool && (bool)v ? 1 : 0;
    }

    public static long Time(EngineOptionSet set, sbyte* path)
    {
        object v = Value(set, path);
        return v is long ? (long)v : 0L;
    }

    // Stores a value at a path; false if no option of a value type stands there.
    public static int Store(EngineOptionSet set, sbyte* path, object value)
    {
        EngineOption option = Find(set, NativeObjects.Ansi(path));
        if (option == null || option.Set != null)
            return 0;
        option.Value = value;
        return 1;
    }

    public static void ResetToDefaults(EngineOptionSet set)
    {
        if (set == null)
            return;
        foreach (var entry in set.Options)
        {
            if (entry.Value.Set != null)
                ResetToDefaults(entry.Value.Set);
            else
                entry.Value.Value = entry.Value.Default;
        }
    }

    public static bool HasDefaults(EngineOptionSet set)
    {
        if (set == null)
            return true;
        foreach (var entry in set.Options)
        {
            if (entry.Value.Set != null ? !HasDefaults(entry.Value.Set) : !Equals(entry.Value.Value, entry.Value.Default))
                return false;
        }
        return true;
    }

    // Writes an option's value into a native LcUData block (tag at 0, value at 8).
    public static int ToData(EngineOption option, LcUData* data)
    {
        if (option == null || option.Set != null || data == null)
            return 0;
        WriteData(data, option.Type, option.Value);
        return 1;
    }

    public static void WriteData(LcUData* data, int type, object value)
    {
        byte* p = (byte*)data;
        *(int*)p = type;
        switch (type)
        {
            case TypeFloat:
            case TypeLinearFloat:
            case TypeAngularFloat:
                *(double*)(p + 8) = value is double ? (double)value : 0.0;
                break;
            case TypeInt32:
                *(int*)(p + 8) = value is int ? (int)value : 0;
                break;
            case TypeBoolean:
                *(int*)(p + 8) = value is bool && (bool)value ? 1 : 0;
                break;
            case TypeTime:
                *(long*)(p + 8) = value is long ? (long)value : 0L;
                break;
            case TypeWideString:
                *(char**)(p + 8) = (char*)Marshal.StringToHGlobalUni(value as string ?? "");
                break;
            case TypeString:
                *(sbyte**)(p + 8) = (sbyte*)Marshal.StringToHGlobalAnsi(value as string ?? "");
                break;
            case TypeName:
                *(IntPtr*)(p + 8) = value is IntPtr ? (IntPtr)value : IntPtr.Zero;
                break;
        }
    }

    // Reads the value held in a native LcUData block.
    public static object ReadData(LcUData* data, out int type)
    {
        byte* p = (byte*)data;
        type = *(int*)p;
        switch (type)
        {
            case TypeFloat:
            case TypeLinearFloat:
            case TypeAngularFloat:
                return *(double*)(p + 8);
            case TypeInt32:
                return *(int*)(p + 8);
            case TypeBoolean:
                return *(int*)(p + 8) != 0;
            case TypeTime:
                return *(long*)(p + 8);
            case TypeWideString:
                return *(char**)(p + 8) == null ? "" : new string(*(char**)(p + 8));
            case TypeString:
                return *(sbyte**)(p + 8) == null ? "" : new string(*(sbyte**)(p + 8));
            case TypeName:
                return *(IntPtr*)(p + 8);
        }
        return null;
    }
}
