// Engine stand-in: the native functions and module globals that 036's Module1 (C++/CLI module
// start-up, native cleaners) and 036's utility wrappers (LcU*, LcL*, lc_*) call through Module1:
// the native heap, LcUData values, option sets (OptionStore.cs), names, strings, integer
// vectors, the session. What a caller stores is kept; the engine's geometry and the rest give the
// empty value.
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
    // ---- module start-up state (the C++ runtime's; never started here) ----

    internal enum __enative_startup_state { uninitialized, initializing, initialized }

    internal static uint __native_dllmain_reason = uint.MaxValue;
    internal static uint __native_vcclrit_reason = uint.MaxValue;
    internal static __enative_startup_state __native_startup_state;
    internal static bool ga, gc, gg, fn;
    internal static int fs, fi, gd;
    internal static g.Progress.State fv, fq, fy, fl;
    internal static unsafe delegate*<void>* gn, go, __onexitbegin_app_domain, __onexitend_app_domain;
    internal static uint gm;
    internal static ulong __exit_list_size_app_domain;

    internal static bool caq() { return false; }
    internal static bool car() { return false; }
    internal static void cat() { }
    internal static unsafe void cbh(g.LanguageSupport* support) { }
    internal static void cbk() { }
    internal static void cbv() { }
    internal static bool cbw() { return true; }
    internal static void cby() { }
    internal static void cup() { }
    internal static void cug(string message, Exception inner) { throw new InvalidOperationException(message, inner); }
    internal static void cui(Exception inner, Exception nested) { throw new InvalidOperationException(inner.Message, nested); }
    internal static void cuj(EventHandler handler) { AppDomain.CurrentDomain.DomainUnload += handler; }
    internal static void _app_exit_callback() { }
    internal static void _exit_callback() { }
    /// <summary>
    /// The C++ runtime's _cexit runs the registered exit handlers and flushes the open streams
    /// without ending the process. This stub does neither.
    /// </summary>
    internal static void _cexit() { }
    /// <summary>
    /// The C++ runtime's _encode_pointer mixes the pointer with a per-process value, so only its
    /// decoder gives the pointer back. This stub returns the pointer unchanged.
    /// </summary>
    internal static unsafe void* _encode_pointer(void* p) { return p; }
    /// <summary>
    /// The C++ runtime's _atexit_m_appdomain keeps f to run when the application domain unloads.
    /// This stub drops f, never calls it, and still reports success with 0.
    /// </summary>
    internal static unsafe int _atexit_m_appdomain(delegate*<void> f) { return 0; }

    // ---- the native heap ----

    internal static unsafe void* @new(uint size) { return EngineMemory.Alloc(size); }
    internal static unsafe void delete(void* p) { NativeObjects.Delete(p); }
    internal static unsafe IntPtr cwe(uint size, LcUMemory.Alignment alignment) { return (IntPtr)EngineMemory.Alloc(size); }
    internal static unsafe void cvc(void* p, uint size, LcUMemory.Alignment alignment) { EngineMemory.Free(p); }
    internal static unsafe void* LcUMemory_Alloc(uint size, LcUMemory.Alignment alignment) { return EngineMemory.Alloc(size); }
    /// <summary>
    /// The C++ runtime's unwind helper calls dtor on p. This stub never calls dtor and frees p
    /// through EngineMemory instead.
    /// </summary>
    internal static unsafe void ___CxxCallUnwindDelDtor(delegate* unmanaged[Cdecl]<void*, void> dtor, void* p) { EngineMemory.Free(p); }
    [UnmanagedCallersOnly(CallConvs = new[] { typeof(System.Runtime.CompilerServices.CallConvCdecl) })]
    internal static unsafe void cht(void* p) { }

    // ---- native strings, vectors and objects released by the cleaners ----

    internal static void cux(int value) { }
    internal static void cuu(int value) { }
    internal static unsafe void cuy(LcUVoidPtrVector* vector) { }
    internal static unsafe void cvf(LcUVoidPtrVector* vector, void** first, void** last) { }
    internal static unsafe void cgs(LcOmViewerOpenGLInfo* info) { }
    internal static unsafe void dco(LcOaURLDef* url) { }
    internal static unsafe void ccq(LcOpAnonView* view) { }
    internal static unsafe void ckg(LcOpFindSelection* selection) { }
    internal static unsafe void clo(LcOpConfigParser* parser) { }
    internal static unsafe void cnm(LcOpAnimationEngine* engine) { }
    internal static unsafe void dmm(LcOpPropertyNode* node) { }
    internal static unsafe void cva(LcUInt32Vector* vector) { }
    internal static unsafe void dhd(LcUOptionData* data) { }
    internal static unsafe void dwb(LcUOptionLock* optionLock) { }
    internal static unsafe void dsx(LcUFPExceptionDisabler* disabler) { }
    internal static unsafe void dsc(LcUFPExceptionModifier* modifier) { }
    internal static unsafe void deo(LcUOptionValidator* validator) { }
    internal static unsafe void dhf(LcOpStateWatcher* watcher) { }
    internal static void den(long p) { }
    internal static void dip(long p) { }
    internal static void diz(long p) { }
    internal static void dsn(long p) { }

    // ---- run-time type name of a native object: the declared name ----

    internal static unsafe sbyte* cxb(void* p, sbyte* name) { return name; }

    // ---- LcUData (tag at 0, value at 8) ----

    // Releases what the value holds and leaves it empty.
    internal static unsafe void cvb(LcUData* data)
    {
        *(int*)data = 0;
        *(long*)((byte*)data + 8) = 0;
    }

    internal static unsafe LcUData* dsr(LcUData* data, double v, LcUData.Type type)
    {
        cvb(data);
        *(int*)data = (int)type;
        *(double*)((byte*)data + 8) = v;
        return data;
    }

    internal static unsafe void dst(LcUData* data, sbyte* v)
    {
        EngineOptions.WriteData(data, EngineOptions.TypeString, NativeObjects.Ansi(v));
    }

    internal static unsafe void dsv(LcUData* data, LcUName* v)
    {
        EngineOptions.WriteData(data, EngineOptions.TypeName, (IntPtr)v);
    }

    internal static unsafe void LcUData_SetWideString(LcUData* data, char* v)
    {
        EngineOptions.WriteData(data, EngineOptions.TypeWideString, v == null ? null : new string(v));
    }

    internal static unsafe char* LcUData_Dump(LcUData* data)
    {
        int type;
        object value = EngineOptions.ReadData(data, out type);
        return EngineResources.Chars(value == null ? "" : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
    }

    internal static unsafe int cun(LcUData* a, LcUData* b)
    {
        int ta, tb;
        object va = EngineOptions.ReadData(a, out ta);
        object vb = EngineOptions.ReadData(b, out tb);
        return ta == tb && Equals(va, vb) ? 1 : 0;
    }

    internal static unsafe void cuo(LcUData* target, LcUData* source)
    {
        int type;
        object value = EngineOptions.ReadData(source, out type);
        EngineOptions.WriteData(target, type, value);
    }

    // ---- option sets (LcUOptionSet, LcUExOptionSet) ----

    internal static unsafe void LcUOptionSet_Reference(LcUOptionSet* set) { }
    internal static unsafe void cur(LcUOptionSet* set) { }

    internal static unsafe LcUExOptionSet* LcUExOptionSet_Construct(LcUExOptionSet* memory)
    {
        NativeObjects.State<EngineOptionSet>(memory);
        return memory;
    }

    internal static unsafe void LcUExOptionSet_DeleteOnUnwind(LcUExOptionSet* memory) { EngineMemory.Free(memory); }

    internal static unsafe void LcUExOptionSet_SetMyName(LcUExOptionSet* set, sbyte* name)
    {
        EngineOptions.SetOf(set).MyName = NativeObjects.Ansi(name);
        // The wrapper reads the name back from the char pointer at byte 12.
        *(IntPtr*)((byte*)set + 12) = Marshal.StringToHGlobalAnsi(NativeObjects.Ansi(name));
    }

    internal static unsafe void LcUExOptionSet_RemoveOption(LcUExOptionSet* set, int index)
    {
        EngineOptionSet state = EngineOptions.SetOf(set);
        if (index >= 0 && index < state.Options.Count)
            state.Options.RemoveAt(index);
    }

    internal static unsafe void LcUExOptionSet_DefineInt32(LcUExOptionSet* set, sbyte* path, int default_value, LcUOptionSet.Profile profile, uint flags, sbyte* class_name, LcUOptionValidator* validator)
    {
        EngineOptions.Define(EngineOptions.SetOf(set), path, EngineOptions.TypeInt32, default_value, (int)profile, flags, class_name);
    }

    internal static unsafe void LcUExOptionSet_DefineFloat(LcUExOptionSet* set, sbyte* path, double default_value, LcUOptionSet.Profile profile, uint flags, sbyte* class_name, LcUOptionValidator* validator)
    {
        EngineOptions.Define(EngineOptions.SetOf(set), path, EngineOptions.TypeFloat, default_value, (int)profile, flags, class_name);
    }

    internal static unsafe void LcUExOptionSet_DefineLinearFloat(LcUExOptionSet* set, sbyte* path, double default_value, LcUOptionSet.Profile profile, uint flags, sbyte* class_name, LcUOptionValidator* validator)
    {
        EngineOptions.Define(EngineOptions.SetOf(set), path, EngineOptions.TypeLinearFloat, default_value, (int)profile, flags, class_name);
    }

    internal static unsafe void LcUExOptionSet_DefineAngularFloat(LcUExOptionSet* set, sbyte* path, double default_value, LcUOptionSet.Profile profile, uint flags, sbyte* class_name, LcUOptionValidator* validator)
    {
        EngineOptions.Define(EngineOptions.SetOf(set), path, EngineOptions.TypeAngularFloat, default_value, (int)profile, flags, class_name);
    }

    internal static unsafe void LcUExOptionSet_DefineBoolean(LcUExOptionSet* set, sbyte* path, int default_value, LcUOptionSet.Profile profile, uint flags, sbyte* class_name, LcUOptionValidator* validator)
    {
        EngineOptions.Define(EngineOptions.SetOf(set), path, EngineOptions.TypeBoolean, default_value != 0, (int)profile, flags, class_name);
    }

    internal static unsafe void LcUExOptionSet_DefineTime(LcUExOptionSet* set, sbyte* path, long default_value, LcUOptionSet.Profile profile, uint flags, sbyte* class_name, LcUOptionValidator* validator)
    {
        EngineOptions.Define(EngineOptions.SetOf(set), path, EngineOptions.TypeTime, default_value, (int)profile, flags, class_name);
    }

    internal static unsafe void LcUExOptionSet_DefineName(LcUExOptionSet* set, sbyte* path, LcUName* default_value, LcUOptionSet.Profile profile, uint flags, sbyte* class_name, LcUOptionValidator* validator)
    {
        EngineOptions.Define(EngineOptions.SetOf(set), path, EngineOptions.TypeName, (IntPtr)default_value, (int)profile, flags, class_name);
    }

    internal static unsafe void LcUExOptionSet_DefineSet(LcUExOptionSet* set, sbyte* path, LcUOptionSet* definition, LcUOptionSet.Profile profile, uint flags, sbyte* class_name)
    {
        EngineOptions.DefineSet(EngineOptions.SetOf(set), path, EngineOptions.SetOf(definition), (int)profile, flags, class_name);
    }

    internal static unsafe uint dtc(LcUOptionSet* set, int index, LcUOptionSet* from, int from_index, uint flags)
    {
        EngineOptionSet target = EngineOptions.SetOf(set), source = EngineOptions.SetOf(from);
        EngineOption to = target == null ? null : target.Get(index);
        EngineOption value = source == null ? null : source.Get(from_index);
        if (to == null || value == null || to.Set != null || to.Type != value.Type)
            return 1u; // eSTATUS_FAIL_SET
        to.Value = value.Value;
        return 0u;
    }

    internal static unsafe int dtd(LcUOptionSet* set, int index) { return 0; }
    internal static unsafe int dte(LcUOptionSet* set, int index) { return 0; }

    internal static unsafe int dtg(LcUOptionSet* set, int index)
    {
        EngineOption option = EngineOptions.SetOf(set).Get(index);
        return option == null || option.Set != null ? 0 : option.Type;
    }

    internal static unsafe int dth(LcUOptionSet* set, sbyte* name)
    {
        return EngineOptions.SetOf(set).IndexOf(NativeObjects.Ansi(name));
    }

    internal static unsafe int dtk(LcUOptionSet* set, sbyte* path, LcUData* data)
    {
        return EngineOptions.ToData(EngineOptions.Find(EngineOptions.SetOf(set), NativeObjects.Ansi(path)), data);
    }

    internal static unsafe int dtk(LcUOptionSet* set, int index, LcUData* data)
    {
        return EngineOptions.ToData(EngineOptions.SetOf(set).Get(index), data);
    }

    // Copies the values of the options both sets hold.
    internal static unsafe uint dtl(LcUOptionSet* set, LcUOptionSet* from, uint flags)
    {
        CopyValues(EngineOptions.SetOf(set), EngineOptions.SetOf(from));
        return 0u;
    }

    private static void CopyValues(EngineOptionSet target, EngineOptionSet source)
    {
        if (target == null || source == null)
            return;
        foreach (var entry in source.Options)
        {
            EngineOption to = target.Get(entry.Key);
            if (to == null)
                continue;
            if (to.Set != null)
                CopyValues(to.Set, entry.Value.Set);
            else if (entry.Value.Set == null && to.Type == entry.Value.Type)
                to.Value = entry.Value.Value;
        }
    }

    // Adds the options this set lacks, then copies the values.
    internal static unsafe uint dtm(LcUOptionSet* set, LcUOptionSet* from, uint flags)
    {
        EngineOptionSet target = EngineOptions.SetOf(set), source = EngineOptions.SetOf(from);
        if (target == null || source == null)
            return 0u;
        foreach (var entry in source.Options)
            if (target.Get(entry.Key) == null)
                target.Put(entry.Key, entry.Value.Clone());
        CopyValues(target, source);
        return 0u;
    }

    internal static unsafe int dto(LcUOptionSet* set, LcUOptionSet* other)
    {
        return SameValues(EngineOptions.SetOf(set), EngineOptions.SetOf(other)) ? 1 : 0;
    }

    private static bool SameValues(EngineOptionSet a, EngineOptionSet b)
    {
        if (a == null || b == null)
            return a == b;
        if (a.Options.Count != b.Options.Count)
            return false;
        for (int i = 0; i < a.Options.Count; i++)
        {
            EngineOption x = a.Options[i].Value, y = b.Options[i].Value;
            if (a.Options[i].Key != b.Options[i].Key)
                return false;
            if (x.Set != null || y.Set != null ? !SameValues(x.Set, y.Set) : !Equals(x.Value, y.Value))
                return false;
        }
        return true;
    }

    internal static unsafe int dtp(LcUOptionSet* set, sbyte* section, LcUOptionSet.WriteFlag flag) { return 0; }
    internal static unsafe int dtq(LcUOptionSet* set, sbyte* root_section, LcUOptionSet.WriteFlag flag) { return 0; }

    internal static unsafe void dts(LcUOptionSet* set, int b)
    {
        if (b != 0)
            EngineOptions.ResetToDefaults(EngineOptions.SetOf(set));
    }

    internal static unsafe void dtt(LcUOptionSet* set) { }

    internal static unsafe void dtu(LcUOptionSet* set, sbyte* path, LcUData* data)
    {
        EngineOptions.ToData(EngineOptions.Find(EngineOptions.SetOf(set), NativeObjects.Ansi(path)), data);
    }

    internal static unsafe int dtv(LcUOptionSet* set, sbyte* path) { return EngineOptions.Int32(EngineOptions.SetOf(set), path); }
    internal static unsafe double dtw(LcUOptionSet* set, sbyte* path) { return EngineOptions.Double(EngineOptions.SetOf(set), path); }
    internal static unsafe double dtx(LcUOptionSet* set, sbyte* path) { return EngineOptions.Double(EngineOptions.SetOf(set), path); }
    internal static unsafe double dty(LcUOptionSet* set, sbyte* path) { return EngineOptions.Double(EngineOptions.SetOf(set), path); }
    internal static unsafe int dtz(LcUOptionSet* set, sbyte* path) { return EngineOptions.Boolean(EngineOptions.SetOf(set), path); }
    internal static unsafe long dub(LcUOptionSet* set, sbyte* path) { return EngineOptions.Time(EngineOptions.SetOf(set), path); }

    internal static unsafe int duc(LcUOptionSet* set, sbyte* path, LcUData* data)
    {
        return EngineOptions.ToData(EngineOptions.Find(EngineOptions.SetOf(set), NativeObjects.Ansi(path)), data);
    }

    internal static unsafe int dul(LcUOptionSet* set, sbyte* path, int value) { return EngineOptions.Store(EngineOptions.SetOf(set), path, value); }
    internal static unsafe int dum(LcUOptionSet* set, sbyte* path, double value) { return EngineOptions.Store(EngineOptions.SetOf(set), path, value); }
    internal static unsafe int dun(LcUOptionSet* set, sbyte* path, double value) { return EngineOptions.Store(EngineOptions.SetOf(set), path, value); }
    internal static unsafe int duo(LcUOptionSet* set, sbyte* path, double value) { return EngineOptions.Store(EngineOptions.SetOf(set), path, value); }
    internal static unsafe int dup(LcUOptionSet* set, sbyte* path, int value) { return EngineOptions.Store(EngineOptions.SetOf(set), path, value != 0); }
    internal static unsafe int dur(LcUOptionSet* set, sbyte* path, long value) { return EngineOptions.Store(EngineOptions.SetOf(set), path, value); }
    internal static unsafe int dus(LcUOptionSet* set, sbyte* path, LcUName* value) { return EngineOptions.Store(EngineOptions.SetOf(set), path, (IntPtr)value); }

    // ---- option data, option lock ----

    internal static unsafe LcUOptionData* dsa(LcUOptionData* data) { return data; }
    internal static unsafe void cuw(LcUString* target, sbyte* text)
    {
        // An LcUString holds its ANSI text pointer at byte 0.
        *(IntPtr*)target = Marshal.StringToHGlobalAnsi(NativeObjects.Ansi(text));
    }
    internal static unsafe void drx(LcUOptionData* data, LcUOptionValidator* validator) { }
    internal static unsafe void dry(LcUOptionData* data, LcUOptionSet* sub_options) { }
    internal static unsafe void _nwXmlStreamHostRemove(XmlStreamHost* host, LcUOptionData* data) { }
    internal static unsafe LcUOptionLock* dwa(LcUOptionLock* optionLock) { return optionLock; }

    // ---- LcUInt32Vector (begin, end, capacity words; values kept as managed state) ----

    private sealed class Int32Vector { public readonly System.Collections.Generic.List<int> Items = new System.Collections.Generic.List<int>(); }

    // The item count is also kept in the block's end word (end = begin + 4 * count), which the
    // wrapper's Size reads and its Clear moves back to begin: the managed items follow that count.
    private static unsafe System.Collections.Generic.List<int> Int32Items(LcUInt32Vector* vector)
    {
        var items = NativeObjects.State<Int32Vector>(vector).Items;
        int* words = (int*)vector;
        int count = (words[1] - words[0]) / 4;
        if (count >= 0 && count < items.Count)
            items.RemoveRange(count, items.Count - count);
        return items;
    }

    private static unsafe void Int32End(LcUInt32Vector* vector, int count)
    {
        int* words = (int*)vector;
        words[1] = words[0] + 4 * count;
    }

    internal static unsafe int dsd(LcUInt32Vector* vector, int to_find) { return Int32Items(vector).IndexOf(to_find); }

    internal static unsafe int dse(LcUInt32Vector* vector, int index)
    {
        var items = Int32Items(vector);
        return index >= 0 && index < items.Count ? items[index] : 0;
    }

    internal static unsafe void dsg(LcUInt32Vector* vector, int size)
    {
        var items = Int32Items(vector);
        if (size < items.Count)
            items.RemoveRange(size, items.Count - size);
        while (items.Count < size)
            items.Add(0);
        Int32End(vector, items.Count);
    }

    internal static unsafe void dsh(LcUInt32Vector* vector, int n) { }

    internal static unsafe void dsi(LcUInt32Vector* vector, int x)
    {
        var items = Int32Items(vector);
        items.Add(x);
        Int32End(vector, items.Count);
    }

    // ---- the session ----

    internal static unsafe char* dqy(sbyte* key) { return EngineResources.Chars(""); }
    internal static unsafe char* dra() { return EngineResources.Chars(""); }

    // The licence check refuses: no module is licensed here.
    internal static unsafe int LcUSession_IsModuleLicensed(sbyte* module) { return 0; }

    // ---- LcL geometry (plain: the engine's geometry is not here) ----

    internal static double cxc() { return 0.0; }
    internal static double cxd() { return 0.0; }
    internal static double cxe() { return 0.0; }
    internal static void cxf(double resabs) { }
    internal static void cxg(double resnor) { }
    internal static void cxh(double resop) { }
    internal static unsafe void cxo(LcLUnitVec3f* v, double a, double b, double c) { }
    internal static unsafe double cyi(LcLVec3f* v) { return 0.0; }
    internal static unsafe double cyj(LcLVec3f* v) { return 0.0; }
    internal static unsafe void cyq(LcLVec3f* v, double val) { }
    internal static unsafe void cyr(LcLVec3f* v, double val) { }
    internal static unsafe void cys(LcLVec3f* v, double val) { }
    internal static unsafe void cyt(LcLVec3f* v, double val) { }
    internal static unsafe double czs(LcLBox3f* box) { return 0.0; }
    internal static unsafe double czt(LcLBox3f* box) { return 0.0; }
    internal static unsafe void czx(LcLBox3f* result, LcLBox3f* box) { }
    internal static unsafe void czy(LcLBox3f* source, LcLBox3f* result, LcLMatrix3f* matrix) { }
    internal static unsafe void czo(LcLComponentAffine3f* m) { }
    internal static unsafe void czr(LcLComponentAffine3f* m, LcLTransform3f* transform) { }
    internal static unsafe void czd(LcLMatrix4f* m, LcLMatrix3f* linear) { }
    internal static unsafe void cul(LcLMatrix3f* m, LcLRotation3f* rotation) { }
    internal static unsafe void cul(LcLMatrix3f* m, e.am* linear) { }
    internal static unsafe e.am* cwy(LcLTransform3f* transform) { return (e.am*)((byte*)transform + 8); }
    internal static unsafe void cdj(LcLTransform3f* transform, LcLComponentAffine3f* m) { }
    internal static unsafe void cdj(LcLTransform3f* transform, LcLVec3f* s, LcLRotation3f* so, LcLRotation3f* r, LcLVec3f* t) { }
    internal static unsafe void cdj(LcLTransform3f* transform, LcLVec3f* s, LcLMatrix3f* so, LcLMatrix3f* r, LcLVec3f* t) { }
    internal static unsafe void cwt(LcLTransform3f* transform, LcLMatrix4f* p) { }
    internal static unsafe void cwm(LcLTransform3f* transform) { }
    internal static unsafe void cwq(LcLTransform3f* transform, double tol) { }
    internal static unsafe double cws(LcLTransform3f* transform) { return 0.0; }
    internal static unsafe void cek(LcNvNavBase* navigator, LcLUnitVec3f* result, LcNvViewPoint* viewPoint, int nearest) { }
    internal static unsafe void cel(LcNvNavBase* navigator, LcLUnitVec3f* result, LcNvViewPoint* viewPoint, int nearest) { }
}
