// Engine stand-in: the native functions that the 036 LcOp* wrappers (PelvoTor.clr) call through
// NativeMethods (and, unqualified, through `using static NativeMethods`): saved items and groups,
// selections, options, plug-ins, security, registry, background, property nodes, state watchers and
// animation controllers. Where a caller reads back what it stored, the state is kept (on the native
// block where the wrapper reads its fields, else in NativeObjects state); elsewhere the empty value.
// The licence check refuses, always.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal static unsafe partial class NativeMethods
{
    // ---- helpers of this stand-in ----

    internal sealed class Box<T>
    {
        public T Value;
    }

    internal sealed class PtrList : List<IntPtr>
    {
    }

    // The entries of a native pointer vector, kept by the vector's (or its owner's) address.
    internal static List<IntPtr> Vector(void* key)
    {
        return NativeObjects.State<PtrList>(key);
    }

    // Start, finish and capacity words of a native vector, as byte offsets of 4-byte entries (the
    // wrappers count entries as (finish - start) >> 2).
    internal static void SyncVector(int* words, List<IntPtr> entries)
    {
        words[0] = 0;
        words[1] = entries.Count * 4;
        words[2] = entries.Count * 4;
    }

    private static sbyte** s_no_names;

    // A pair (or block) of null name pointers: an element or class the stand-in has no names for.
    internal static sbyte** NoNames()
    {
        if (s_no_names == null)
            s_no_names = (sbyte**)Module1.@new(32);
        return s_no_names;
    }

    // ---- saved items, groups and folders ----

    // One state per native saved item, shared with the host API's saved items (Api.SavedItem.State):
    // its type, GUI state, children (and the newer wrappers' name, parent and kind).
    private static Autodesk.Pelvotor.Api.SavedItem.State SavedItemOf(void* item)
    {
        return NativeObjects.State<Autodesk.Pelvotor.Api.SavedItem.State>(item);
    }

    private static void SyncChildren(global::LcOpGroupItem* group, Autodesk.Pelvotor.Api.SavedItem.State state)
    {
        SyncVector(&group->m_children_start, state.Children);
    }

    internal static global::LcOpFolderItem* CLR__LcOpFolderItem_Construct(global::LcOpFolderItem* mem)
    {
        SavedItemOf(mem).Type = (int)PelvoTor.clr.LcOpSavedItemTypes.Type.eTYPE_FOLDER;
        return mem;
    }

    internal static int CLR__LcOpSavedItem_GetType(global::LcOpSavedItem* item)
    {
        return SavedItemOf(item).Type;
    }

    internal static int CLR__LcOpSavedItem_GetGuiExpanded(global::LcOpSavedItem* item)
    {
        return SavedItemOf(item).GuiState & (int)global::LcOpSavedItem.GuiState.eFLAG_GUI_BITMASK;
    }

    internal static void CLR__LcOpSavedItem_SetGuiExpanded(global::LcOpSavedItem* item, global::LcOpSavedItem.GuiState set)
    {
        Autodesk.Pelvotor.Api.SavedItem.State state = SavedItemOf(item);
        state.GuiState = (state.GuiState & ~(int)global::LcOpSavedItem.GuiState.eFLAG_GUI_BITMASK)
            | ((int)set & (int)global::LcOpSavedItem.GuiState.eFLAG_GUI_BITMASK);
    }

    // The path of a saved item in the element tree: the stand-in has no element tree.
    internal static void CLR__LcOpSavedItem_MakePath__SWIG_0(global::LcOpSavedItem* item, global::LcOpElementItemPath* path) { }
    internal static void CLR__LcOpSavedItem_MakePath__SWIG_1(global::LcOpSavedItem* item, global::LcUInt32Vector* path) { }

    internal static int CLR__LcOpGroupItem_FindChild(global::LcOpGroupItem* group, global::LcOpSavedItem* child)
    {
        return SavedItemOf(group).Children.IndexOf((IntPtr)child);
    }

    internal static void CLR__LcOpGroupItem_AddChild(global::LcOpGroupItem* group, global::LcOpSavedItem* child)
    {
        Autodesk.Pelvotor.Api.SavedItem.State state = SavedItemOf(group);
        state.Children.Add((IntPtr)child);
        SyncChildren(group, state);
    }

    internal static void CLR__LcOpGroupItem_InsertChild(global::LcOpGroupItem* group, int pos, global::LcOpSavedItem* child)
    {
        Autodesk.Pelvotor.Api.SavedItem.State state = SavedItemOf(group);
        state.Children.Insert(pos, (IntPtr)child);
        SyncChildren(group, state);
    }

    internal static void CLR__LcOpGroupItem_DeleteChild(global::LcOpGroupItem* group, int pos)
    {
        Autodesk.Pelvotor.Api.SavedItem.State state = SavedItemOf(group);
        state.Children.RemoveAt(pos);
        SyncChildren(group, state);
    }

    internal static void CLR__LcOpGroupItem_ReplaceChild__SWIG_0(global::LcOpGroupItem* group, global::LcOpSavedItem* original, global::LcOpSavedItem* child)
    {
        Autodesk.Pelvotor.Api.SavedItem.State state = SavedItemOf(group);
        int pos = state.Children.IndexOf((IntPtr)original);
        if (pos >= 0)
            state.Children[pos] = (IntPtr)child;
    }

    internal static void CLR__LcOpGroupItem_ReplaceChild__SWIG_1(global::LcOpGroupItem* group, int pos, global::LcOpSavedItem* child)
    {
        SavedItemOf(group).Children[pos] = (IntPtr)child;
    }

    internal static uint CLR__LcOpGroupItem_GetCountOfType(global::LcOpGroupItem* group, int type, byte recurse)
    {
        uint count = 0;
        foreach (IntPtr child in SavedItemOf(group).Children)
        {
            if (child == IntPtr.Zero)
                continue;
            if (SavedItemOf((void*)child).Type == type)
                count++;
            if (recurse != 0)
                count += CLR__LcOpGroupItem_GetCountOfType((global::LcOpGroupItem*)child, type, recurse);
        }
        return count;
    }

    // ---- selections ----

    internal sealed class SelectionState
    {
        public bool All;
        public List<IntPtr> Paths = new List<IntPtr>();
    }

    private static SelectionState Selection(global::LcOpSelection* sel)
    {
        return NativeObjects.State<SelectionState>(sel);
    }

    internal static int LcOpSelection_IsAllSelected(global::LcOpSelection* sel)
    {
        return Selection(sel).All ? 1 : 0;
    }

    internal static int LcOpSelection_IsPathTailsSelected(global::LcOpSelection* sel)
    {
        return 0;
    }

    internal static int LcOpSelection_IsContained(global::LcOpSelection* sel, global::LcOaPathLink* path)
    {
        SelectionState state = Selection(sel);
        return state.All || state.Paths.Contains((IntPtr)path) ? 1 : 0;
    }

    internal static int LcOpSelection_IsTailContained(global::LcOpSelection* sel, global::LcOaNode* tail)
    {
        return Selection(sel).All ? 1 : 0;
    }

    internal static void LcOpSelection_SelectNone(global::LcOpSelection* sel)
    {
        SelectionState state = Selection(sel);
        state.All = false;
        state.Paths.Clear();
        SyncVector(&sel->m_start, state.Paths);
    }

    internal static void LcOpSelection_SelectPathTails(global::LcOpSelection* sel) { }
    internal static void LcOpSelection_MakeDisjoint(global::LcOpSelection* sel) { }
    internal static void LcOpSelection_Minimize(global::LcOpSelection* sel) { }

    internal static void LcOpSelection_RemovePath(global::LcOpSelection* sel, int i)
    {
        SelectionState state = Selection(sel);
        if (i >= 0 && i < state.Paths.Count)
            state.Paths.RemoveAt(i);
        SyncVector(&sel->m_start, state.Paths);
    }

    // Erases the paths from byte offset first up to last of the list.
    internal static void LcOpPathList_Erase(global::LcOpPathList* list, int first, int last)
    {
        List<IntPtr> paths = Vector(list);
        int from = Math.Max(0, first / 4), to = Math.Min(paths.Count, last / 4);
        if (to > from)
            paths.RemoveRange(from, to - from);
        SyncVector(&list->m_start, paths);
    }

    internal static global::LcOpFindSelection* LcOpFindSelection_Construct(global::LcOpFindSelection* mem)
    {
        return mem;
    }

    // Select all: no explicit paths; the selection holds the model's root path (a null path link).
    internal static void LcOpFindSelection_SelectAll(global::LcOpFindSelection* find)
    {
        LcOpPathList_Erase(&find->m_paths, find->m_paths.m_start, find->m_paths.m_finish);
        LcOpSelection_SelectNone(&find->m_selection);
        SelectionState state = Selection(&find->m_selection);
        state.All = true;
        state.Paths.Add(IntPtr.Zero);
        SyncVector(&find->m_selection.m_start, state.Paths);
    }

    // ---- option sets ----

    private static bool s_option_set;

    internal static void wrapper_LcOpOptionSet_Initialise() { s_option_set = true; }
    internal static void wrapper_LcOpOptionSet_Terminate() { s_option_set = false; }
    internal static int wrapper_LcOpOptionSet_IsInitialised() { return s_option_set ? 1 : 0; }

    internal static void* wrapper_LcOpOptionSet_LcOpOptionSet_ctor_Exp_0_()
    {
        return NativeObjects.New<global::LcOpOptionSet>();
    }

    internal sealed class DefinedOptions : Dictionary<string, IntPtr>
    {
    }

    // Defines a named option holding a find selection / element item path; false where the name is
    // already defined.
    internal static int wrapper_LcOpOptionSet_DefineFindSelection(global::LcOpOptionSet* set, sbyte* name, global::LcOpFindSelection* selection, global::LcUOptionValidator* validator)
    {
        return Define(set, name, selection);
    }

    internal static int wrapper_LcOpOptionSet_DefineElementItemPath(global::LcOpOptionSet* set, sbyte* name, global::LcOpElementItemPath* path, global::LcUOptionValidator* validator)
    {
        return Define(set, name, path);
    }

    private static int Define(global::LcOpOptionSet* set, sbyte* name, void* value)
    {
        DefinedOptions options = NativeObjects.State<DefinedOptions>(set);
        string key = NativeObjects.Ansi(name) ?? "";
        if (options.ContainsKey(key))
            return 0;
        options[key] = (IntPtr)value;
        return 1;
    }

    internal static sbyte* wrapper_LcOpOptionSet_FindSelectionClass() { return null; }
    // The class of element item path options, which the options editors' saved-item picker is registered for.
    internal static sbyte* wrapper_LcOpOptionSet_ElementItemPathClass() { return EngineBag.Ansi("element_item_path"); }

    internal static void* wrapper_LcOpOptionSetRefPtr_LcOpOptionSetRefPtr_ctor_Exp_0_()
    {
        return NativeObjects.New<global::LcOpOptionSetRefPtr>();
    }

    internal static void* wrapper_confparser_LcOpConfigParser_ctor__()
    {
        return NativeObjects.New<global::LcOpConfigParser>();
    }

    // ---- registry: the global options kept in the user data folder (Clr/LcOpRegistry.cs) ----

    internal static void wrapper_registry_LcOpRegistry_LoadGlobalOptions() { PelvoTor.clr.LcOpRegistry.LoadGlobal(); }
    internal static void wrapper_registry_LcOpRegistry_SaveGlobalOptions() { PelvoTor.clr.LcOpRegistry.SaveGlobal(); }
    internal static void wrapper_registry_LcOpRegistry_InitApplyGlobalOptions() { }

    // ---- security: the licence check refuses, always ----

    private static bool s_security;

    internal static void wrapper_security_LcOpSecurity_Initialise() { s_security = true; }
    internal static void wrapper_security_LcOpSecurity_Terminate() { s_security = false; }
    internal static int wrapper_security_LcOpSecurity_IsInitialised() { return s_security ? 1 : 0; }

    internal static int wrapper_security_LcOpSecurity_Check(sbyte* module_name)
    {
        return 0;
    }

    // ---- plug-ins: the stand-in engine has none ----

    internal static int wrapper_db_LcOpDB_GetNumPlugins() { return 0; }

    internal static void CLR__LcOpPlugin__BeginActive(global::LcOpPlugin* plugin) { }
    internal static void CLR__LcOpPlugin__EndActive(global::LcOpPlugin* plugin) { }

    internal static int wrapper_exportplugin_LcOpExportPlugin_CanExport(global::LcOpExportPlugin* plugin, global::LcOpPluginEnum.Caps reason, global::LcOpState* state) { return 0; }
    internal static int wrapper_exportplugin_LcOpExportPlugin_Dialog(global::LcOpExportPlugin* plugin, global::LcOpPluginEnum.Caps reason, global::LcOpState* state) { return 0; }

    // No exporter stands behind the stand-in: eEXPORT_UNIMPLEMENTED.
    internal static int wrapper_exportplugin_LcOpExportPlugin_Export_Exp_0_(global::LcOpExportPlugin* plugin, global::LcOpPluginEnum.Caps reason, global::LcOpState* state, void* reserved)
    {
        return (int)PelvoTor.clr.LcOpPluginEnum.ExportStatus.eEXPORT_UNIMPLEMENTED;
    }

    internal static int wrapper_exportplugin_LcOpExportPlugin_Export_Exp_1_(global::LcOpExportPlugin* plugin, global::LcOpPluginEnum.Caps reason, global::LcOpState* state, global::LcOpProgress* progress, void* reserved)
    {
        return (int)PelvoTor.clr.LcOpPluginEnum.ExportStatus.eEXPORT_UNIMPLEMENTED;
    }

    // ---- element class names ----

    internal static sbyte** LcOpBackgroundElement_GetClassName() { return NoNames(); }
    internal static void* LcOpShadFragTransformElement_ClassInfo() { return NoNames(); }
    internal static void* wrapper_hyperlinks_GetClassName() { return NoNames(); }
    internal static void* wrapper_hyperlinks_GetClassUserName() { return NoNames(); }

    // ---- autosave: reaches the control the GUI registered (LcOpAutoSave.SetHandler) ----

    internal static void LcOpAutosaveControlInterface_TryBeginDisableAutosave() { Autodesk.Pelvotor.Api.Interop.LcOpAutoSave.Handler?.BeginDisableAutosave(); }
    internal static void LcOpAutosaveControlInterface_TryEndDisableAutosave() { Autodesk.Pelvotor.Api.Interop.LcOpAutoSave.Handler?.EndDisableAutosave(); }
    internal static void LcOpAutosaveControlInterface_TryRequestAutosave() { Autodesk.Pelvotor.Api.Interop.LcOpAutoSave.Handler?.RequestAutosave(); }

    // ---- background ----

    internal static global::LcOpBackground* nwiLcOpBackground(global::LcOpBackground* mem)
    {
        mem->style = global::LcOpBackground.BackgroundStyle.eSTYLE_PLAIN;
        return mem;
    }

    internal static bool LcOpBackground_op_equal(global::LcOpBackground* a, global::LcOpBackground* b)
    {
        return a->style == b->style;
    }

    internal static global::LcOpBackground.BackgroundStyle LcOpBackground_GetStyle(global::LcOpBackground* background)
    {
        return background->style;
    }

    internal static void LcOpBackground_SetStyle(global::LcOpBackground* background, global::LcOpBackground.BackgroundStyle style)
    {
        background->style = style;
    }

    internal static void LcOpBackground_Reset(global::LcOpBackground* background)
    {
        background->style = global::LcOpBackground.BackgroundStyle.eSTYLE_PLAIN;
    }

    // ---- property nodes: the stand-in model has no attributes ----

    internal static global::LcOpPropertyNode* LcOpPropertyNode_Construct(global::LcOpPropertyNode* mem, global::LcOpState* state, global::LcOaPathLink* path, int show_internal)
    {
        return mem;
    }

    internal static int LcOpPropertyNode_GetNumAttribs(global::LcOpPropertyNode* node) { return 0; }
    internal static int LcOpPropertyNode_CanEdit(global::LcOpPropertyNode* node, int index) { return 0; }
    internal static int LcOpPropertyNode_FindAttribFromInternalName(global::LcOpPropertyNode* node, sbyte* name, int check_item) { return -1; }
    internal static int LcOpPropertyNode_IsAttribInternal(global::LcOpPropertyNode* node, int index) { return 0; }
    internal static sbyte* LcOpPropertyNode_GetAttribClassName(global::LcOpPropertyNode* node, int index) { return null; }
    internal static void LcOpPropertyNode_GetAttribProps(global::LcOpPropertyNode* node, int index, global::LcOaPropertyVector* ret, int include_name) { }

    // ---- progress and state ----

    internal static double LcOpSimpleProgress_EndProgress(global::LcOpSimpleProgress* progress)
    {
        progress->m_fStarted = 0;
        return 0;
    }

    internal static void LcOpState_EndProgress(global::LcOpState* state) { }

    // State watchers: the stand-in state sends no change events but element changes (StateWatchRegistry).
    internal static void LcOpStateWatcher_BeginWatch(global::LcOpStateWatcher* watcher, global::LcOpState* state, uint parts) { }
    internal static void LcOpStateWatcher_AddPreWriteWatch(global::LcOpStateWatcher* watcher, uint parts) { }
    internal static void LcOpStateWatcher_AddWatch(global::LcOpStateWatcher* watcher, global::LcOpStateEvent* event_) { }
    internal static void LcOpStateWatcher_AddWatch(global::LcOpStateWatcher* watcher, global::LcOpElementClass* el_data) { StateWatchRegistry.WatchElement(watcher, el_data); }
    internal static void LcOpStateWatcher_EndWatch(global::LcOpStateWatcher* watcher) { StateWatchRegistry.EndWatch(watcher); }

    // ---- animation controllers, observers, snapshots ----

    internal static global::LcOpAnimationController* LcOpAnimationController_Construct(global::LcOpAnimationController* mem, global::LcOpAnimationEngine* engine) { return mem; }
    internal static void LcOpAnimationController_Delete(void* p) { Module1.delete(p); }
    internal static void LcOpAnimationController_SetAnimation(global::LcOpAnimationController* controller, global::LcOpAnimation* anim) { }
    internal static void LcOpAnimationController_SetAnimation(global::LcOpAnimationController* controller, global::LcOpAnimSet* set) { }
    internal static void LcOpAnimSet_Release(uint set) { }

    internal static global::LcOpAnimationEngineController* LcOpAnimationEngineController_Construct(global::LcOpAnimationEngineController* mem, global::LcOpAnimationEngine* engine, double duration) { return mem; }
    internal static void LcOpAnimationEngineController_Delete(void* p) { Module1.delete(p); }

    internal static global::LcOpSavedViewAnimationController* LcOpSavedViewAnimationController_Construct(global::LcOpSavedViewAnimationController* mem, global::LcOpKernelEx* kernel) { return mem; }
    internal static void LcOpSavedViewAnimationController_Delete(void* p) { Module1.delete(p); }
    internal static void LcOpSavedViewAnimationController_OnRecord(global::LcOpSavedViewAnimationController* controller) { }

    // Appends to a native pointer vector (the vector keeps what it is given).
    internal static void LcUVoidPtrVector_Add(global::LcUVoidPtrVector* vector, void* p)
    {
        List<IntPtr> entries = Vector(vector);
        entries.Add((IntPtr)p);
        SyncVector(&vector->m_start, entries);
    }

    // Removes an observer from the controller's observer vector (byte 28, where AddObserver appends).
    internal static void LcOpAnimationControllerBase_RemoveObserver(global::LcOpAnimationControllerBase* controller, global::LcOpAnimationControllerObserver* observer)
    {
        var vector = (global::LcUVoidPtrVector*)((byte*)controller + 28);
        List<IntPtr> entries = Vector(vector);
        entries.Remove((IntPtr)observer);
        SyncVector(&vector->m_start, entries);
    }

    internal static global::LcOpShadFragTransformSnapshot* LcOpShadFragTransformSnapshot_Construct(global::LcOpShadFragTransformSnapshot* mem) { return mem; }
    internal static void LcOpShadFragTransformSnapshot_Clear(global::LcOpShadFragTransformSnapshot* snapshot) { }
}
