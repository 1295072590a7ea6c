/*
 * Wraps a native selection-tree interface description and exposes read-only properties for its
 * user name, creator name, internal flag, child presence and selection sync. Each public property
 * forwards to a private getter that runs NativeHandleImpl.RuntimeChecks, obtains the native
 * pointer, makes one or two native calls and keeps the wrapper alive until they return. Wrappers
 * are produced by InternalCreator, which maps a null native pointer to null.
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
  public partial class LcRmSelectionTreeInterface : NativeHandle
  {
    [EditorBrowsable(EditorBrowsableState.Never)][SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcRmSelectionTreeInterface(ref NativeHandleInit init) : base(ref init)
    {
    }
    [EditorBrowsable(EditorBrowsableState.Never)][SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      LcRmSelectionTreeInterface result = new LcRmSelectionTreeInterface(ref reserved);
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
    [EditorBrowsable(EditorBrowsableState.Never)]
    unsafe public static LcRmSelectionTreeInterface InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      global::LcRmSelectionTreeInterface* p_this = (global::LcRmSelectionTreeInterface*)(handleIn.ToPointer());
      // A null pointer maps to a null wrapper, so a list item with no native object reaches
      // callers as null.
      if (p_this == null)
      {
        return null;
      }
      NativeHandleInit handleInit = new NativeHandleInit(p_this, ownership, parent);
      return (LcRmSelectionTreeInterface)InternalFactory(ref handleInit);
    }
    internal unsafe global::LcRmSelectionTreeInterface* GetNativePtr()
    {
      void* ptr = (void*)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      return (global::LcRmSelectionTreeInterface*)ptr;
    }
    unsafe private string GetUserNameW()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      string value;
      // The base call's result is passed through a second native call, and the managed string
      // constructor copies the text it points to, so the returned string stays valid after the
      // native call.
      value = new string(LcRmSelectionTreeInterface_GetUserNameW(LcRmSelectionTreeInterface_base_GetUserNameW(GetNativePtr())));
      GC.KeepAlive(this);
      return value;
    }
    public string Name
    {
      get 
      {
        return GetUserNameW();
      }
    }
    unsafe private string GetCreatorName()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      string value;
      // Unlike Name, the creator name is decoded with NativeHandleImpl.MarshalFromAscii, so the
      // native value is read as a narrow string instead of going to the string constructor.
      value = NativeHandleImpl.MarshalFromAscii(LcRmSelectionTreeInterface_GetCreatorName(LcRmSelectionTreeInterface_base_GetCreatorName(GetNativePtr())));
      GC.KeepAlive(this);
      return value;
    }
    public string CreatorName
    {
      get 
      {
        return GetCreatorName();
      }
    }
    [return:MarshalAs(UnmanagedType.U1)]unsafe private bool GetIsInternal()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      bool value;
      // Only the base native call is made here, whereas HasChildren uses a single non-base call.
      value = LcRmSelectionTreeInterface_base_GetIsInternal(GetNativePtr());
      GC.KeepAlive(this);
      return value;
    }
    public bool IsInternal
    {
      [return:MarshalAs(UnmanagedType.U1)]get 
      {
        return GetIsInternal();
      }
    }
    [return:MarshalAs(UnmanagedType.U1)]unsafe private bool GetHasChildren()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      bool value;
      value = LcRmSelectionTreeInterface_GetHasChildren(GetNativePtr());
      GC.KeepAlive(this);
      return value;
    }
    public bool HasChildren
    {
      [return:MarshalAs(UnmanagedType.U1)]get 
      {
        return GetHasChildren();
      }
    }
    [return:MarshalAs(UnmanagedType.U1)]unsafe private bool GetIsSyncWithSelection()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      bool value;
      // CanHandleSelectAll reports this native sync-with-selection result directly; no other
      // condition is checked.
      value = LcRmSelectionTreeInterface_IsSyncWithSelection(GetNativePtr());
      GC.KeepAlive(this);
      return value;
    }
    public bool CanHandleSelectAll
    {
      [return:MarshalAs(UnmanagedType.U1)]get 
      {
        return GetIsSyncWithSelection();
      }
    }
  }
}
