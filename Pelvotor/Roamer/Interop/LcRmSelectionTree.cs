/*
 * Wraps a native selection tree in a NativeHandle and exposes its window handle; instances come
 * from InternalFactory, which passes each new wrapper to NativeHandleImpl.GetOwnership.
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
  public partial class LcRmSelectionTree : NativeHandle
  {
    [EditorBrowsable(EditorBrowsableState.Never)][SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcRmSelectionTree(ref NativeHandleInit init) : base(ref init)
    {
    }
    [EditorBrowsable(EditorBrowsableState.Never)][SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      LcRmSelectionTree result = new LcRmSelectionTree(ref reserved);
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
    internal unsafe global::LcRmSelectionTree* GetNativePtr()
    {
      // Reads the raw native pointer from the handle, and the KeepAlive after it stops the wrapper
      // being collected before that read is done.
      void* ptr = (void*)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      return (global::LcRmSelectionTree*)ptr;
    }
    public IntPtr WindowHandle
    {
      get
      {
        // Each read calls GetWindowHandle; this property stores nothing itself.
        return GetWindowHandle();
      }
    }
  }
}
