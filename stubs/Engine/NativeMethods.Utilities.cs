// Engine stand-in: the native functions that 036's utility wrappers (LcU*, LcL*, lc_*, the generated
// LcOp animation wrappers) call through NativeMethods or, unqualified, with `using static
// NativeMethods`, and the native geometry blocks (NW_*) the LcL wrappers hold. Options keep what is
// stored (OptionStore.cs), the registry and the resource strings keep what is set; the rest
// gives the empty value.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using PelvoTor.clr;

internal static unsafe partial class NativeMethods
{
    [StructLayout(LayoutKind.Sequential, Size = 96)] internal struct NW_LcLAffine3f { private long value; }
    [StructLayout(LayoutKind.Sequential, Size = 72)] internal struct NW_LcLMatrix3f { private long value; }
    [StructLayout(LayoutKind.Sequential, Size = 128)] internal struct NW_LcLMatrix4f { private long value; }
    [StructLayout(LayoutKind.Sequential, Size = 32)] internal struct NW_LcLRotation3f { private long value; }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct NW_LcLUnitVec3f { private long value; }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct NW_LcLVec3f { private long value; }

    // ---- the global option store (LcUOption) ----

    internal static void LcUOption_DefineInt32(sbyte* path, int default_value, global::LcUOptionSet.Profile profile, uint flags, sbyte* class_name, global::LcUOptionValidator* validator)
    {
        EngineOptions.Define(EngineOptions.Root, path, EngineOptions.TypeInt32, default_value, (int)profile, flags, class_name);
    }

    internal static void LcUOption_DefineFloat(sbyte* path, double default_value, global::LcUOptionSet.Profile profile, uint flags, sbyte* class_name, global::LcUOptionValidator* validator)
    {
        EngineOptions.Define(EngineOptions.Root, path, EngineOptions.TypeFloat, default_value, (int)profile, flags, class_name);
    }

    internal static void LcUOption_DefineLinearFloat(sbyte* path, double default_value, global::LcUOptionSet.Profile profile, uint flags, sbyte* class_name, global::LcUOptionValidator* validator)
    {
        EngineOptions.Define(EngineOptions.Root, path, EngineOptions.TypeLinearFloat, default_value, (int)profile, flags, class_name);
    }

    internal static void LcUOption_DefineAngularFloat(sbyte* path, double default_value, global::LcUOptionSet.Profile profile, uint flags, sbyte* class_name, global::LcUOptionValidator* validator)
    {
        EngineOptions.Define(EngineOptions.Root, path, EngineOptions.TypeAngularFloat, default_value, (int)profile, flags, class_name);
    }

    internal static void LcUOption_DefineBoolean(sbyte* path, int default_value, global::LcUOptionSet.Profile profile, uint flags, sbyte* class_name, global::LcUOptionValidator* validator)
    {
        EngineOptions.Define(EngineOptions.Root, path, EngineOptions.TypeBoolean, default_value != 0, (int)profile, flags, class_name);
    }

    internal static void LcUOption_DefineTime(sbyte* path, long default_value, global::LcUOptionSet.Profile profile, uint flags, sbyte* class_name, global::LcUOptionValidator* validator)
    {
        EngineOptions.Define(EngineOptions.Root, path, EngineOptions.TypeTime, default_value, (int)profile, flags, class_name);
    }

    internal static void LcUOption_DefineName(sbyte* path, global::LcUName* default_value, global::LcUOptionSet.Profile profile, uint flags, sbyte* class_name, global::LcUOptionValidator* validator)
    {
        EngineOptions.Define(EngineOptions.Root, path, EngineOptions.TypeName, (IntPtr)default_value, (int)profile, flags, class_name);
    }

    internal static void LcUOption_DefineSet(sbyte* path, global::LcUOptionSet* set, global::LcUOptionSet.Profile profile, uint flags, sbyte* class_name)
    {
        EngineOptions.DefineSet(EngineOptions.Root, path, EngineOptions.SetOf(set), (int)profile, flags, class_name);
    }

