// Engine stand-in: the native function groups that 036's utility wrappers call by class name in the
// PelvoTor.clr namespace: NWBaseInternal (allocation, native constructors, the floating-point control
// word, the usage recorder LcUCIP), LcUNameWrapper (LcUName: an internal name, an int and the user's
// display name) and Lorravex (the managed-side option set LcUSwigOptionSet). Names keep what they are
// made with; the rest gives the empty value.
using System;
using System.Runtime.InteropServices;

namespace PelvoTor.clr
{
    internal static unsafe class NWBaseInternal
    {
        internal static void* OperatorNew(uint size) { return EngineMemory.Alloc(size); }
        internal static void OperatorDelete(void* p) { EngineMemory.Free(p); }
        internal static void* LcUMemoryAllocate(uint size, LcUMemory.Alignment alignment) { return EngineMemory.Alloc(size); }
        internal static sbyte* ResolveTypeName(void* p, sbyte* name) { return name; }

        internal static global::LcUFPExceptionDisabler* __CPPCTOR(global::LcUFPExceptionDisabler* p, int fpcw, int mask) { return p; }
        internal static global::LcUFPExceptionModifier* __CPPCTOR(global::LcUFPExceptionModifier* p, uint exceptions, global::LcUFPExceptionModifier.ModificationMode mode) { return p; }
        internal static global::LcUOptCompositeValidator* __CPPCTOR(global::LcUOptCompositeValidator* p, global::LcUOptionValidator* first, global::LcUOptionValidator* second) { return p; }
        internal static global::LcUOptCompositeValidator* __CPPCTOR(global::LcUOptCompositeValidator* p) { return p; }
        internal static global::LcUOptFloatRangeValidator* __CPPCTOR(global::LcUOptFloatRangeValidator* p, double min, double max) { return p; }
        internal static global::LcUOptInt32RangeValidator* __CPPCTOR(global::LcUOptInt32RangeValidator* p, int min, int max) { return p; }

        internal static int ControlFP(int new_state, int mask) { return 0; }
        internal static int GetState() { return 0; }

        internal static void cm_LcURegistryOptionSet_nwiRef(global::LcUOptionSet* set) { }

        // The usage recorder is off.
        internal static byte LcUCIP_IsEnabled() { return 0; }
        internal static void LcUCIP_BeginCommand(sbyte* name) { }
        internal static void LcUCIP_EndCommand(sbyte* name) { }
        internal static void LcUCIP_BeginPlugin(sbyte* name) { }
        internal static void LcUCIP_EndPlugin(sbyte* name) { }
        internal static void LcUCIP_BeginAction(sbyte* name) { }
        internal static void LcUCIP_EndAction(sbyte* name) { }
    }

    internal static unsafe class LcUNameWrapper
    {
        private sealed class NameState
        {
            public int Int;
            public string Name = "";
        }

        internal static global::LcUName* CreateLcUName(int value, sbyte* name)
        {
            return NativeObjects.New<global::LcUName>(new NameState { Int = value, Name = NativeObjects.Ansi(name) ?? "" });
        }

        internal static int Compare(global::LcUName* a, global::LcUName* b)
        {
            if (a == null || b == null)
                return a == b ? 1 : 0;
            NameState x = NativeObjects.State<NameState>(a), y = NativeObjects.State<NameState>(b);
            return x.Int == y.Int && x.Name == y.Name ? 1 : 0;
        }

        // The user's name of an internal name is its resource string, else the name itself.
        internal static char* uname_UserNameW(global::LcUName* p)
        {
            string name = NativeObjects.State<NameState>(p).Name;
            return EngineResources.Chars(EngineResources.Find(name) ?? name);
        }

        internal static sbyte* uname_Name(global::LcUName* p)
        {
            string name = NativeObjects.State<NameState>(p).Name;
            return (sbyte*)Marshal.StringToHGlobalAnsi(name);
        }

        internal static void uname_Name_set(global::LcUName* p, sbyte* name)
        {
            NativeObjects.State<NameState>(p).Name = NativeObjects.Ansi(name) ?? "";
        }

        internal static int uname_Int(global::LcUName* p) { return NativeObjects.State<NameState>(p).Int; }

        internal static sbyte* RuntimeClassName(void* p, sbyte* name) { return name; }
    }

    internal static unsafe class Lorravex
    {
        internal static void* malloc(uint size) { return EngineMemory.Alloc(size); }

        internal static global::LcUSwigOptionSet* nwiLcUSwigOptionSet(global::LcUSwigOptionSet* p)
        {
            NativeObjects.State<EngineOptionSet>(p);
            return p;
        }

        internal static void LcUSwigOptionSet_delete(global::LcUSwigOptionSet* p) { EngineMemory.Free(p); }
        internal static void LcUOptionSet_Ref(global::LcUOptionSet* set) { }
    }
}
