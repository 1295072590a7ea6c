// Engine stand-in: the native functions that the 029 SWIG-style wrappers call by name inside
// their classes (selection sets comments set, selection tree manager, tree interfaces). The
// selection tree manager keeps the selection and locator the caller sets; its one tree interface
// (tab) is the standard page over the main document's models, with children once a model is loaded.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Roamer.Interop
{
    public partial class LcRmSelectionSetsCommentsSet
    {
        private static unsafe global::LcRmSelectionSetsCommentsSet* s_instance;
        private static unsafe global::LcRmSelectionSetsFoundCommentNotify* s_notify;

        private static unsafe void LcRmSelectionSetsCommentsSet_Initialise()
        {
            if (s_instance == null)
                s_instance = NativeObjects.New<global::LcRmSelectionSetsCommentsSet>();
        }

        private static unsafe void LcRmSelectionSetsCommentsSet_Terminate()
        {
            NativeObjects.Delete(s_instance);
            s_instance = null;
            s_notify = null;
        }

        private static unsafe bool LcRmSelectionSetsCommentsSet_IsInitialised()
        {
            return s_instance != null;
        }

        private static unsafe global::LcRmSelectionSetsCommentsSet* LcRmSelectionSetsCommentsSet_GetInstance()
        {
            return s_instance;
        }

        private static unsafe void LcRmSelectionSetsCommentsSet_SetNotify(global::LcRmSelectionSetsCommentsSet* set, global::LcRmSelectionSetsFoundCommentNotify* notify)
        {
            s_notify = notify;
        }

        // No saved item comments have been read, so there is no owner.
        private static unsafe string LcRmSelectionSetsCommentsSet_GetCommentOwnerName(global::LcRmSelectionSetsCommentsSet* set)
        {
            return string.Empty;
        }
    }

    public partial class LcRmSelectionTreeInterface
    {
        // A tree page, the standard one: the document's models at its root, each model's items below.
        // Its block stands for its name strings too (base_GetUserNameW, base_GetCreatorName).
        internal sealed class Page
        {
            public readonly IntPtr Name = Marshal.StringToHGlobalUni("Standard");
            public readonly IntPtr Creator = Marshal.StringToHGlobalAnsi("standard");
        }

        private static unsafe global::LcUWideString* LcRmSelectionTreeInterface_base_GetUserNameW(global::LcRmSelectionTreeInterface* item)
        {
            return (global::LcUWideString*)item;
        }

        private static unsafe char* LcRmSelectionTreeInterface_GetUserNameW(global::LcUWideString* name)
        {
            return (char*)NativeObjects.State<Page>(name).Name;
        }

        private static unsafe global::LcUWideString* LcRmSelectionTreeInterface_base_GetCreatorName(global::LcRmSelectionTreeInterface* item)
        {
            return (global::LcUWideString*)item;
        }

        private static unsafe sbyte* LcRmSelectionTreeInterface_GetCreatorName(global::LcUWideString* name)
        {
            return (sbyte*)NativeObjects.State<Page>(name).Creator;
        }

        private static unsafe bool LcRmSelectionTreeInterface_base_GetIsInternal(global::LcRmSelectionTreeInterface* item)
        {
            return false;
        }

        private static unsafe bool LcRmSelectionTreeInterface_GetHasChildren(global::LcRmSelectionTreeInterface* item)
        {
            return Application.MainDocument.Models.Count > 0;
        }

        // The page holds every item, so it can stand for all of them selected.
        private static unsafe bool LcRmSelectionTreeInterface_IsSyncWithSelection(global::LcRmSelectionTreeInterface* item)
        {
            return true;
        }
    }

    public partial class LcRmSelectionTreeInterfaces
    {
        private static unsafe int LcRmSelectionTreeInterfaces_Size(global::LcRmSelectionTreeInterfaces* list)
        {
            return NativeObjects.State<List<IntPtr>>(list).Count;
        }

        private static unsafe global::LcRmSelectionTreeInterface* LcRmSelectionTreeInterfaces_SwigGetItem(global::LcRmSelectionTreeInterfaces* list, int index)
        {
            return (global::LcRmSelectionTreeInterface*)NativeObjects.State<List<IntPtr>>(list)[index];
        }

        private static unsafe int LcRmSelectionTreeInterfaces_SwigIndexOf(global::LcRmSelectionTreeInterfaces* list, global::LcRmSelectionTreeInterface* item)
        {
            return NativeObjects.State<List<IntPtr>>(list).IndexOf((IntPtr)item);
        }
    }

    public partial class LcRmSelectionTreeManagerEx
    {
        internal class ManagerState
        {
            public ModelItemCollection Selection = new ModelItemCollection();
            public SelectionSourceCollection Locator = new SelectionSourceCollection();
            public bool SyncWithState = true;
            public unsafe global::LcRmSelectionTreeInterfaces* Interfaces = NativeObjects.New<global::LcRmSelectionTreeInterfaces>(
                new List<IntPtr> { (IntPtr)NativeObjects.New<global::LcRmSelectionTreeInterface>(new LcRmSelectionTreeInterface.Page()) });
        }

        private static unsafe ManagerState State(LcRmSelectionTreeManager* manager)
        {
            return NativeObjects.State<ManagerState>(manager);
        }

        private static unsafe LcOpSelection* LcRmSelectionTreeManagerEx_GetSelection(LcRmSelectionTreeManager* manager)
        {
            return (LcOpSelection*)NativeHandleImplHandle(State(manager).Selection);
        }

        private static unsafe LcOpFindSelectionLocator* LcRmSelectionTreeManagerEx_GetLocator(LcRmSelectionTreeManager* manager)
        {
            return (LcOpFindSelectionLocator*)NativeHandleImplHandle(State(manager).Locator);
        }

        // The manager's selection becomes a copy of the given items and sources (none when null).
        private static unsafe void LcRmSelectionTreeManagerEx_SetSelectionState(LcRmSelectionTreeManager* manager, global::LcRmSelectionTree* tree, LcOpSelection* sel, LcOpFindSelectionLocator* loc)
        {
            ManagerState state = State(manager);
            state.Selection.Clear();
            if (sel != null)
                state.Selection.AddRange(NativeObjects.State<List<ModelItem>>(sel));
            state.Locator.Clear();
            if (loc != null)
                state.Locator.AddRange(NativeObjects.State<List<SelectionSource>>(loc));
        }

        private static unsafe bool LcRmSelectionTreeManagerEx_IsSyncWithState(LcRmSelectionTreeManager* manager)
        {
            return State(manager).SyncWithState;
        }

        private static unsafe void LcRmSelectionTreeManagerEx_SetSyncWithState(LcRmSelectionTreeManager* manager, bool sync)
        {
            State(manager).SyncWithState = sync;
        }

        private static unsafe global::LcRmSelectionTreeInterfaces* LcRmSelectionTreeManagerEx_GetTreeInterfaces(LcRmSelectionTreeManager* manager)
        {
            return State(manager).Interfaces;
        }

        private static unsafe global::LcRmSelectionTree* LcRmSelectionTreeManagerEx_CreateTree(LcRmSelectionTreeManager* manager, HWND__* parent, global::LcRmSelectionTreeInterface* tree_interface)
        {
            return NativeObjects.New<global::LcRmSelectionTree>();
        }

        private static unsafe void LcRmSelectionTreeManagerEx_DestroyTree(LcRmSelectionTreeManager* manager, global::LcRmSelectionTree* tree)
        {
            NativeObjects.Delete(tree);
        }

        private static IntPtr NativeHandleImplHandle(NativeHandle handle)
        {
            return Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(handle);
        }
    }
}