    internal static int LcUOption_DefineGetInt32(sbyte* path, int default_value, global::LcUOptionSet.Profile profile, uint flags, sbyte* class_name, global::LcUOptionValidator* validator)
    {
        LcUOption_DefineInt32(path, default_value, profile, flags, class_name, validator);
        return LcUOption_GetInt32(path);
    }

    internal static double LcUOption_DefineGetFloat(sbyte* path, double default_value, global::LcUOptionSet.Profile profile, uint flags, sbyte* class_name, global::LcUOptionValidator* validator)
    {
        LcUOption_DefineFloat(path, default_value, profile, flags, class_name, validator);
        return LcUOption_GetFloat(path);
    }

    internal static int LcUOption_DefineGetBoolean(sbyte* path, int default_value, global::LcUOptionSet.Profile profile, uint flags, sbyte* class_name, global::LcUOptionValidator* validator)
    {
        LcUOption_DefineBoolean(path, default_value, profile, flags, class_name, validator);
        return LcUOption_GetBoolean(path);
    }

    internal static void LcUOption_DefineOrdered(sbyte* path, int ordered)
    {
        EngineOption option = EngineOptions.Find(EngineOptions.Root, NativeObjects.Ansi(path));
        if (option != null && option.Set != null)
            option.Set.Ordered = ordered != 0;
    }

    internal static void LcUOption_Undefine(sbyte* path)
    {
        EngineOptions.Remove(EngineOptions.Root, NativeObjects.Ansi(path));
    }

    internal static void LcUOption_RedefineSet(sbyte* path, global::LcUOptionSet* set)
    {
        EngineOptions.Remove(EngineOptions.Root, NativeObjects.Ansi(path));
        EngineOptions.DefineSet(EngineOptions.Root, path, EngineOptions.SetOf(set), 0, 0u, null);
    }

    internal static void LcUOption_GetData(sbyte* path, global::LcUData* ret)
    {
        EngineOptions.ToData(EngineOptions.Find(EngineOptions.Root, NativeObjects.Ansi(path)), ret);
    }

    internal static int LcUOption_TryGetData(sbyte* path, global::LcUData* ret)
    {
        return EngineOptions.ToData(EngineOptions.Find(EngineOptions.Root, NativeObjects.Ansi(path)), ret);
    }

    internal static int LcUOption_GetInt32(sbyte* path) { return EngineOptions.Int32(EngineOptions.Root, path); }
    internal static double LcUOption_GetFloat(sbyte* path) { return EngineOptions.Double(EngineOptions.Root, path); }
    internal static double LcUOption_GetLinearFloat(sbyte* path) { return EngineOptions.Double(EngineOptions.Root, path); }
    internal static double LcUOption_GetAngularFloat(sbyte* path) { return EngineOptions.Double(EngineOptions.Root, path); }
    internal static int LcUOption_GetBoolean(sbyte* path) { return EngineOptions.Boolean(EngineOptions.Root, path); }
    internal static long LcUOption_GetTime(sbyte* path) { return EngineOptions.Time(EngineOptions.Root, path); }

    internal static int LcUOption_SetInt32(sbyte* path, int value) { return EngineOptions.Store(EngineOptions.Root, path, value); }
    internal static int LcUOption_SetFloat(sbyte* path, double value) { return EngineOptions.Store(EngineOptions.Root, path, value); }
    internal static int LcUOption_SetLinearFloat(sbyte* path, double value) { return EngineOptions.Store(EngineOptions.Root, path, value); }
    internal static int LcUOption_SetAngularFloat(sbyte* path, double value) { return EngineOptions.Store(EngineOptions.Root, path, value); }
    internal static int LcUOption_SetBoolean(sbyte* path, int value) { return EngineOptions.Store(EngineOptions.Root, path, value != 0); }
    internal static int LcUOption_SetTime(sbyte* path, long value) { return EngineOptions.Store(EngineOptions.Root, path, value); }
    internal static int LcUOption_SetName(sbyte* path, global::LcUName* value) { return EngineOptions.Store(EngineOptions.Root, path, (IntPtr)value); }

