using System;
using System.ComponentModel;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Roamer.Interop
{
  public partial class LcRmSelectionTree
  {
    /// <summary>
    /// Hidden from the editor; it wraps native pointers for interop.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    unsafe public static LcRmSelectionTree InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      global::LcRmSelectionTree* p_this = (global::LcRmSelectionTree*)(handleIn.ToPointer());
      // A null native pointer yields null rather than a wrapper.
      if (p_this == null)
      {
        return null;
      }
      // InternalFactory builds the wrapper from the pointer, the ownership and the parent handle.
      NativeHandleInit handleInit = new NativeHandleInit(p_this, ownership, parent);
      return (LcRmSelectionTree)InternalFactory(ref handleInit);
    }
    unsafe private IntPtr GetWindowHandle()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      IntPtr value = (IntPtr)NativeMethods.LcRmSelectionTree_GetWindowHandle(GetNativePtr());
      // KeepAlive holds this wrapper until the native call has returned.
      GC.KeepAlive(this);
      return value;
    }
    unsafe public void CollapseAll()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      NativeMethods.LcRmSelectionTree_CollapseAll(GetNativePtr());
      GC.KeepAlive(this);
    }
    /// <summary>
    /// Brings the tree's highlighted items in line with the current selection.
    /// </summary>
    unsafe public void UpdateSelection()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      NativeMethods.LcRmSelectionTree_UpdateSelection(GetNativePtr());
      GC.KeepAlive(this);
    }
  }
}
