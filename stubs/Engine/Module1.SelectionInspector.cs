// Engine stand-in (Module1, partial): the selection inspector's collection (029 LcRmSelectionInspector).
// MakeSelectionInspectorCollection (bdx) takes the items of the current selection of the document whose
// kernel the inspector was made for; GetSelectionInspectorItem (bdy) gives the item at an index (its model
// item, bef; whether it is a child item, beg: the selected items themselves, so none is);
// ClearSelectionInspectorCollection (bdw) empties it. Its column definitions,
// "interface.smart_tags.definitions", are the engine's own option set (OptionStore.cs).
using System;
using System.Collections.Generic;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.ApiImplementation;

internal unsafe partial class Module1
{
    private sealed class InspectorState
    {
        public readonly List<IntPtr> Items = new List<IntPtr>();
    }

    private sealed class InspectorItemState
    {
        public IntPtr ModelItem;
        public bool IsChild;
    }

    internal static void bdx(LcRmSelectionInspector* inspector)
    {
        bdw(inspector);
        Document document = Autodesk.Pelvotor.Api.Application.MainDocument;
        if (document == null || NativeHandleImpl.GetHandle(document.State) != NativeMethods.LcRmSelectionInspector_KernelOf(inspector))
            return;
        foreach (ModelItem item in document.CurrentSelection.SelectedItems)
        {
            LcRmSelectionInspectorItem* entry = NativeObjects.New<LcRmSelectionInspectorItem>();
            InspectorItemState state = NativeObjects.State<InspectorItemState>(entry);
            state.ModelItem = NativeHandleImpl.GetHandle(item);
            NativeObjects.State<InspectorState>(inspector).Items.Add((IntPtr)entry);
        }
    }

    internal static void bdw(LcRmSelectionInspector* inspector)
    {
        List<IntPtr> items = NativeObjects.State<InspectorState>(inspector).Items;
        foreach (IntPtr entry in items) NativeObjects.Delete((void*)entry);
        items.Clear();
    }

    internal static LcRmSelectionInspectorItem* bdy(LcRmSelectionInspector* inspector, int index)
    {
        List<IntPtr> items = NativeObjects.State<InspectorState>(inspector).Items;
        return index >= 0 && index < items.Count ? (LcRmSelectionInspectorItem*)items[index] : null;
    }

    internal static LcOaPathLinkHandle* bef(LcRmSelectionInspectorItem* item)
    {
        return (LcOaPathLinkHandle*)NativeObjects.State<InspectorItemState>(item).ModelItem;
    }

    internal static bool beg(LcRmSelectionInspectorItem* item)
    {
        return NativeObjects.State<InspectorItemState>(item).IsChild;
    }
}