    internal static int LcUOption_SetData(sbyte* path, global::LcUData* data)
    {
        EngineOption option = EngineOptions.Find(EngineOptions.Root, NativeObjects.Ansi(path));
        if (option == null || option.Set != null || data == null)
            return 0;
        int type;
        object value = EngineOptions.ReadData(data, out type);
        if (type != option.Type)
            return 0;
        option.Value = value;
        return 1;
    }

    private static readonly Dictionary<EngineOptionSet, IntPtr> s_set_blocks = new Dictionary<EngineOptionSet, IntPtr>();

    // The native block of the option set at path (the root for a null path); null if none.
    internal static global::LcUOptionSet* LcUOption_GetSet(sbyte* path)
    {
        EngineOptionSet set = EngineOptions.Root;
        if (path != null)
        {
            EngineOption option = EngineOptions.Find(EngineOptions.Root, NativeObjects.Ansi(path));
            set = option == null ? null : option.Set;
        }
        if (set == null)
            return null;
        lock (s_set_blocks)
        {
            IntPtr block;
            if (!s_set_blocks.TryGetValue(set, out block))
            {
                block = (IntPtr)NativeObjects.New<global::LcUOptionSet>(set);
                s_set_blocks[set] = block;
            }
            return (global::LcUOptionSet*)block;
        }
    }

    internal static int LcUOption_SetHelpIdForSet(sbyte* path, int id)
    {
        EngineOption option = EngineOptions.Find(EngineOptions.Root, NativeObjects.Ansi(path));
        if (option == null || option.Set == null)
            return 0;
        option.Set.HelpId = id;
        return 1;
    }

    internal static void LcUOption_ResetToDefaults(sbyte* path)
    {
        EngineOption option = EngineOptions.Find(EngineOptions.Root, NativeObjects.Ansi(path));
        if (option == null)
            return;
        if (option.Set != null)
            EngineOptions.ResetToDefaults(option.Set);
        else
            option.Value = option.Default;
    }

    internal static int LcUOption_HasDefaults(sbyte* path)
    {
        EngineOption option = EngineOptions.Find(EngineOptions.Root, NativeObjects.Ansi(path));
        if (option == null)
            return 1;
        return (option.Set != null ? EngineOptions.HasDefaults(option.Set) : Equals(option.Value, option.Default)) ? 1 : 0;
    }

    internal static void LcUOption_ReapplyNameOverrides() { }
    internal static void LcUOption_DisableComputedOptions(bool b) { EngineOptions.ComputedOptionsDisabled = b; }
    internal static bool LcUOption_AreComputedOptionsDisabled() { return EngineOptions.ComputedOptionsDisabled; }
    internal static sbyte* LcUOption_getclassname(global::LcUOption* option, sbyte* name) { return name; }

    // ---- run-time type names: the stand-in's objects carry no derived type, so the declared name is
    // the one ----

    internal static sbyte* nwb_getRTTInfo(void* p, sbyte* name) { return name; }
    internal static sbyte* nwiClassName(void* p, sbyte* name) { return name; }

    // ---- native memory ----

    internal static void* nwframe_malloc(int size) { return EngineMemory.Alloc((uint)size); }
    internal static void nwframe_internal_free(void* p) { EngineMemory.Free(p); }
    internal static void* wrapoperator_new(uint size) { return EngineMemory.Alloc(size); }
    internal static void wrapoperator_delete(void* p) { EngineMemory.Free(p); }

    // ---- LcL geometry (plain: the engine's matrix algebra is not here) ----

