/*
 * Wraps a native selection-tree manager and gives internal access to its current selection,
 * locator, sync flag, list of tree interfaces, and tree creation and destruction. Each native call
 * is preceded by NativeHandleImpl.RuntimeChecks, and wrapper arguments are turned into native
 * pointers only after disposed ones have been rejected. Any native object returned is wrapped with
 * Exclusive ownership and this manager as parent. Trees come from CreateTree, which takes a parent
 * window handle and an interface such as those listed by GetTreeInterfaces, and are handed back to
 * SetSelectionState and DestroyTree.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Pelvotor.Roamer.Interop
{
  public partial class LcRmSelectionTreeManagerEx : NativeHandle
  {
    /// <summary>
    /// GetNativePtr keeps this wrapper alive only until the pointer is read; nothing here holds it
    /// alive while the caller uses the result.
    /// </summary>
    unsafe public void* NativePtr()
    {
      return GetNativePtr();
    }
    [EditorBrowsable(EditorBrowsableState.Never)][SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcRmSelectionTreeManagerEx(ref NativeHandleInit init) : base(ref init)
    {
    }
    [EditorBrowsable(EditorBrowsableState.Never)][SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      LcRmSelectionTreeManagerEx result = new LcRmSelectionTreeManagerEx(ref reserved);
      NativeHandleImpl.GetOwnership(result);
      return result;
    }
    public override bool IsReadOnly
    {
      [return:MarshalAs(UnmanagedType.U1)]get
      {
        return false;
      }
    }
    /// <summary>
    /// The handle is typed as the native LcRmSelectionTreeManager, not as a type named after this
    /// wrapper.
    /// </summary>
    internal unsafe LcRmSelectionTreeManager* GetNativePtr()
    {
      void* ptr = (void*)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      return (LcRmSelectionTreeManager*)ptr;
    }
    unsafe internal ModelItemCollection GetSelection()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      // A fresh ModelItemCollection wrapper is built on every call, owned exclusively with this
      // manager as parent; a null native selection gives null.
      return (ModelItemCollection.InternalCreator((IntPtr)(LcRmSelectionTreeManagerEx_GetSelection(GetNativePtr())), NativeHandleOwnership.Exclusive, this));
    }
    unsafe internal SelectionSourceCollection GetLocator()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      return (SelectionSourceCollection.InternalCreator((IntPtr)(LcRmSelectionTreeManagerEx_GetLocator(GetNativePtr())), NativeHandleOwnership.Exclusive, this));
    }
    unsafe internal void SetSelectionState(LcRmSelectionTree tree, ModelItemCollection sel, SelectionSourceCollection loc)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      LcRmSelectionTreeManager* this_ = GetNativePtr();
      // All three arguments are checked for disposal before any pointer is taken, so a disposed
      // one throws without reaching native code; the collections are cast to NativeHandle to read
      // IsDisposed.
      if (tree != null && tree.IsDisposed)
      {
        throw new ArgumentException("Argument 'tree' has been Disposed", "tree");
      }
      if (sel != null && ((NativeHandle)sel).IsDisposed)
      {
        throw new ArgumentException("Argument 'sel' has been Disposed", "sel");
      }
      if (loc != null && ((NativeHandle)loc).IsDisposed)
      {
        throw new ArgumentException("Argument 'loc' has been Disposed", "loc");
      }
      // Null arguments are passed on as null pointers; each non-null one is reinterpreted as its
      // native type, the selection as LcOpSelection and the locator as LcOpFindSelectionLocator.
      global::LcRmSelectionTree* tree_mptr = null;
      if ((tree != null))
      {
        tree_mptr = (global::LcRmSelectionTree*)(void*)(NativeHandleImpl.GetHandle(tree));
      }
      LcOpSelection* sel_mptr = null;
      if ((sel != null))
      {
        sel_mptr = (LcOpSelection*)(void*)(NativeHandleImpl.GetHandle(sel));
      }
      LcOpFindSelectionLocator* loc_mptr = null;
      if ((loc != null))
      {
        loc_mptr = (LcOpFindSelectionLocator*)(void*)(NativeHandleImpl.GetHandle(loc));
      }
      LcRmSelectionTreeManagerEx_SetSelectionState(this_, tree_mptr, sel_mptr, loc_mptr);
      // Every argument and this manager stay reachable until the native call returns.
      GC.KeepAlive(tree);
      GC.KeepAlive(sel);
      GC.KeepAlive(loc);
      GC.KeepAlive(this);
    }
    [return:MarshalAs(UnmanagedType.U1)]unsafe internal bool IsSyncWithState()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      bool val;
      val = LcRmSelectionTreeManagerEx_IsSyncWithState(GetNativePtr());
      GC.KeepAlive(this);
      return val;
    }
    unsafe internal void SetSyncWithState([MarshalAs(UnmanagedType.U1)] bool s)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      LcRmSelectionTreeManagerEx_SetSyncWithState(GetNativePtr(), s);
      GC.KeepAlive(s);
      GC.KeepAlive(this);
    }
    unsafe internal LcRmSelectionTreeInterfaces GetTreeInterfaces()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      // Returned as an LcRmSelectionTreeInterfaces wrapper, whose items are in turn parented to
      // that list.
      return (LcRmSelectionTreeInterfaces.InternalCreator((IntPtr)(LcRmSelectionTreeManagerEx_GetTreeInterfaces(GetNativePtr())), NativeHandleOwnership.Exclusive, this));
    }
    unsafe internal LcRmSelectionTree CreateTree(IntPtr parent, LcRmSelectionTreeInterface tree_interface)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      LcRmSelectionTreeManager* this_ = GetNativePtr();
      if (tree_interface != null && tree_interface.IsDisposed)
      {
        throw new ArgumentException("Argument 'tree_interface' has been Disposed", "tree_interface");
      }
      // The parent IntPtr is reinterpreted as a window handle with no check, so IntPtr.Zero
      // reaches the native call as a null HWND.
      HWND__* inout_newtreeParentHwnd_mptr = ((HWND__*)(void*)(parent));
      global::LcRmSelectionTreeInterface* tree_interface_mptr = null;
      if ((tree_interface != null))
      {
        tree_interface_mptr = (global::LcRmSelectionTreeInterface*)(void*)(NativeHandleImpl.GetHandle(tree_interface));
      }
      global::LcRmSelectionTree* val;
      val = LcRmSelectionTreeManagerEx_CreateTree(this_, inout_newtreeParentHwnd_mptr, tree_interface_mptr);
      GC.KeepAlive(parent);
      GC.KeepAlive(tree_interface);
      // The new tree is wrapped with Exclusive ownership and this manager as parent; a null result
      // gives a null tree.
      return (LcRmSelectionTree.InternalCreator((IntPtr)(val), NativeHandleOwnership.Exclusive, this));
    }
    unsafe internal void DestroyTree(LcRmSelectionTree tree)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      LcRmSelectionTreeManager* this_ = GetNativePtr();
      // A disposed tree throws before the native call; null passes through as a null pointer.
      if (tree != null && tree.IsDisposed)
      {
        throw new ArgumentException("Argument 'tree' has been Disposed", "tree");
      }
      global::LcRmSelectionTree* tree_mptr = null;
      if ((tree != null))
      {
        tree_mptr = (global::LcRmSelectionTree*)(void*)(NativeHandleImpl.GetHandle(tree));
      }
      LcRmSelectionTreeManagerEx_DestroyTree(this_, tree_mptr);
      GC.KeepAlive(tree);
      GC.KeepAlive(this);
    }
  }
}