    internal static void nw_LcLMatrix4f_GetLinear(NW_LcLMatrix4f* m, NW_LcLMatrix3f* linear) { }
    internal static int nwa_LcLMatrix4f_isIdentity(NW_LcLMatrix4f* m) { return 0; }
    internal static int nwa_LcLMatrix4f_isZero(NW_LcLMatrix4f* m) { return 0; }
    internal static void nw_LcLMatrix4f_MakeIdentity(NW_LcLMatrix4f* m) { }
    internal static void nw_LcLMatrix4f_Factor(NW_LcLMatrix4f* m, NW_LcLVec3f* s, NW_LcLRotation3f* so, NW_LcLRotation3f* r, NW_LcLVec3f* t) { }
    internal static void nw_LcLMatrix4f_FactorProjection(NW_LcLMatrix4f* m, NW_LcLMatrix4f* p) { }
    internal static double nwd_LcLRotation3f_GetValue(NW_LcLRotation3f* r, NW_LcLUnitVec3f* axis) { return 0.0; }
    internal static void nw_LcLRotation3f_SetEulerXYZ(NW_LcLRotation3f* r, double x, double y, double z) { }
    internal static int nwb_LcLRotation3f_operator_equals(NW_LcLRotation3f* a, NW_LcLRotation3f* b) { return 0; }
    internal static void nw_LcLRotation3f_Normalize(NW_LcLRotation3f* r) { }

    // ---- the generated animation wrappers ----

    internal static global::LcOpSelectionKeyFrame* LcOpSelectionKeyFrame_Construct_1(global::LcOpSelectionKeyFrame* p) { return p; }

    // ---- components (LcUResource, LcUString, LcUError, LcUSysError, LcUComponent, ...) ----

    private static readonly HashSet<string> s_initialised = new HashSet<string>();

    private static void Initialise(string component) { lock (s_initialised) s_initialised.Add(component); }
    private static void Terminate(string component) { lock (s_initialised) s_initialised.Remove(component); }
    private static int IsInitialised(string component) { lock (s_initialised) return s_initialised.Contains(component) ? 1 : 0; }

    internal static void __NWUNITS__clrwrappers_LcUResource_Initialise() { Initialise("LcUResource"); }
    internal static void __NWUNITS__clrwrappers_LcUResource_Terminate() { Terminate("LcUResource"); }
    internal static int __NWUNITS__clrwrappers_LcUResource_IsInitialised() { return IsInitialised("LcUResource"); }
    internal static void __NWUNITS__clrwrappers_LcUString_Initialise() { Initialise("LcUString"); }
    internal static void __NWUNITS__clrwrappers_LcUString_Terminate() { Terminate("LcUString"); }
    internal static int __NWUNITS__clrwrappers_LcUString_IsInitialised() { return IsInitialised("LcUString"); }
    internal static void __NWUNITS__clrwrappers_LcUError_Initialise() { Initialise("LcUError"); }
    internal static void __NWUNITS__clrwrappers_LcUError_Terminate() { Terminate("LcUError"); }
    internal static int __NWUNITS__clrwrappers_LcUError_IsInitialised() { return IsInitialised("LcUError"); }
    internal static void __NWUNITS__clrwrappers_LcUSysError_Initialise() { Initialise("LcUSysError"); }
    internal static void __NWUNITS__clrwrappers_LcUSysError_Terminate() { Terminate("LcUSysError"); }
    internal static int __NWUNITS__clrwrappers_LcUSysError_IsInitialised() { return IsInitialised("LcUSysError"); }
    internal static void __NWUNITS__clrwrappers_LcUSysError_Abort() { }

    // A component keeps its name and information and whether it is initialised.
    internal static int __NWUNITS__clrwrappers_LcUComponent_Initialise(global::LcUComponent* component, sbyte* name, sbyte* info)
    {
        component->m_name = EngineResources.Chars(NativeObjects.Ansi(name) ?? "");
        component->m_info = EngineResources.Chars(NativeObjects.Ansi(info) ?? "");
        component->m_initialised = 1;
        return 1;
    }

    internal static int __NWUNITS__clrwrappers_LcUComponent_Terminate(global::LcUComponent* component)
    {
        component->m_initialised = 0;
        return 1;
    }

    internal static void* __NWUNITS__clrwrappers_LcUString_LcUString(uint size, LcUMemory.Alignment alignment) { return EngineMemory.Alloc(size); }

    // ---- LcUError: the error channel. Posted and logged messages go to the standard error stream,
    // the engine's log. ----

    internal static void __NWUNITS__clrwrappers_LcUError_PostWideString(int severity, char* msg)
    {
        Console.Error.WriteLine("[{0}] {1}", (PelvoTor.clr.LcUSysError.Severity)severity, msg == null ? "" : new string(msg));
    }

    internal static void __NWUNITS__clrwrappers_LcUError_LogWideString(char* msg)
    {
        Console.Error.Write(msg == null ? "" : new string(msg));
    }

    internal static sbyte* __NWUNITS__clrwrappers_LcUResource_wrappers_name(global::LcUResource* p, sbyte* name) { return name; }
    internal static sbyte* __NWUNITS__clrwrappers_LcUResourceSectionHandle_wrappers_name(global::LcUResourceSectionHandle* p, sbyte* name) { return name; }
    internal static sbyte* __NWUNITS__clrwrappers_LcUString_wrappers_name(global::LcUString* p, sbyte* name) { return name; }
    internal static sbyte* __NWUNITS__clrwrappers_LcUStringBufferFormat_wrappers_name(global::LcUStringBufferFormat* p, sbyte* name) { return name; }
    internal static sbyte* __NWUNITS__clrwrappers_LcUComponent_wrappers_name(global::LcUComponent* p, sbyte* name) { return name; }

    // ---- LcUResource: resource strings and data directories ----

    internal static int __NWUNITS__clrwrappers_LcUResource_HasString(sbyte* name)
    {
        return EngineResources.Find(NativeObjects.Ansi(name)) != null ? 1 : 0;
    }

    internal static char* __NWUNITS__clrwrappers_LcUResource_FindString(sbyte* name, uint flags)
    {
        return EngineResources.Chars(EngineResources.Find(NativeObjects.Ansi(name)) ?? "");
    }

    internal static char* __NWUNITS__clrwrappers_LcUResource_FindStringRequired(sbyte* name)
    {
        return EngineResources.Chars(EngineResources.Find(NativeObjects.Ansi(name)) ?? "");
    }

    internal static char* __NWUNITS__clrwrappers_LcUResource_GetDataSearchDir(global::LcUResource.SearchDir which)
    {
        return EngineResources.Chars(EngineResources.SearchDir((int)which));
    }

    internal static global::LcUResourceSectionHandle* __NWUNITS__clrwrappers_LcUResource_OpenSection(sbyte* subdir)
    {
        EngineResourceSection section = EngineResources.OpenSection(NativeObjects.Ansi(subdir));
        return section == null ? null : NativeObjects.New<global::LcUResourceSectionHandle>(section);
    }

    internal static void __NWUNITS__clrwrappers_LcUResource_CloseSection(global::LcUResourceSectionHandle* section)
    {
        NativeObjects.Delete(section);
    }

    internal static char* __NWUNITS__clrwrappers_LcUResource_FindDataFile(sbyte* subdir, sbyte* name, uint flags)
    {
        string found = EngineResources.FindDataFile(NativeObjects.Ansi(subdir), NativeObjects.Ansi(name));
        return found == null ? null : EngineResources.Chars(found);
    }

    internal static int __NWUNITS__clrwrappers_LcUResource_AddStrings(sbyte* path, sbyte* prefix)
    {
        return EngineResources.AddStrings(NativeObjects.Ansi(path), NativeObjects.Ansi(prefix)) ? 1 : 0;
    }

    internal static int __NWUNITS__clrwrappers_LcUResourceSectionHandle_IsValid(global::LcUResourceSectionHandle* section)
    {
        EngineResourceSection state = NativeObjects.State<EngineResourceSection>(section);
        return state.Index < state.Entries.Count ? 1 : 0;
    }

    internal static void __NWUNITS__clrwrappers_LcUResourceSectionHandle_Next(global::LcUResourceSectionHandle* section)
    {
        NativeObjects.State<EngineResourceSection>(section).Index++;
    }

    internal static char* __NWUNITS__clrwrappers_LcUResourceSectionHandle_GetFullNameW(global::LcUResourceSectionHandle* section)
    {
        EngineResourceSection state = NativeObjects.State<EngineResourceSection>(section);
        return EngineResources.Chars(state.Index < state.Entries.Count ? state.Entries[state.Index] : "");
    }

    // ---- the system registry (LcUSysRegistry): values kept by section and key ----

    private static readonly Dictionary<string, object> s_registry = new Dictionary<string, object>();

    private static object RegistryGet(sbyte* section, sbyte* key)
    {
        object value;
        lock (s_registry)
            s_registry.TryGetValue(NativeObjects.Ansi(section) + "\\" + NativeObjects.Ansi(key), out value);
        return value;
    }

    private static bool RegistrySet(sbyte* section, sbyte* key, object value, PelvoTor.clr.LcUSysRegistry.Mode mode)
    {
        // The read-only modes refuse a write.
        if (mode == PelvoTor.clr.LcUSysRegistry.Mode.eUSER_READ_ONLY || mode == PelvoTor.clr.LcUSysRegistry.Mode.eUSER_INHERIT_READ_ONLY)
            return false;
        lock (s_registry)
            s_registry[NativeObjects.Ansi(section) + "\\" + NativeObjects.Ansi(key)] = value;
        return true;
    }

    internal static bool LcUSysRegistry_HasInstallRights_120_1() { return false; }

    internal static long LcUSysRegistry_GetTime_121_2(sbyte* section, sbyte* key, long default_value, PelvoTor.clr.LcUSysRegistry.Mode mode)
    {
        object v = RegistryGet(section, key);
        return v is long ? (long)v : default_value;
    }

    internal static int LcUSysRegistry_GetInt32_122_3(sbyte* section, sbyte* key, int default_value, PelvoTor.clr.LcUSysRegistry.Mode mode)
    {
        object v = RegistryGet(section, key);
        return v is int ? (int)v : default_value;
    }

    internal static long LcUSysRegistry_GetInt64_123_4(sbyte* section, sbyte* key, long default_value, PelvoTor.clr.LcUSysRegistry.Mode mode)
    {
        object v = RegistryGet(section, key);
        return v is long ? (long)v : default_value;
    }

    internal static bool LcUSysRegistry_GetBoolean_124_5(sbyte* section, sbyte* key, bool default_value, PelvoTor.clr.LcUSysRegistry.Mode mode)
    {
        object v = RegistryGet(section, key);
        return v is bool ? (bool)v : default_value;
    }

    internal static double LcUSysRegistry_GetFloat_125_6(sbyte* section, sbyte* key, double default_value, PelvoTor.clr.LcUSysRegistry.Mode mode)
    {
        object v = RegistryGet(section, key);
        return v is double ? (double)v : default_value;
    }

    internal static bool LcUSysRegistry_SetTime_126_7(sbyte* section, sbyte* key, long value, PelvoTor.clr.LcUSysRegistry.Mode mode) { return RegistrySet(section, key, value, mode); }
    internal static bool LcUSysRegistry_SetInt32_127_8(sbyte* section, sbyte* key, int value, PelvoTor.clr.LcUSysRegistry.Mode mode) { return RegistrySet(section, key, value, mode); }
    internal static bool LcUSysRegistry_SetInt64_128_9(sbyte* section, sbyte* key, long value, PelvoTor.clr.LcUSysRegistry.Mode mode) { return RegistrySet(section, key, value, mode); }
    internal static bool LcUSysRegistry_SetBoolean_129_10(sbyte* section, sbyte* key, bool value, PelvoTor.clr.LcUSysRegistry.Mode mode) { return RegistrySet(section, key, value, mode); }
    internal static bool LcUSysRegistry_SetFloat_130_11(sbyte* section, sbyte* key, double value, PelvoTor.clr.LcUSysRegistry.Mode mode) { return RegistrySet(section, key, value, mode); }
    internal static bool LcUSysRegistry_SetString_131_12(sbyte* section, sbyte* key, sbyte* value, PelvoTor.clr.LcUSysRegistry.Mode mode) { return RegistrySet(section, key, NativeObjects.Ansi(value), mode); }
}
