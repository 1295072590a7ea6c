/*
 * Wraps the native script element on top of the older PelvoTor.clr LcOpSavedItemsElement wrapper,
 * in the same way as the saved-animations element. The constructor converts its init through
 * OlderInit for that base, and InternalFactory builds this type as an NWBase. GetNum and MakePath
 * cast the native pointer to the base type to reach the shared SavedItemsElement functions, while
 * GetClass is static and wraps the native class object.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Pelvotor.Api.Interop
{
    using LcOpSavedItemsElement = PelvoTor.clr.LcOpSavedItemsElement;  // no newer copy: the PelvoTor.clr wrapper is the one
    using LcOpElementClass = PelvoTor.clr.LcOpElementClass;  // no newer copy: the PelvoTor.clr wrapper is the one
  /// <summary>
  /// An element of type LcAnScriptElement.
  /// </summary>
  /// <remarks>
  /// This class self-manages its corresponding plug-in object and
  /// converts between the raw pointer and the managed object.  You
  /// should never have to delete the underlying native plug-in
  /// object, nor even interrogate the native pointer.
  /// </remarks>
  public class LcAnScriptElement : LcOpSavedItemsElement
  {
    /// <summary>
    /// OlderInit adapts the ref init for the older base constructor, which is not NativeHandle's.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcAnScriptElement(ref Internal.ApiImplementation.NativeHandleInit init)
      : base(Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.OlderInit(ref init))
    {
    }

    /// <summary>
    /// Declared new so this type, not the base, is built; GetOwnership runs on the wrapper before
    /// it is returned.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static new PelvoTor.clr.NWBase InternalFactory(ref Internal.ApiImplementation.NativeHandleInit reserved)
    {
      PelvoTor.clr.NWBase class__ = new LcAnScriptElement(ref reserved);
      Internal.ApiImplementation.NativeHandleImpl.GetOwnership(class__);
      return class__;
    }

    /// <summary>
    /// Virtual without override starts a new IsReadOnly slot here; the getter always returns false.
    /// </summary>
    public virtual bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get { return false; }
    }

    /// <summary>
    /// KeepAlive here spans only the handle lookup; GetNum and MakePath keep this alive past their
    /// own native calls.
    /// </summary>
    internal unsafe global::LcAnScriptElement* GetNativePtr()
    {
      void* nativePtr= Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
      System.GC.KeepAlive(this);
      return (global::LcAnScriptElement*) nativePtr;
    }

    /// <summary>
    /// Static, so it needs no instance and runs no RuntimeChecks; WrapOlder presents the native
    /// class object as the older LcOpElementClass.
    /// </summary>
    public unsafe new static LcOpElementClass GetClass( )
    {
      return Internal.ApiImplementation.NativeHandleImpl.WrapOlder<LcOpElementClass>((System.IntPtr)global::NativeMethods.ScriptElementGetClass());
    }



    /// <summary>
    /// The cast to LcOpSavedItemsElement* lets the shared native GetNum serve this element.
    /// </summary>
    public unsafe new System.Int32 GetNum( )
    {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      System.Int32 _result_= global::NativeMethods.SavedItemsElementGetNum((global::LcOpSavedItemsElement*)GetNativePtr());
      System.GC.KeepAlive(this);
      return _result_;
    }


    /// <summary>
    /// A null item or path goes to native code as a null pointer; only disposed arguments throw
    /// ArgumentException.
    /// </summary>
    public unsafe new void MakePath( SavedItem item, SavedItemReference path)
    {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      global::LcAnScriptElement* me= GetNativePtr();
      if (item != null && item.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'item' has been Disposed", "item");
      }
      if (path != null && path.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'path' has been Disposed", "path");
      }
      global::LcOpSavedItem* item_native= default(global::LcOpSavedItem*);
      if (null != item)
      {
        item_native = (global::LcOpSavedItem*)(Internal.ApiImplementation.NativeHandleImpl.GetHandle(item).ToPointer());
      }
      global::LcOpElementItemPath* path_native= default(global::LcOpElementItemPath*);
      if (null != path)
      {
        path_native = (global::LcOpElementItemPath*)(Internal.ApiImplementation.NativeHandleImpl.GetHandle(path).ToPointer());
      }
      global::NativeMethods.SavedItemsElementMakePath((global::LcOpSavedItemsElement*)me, item_native, path_native);
      System.GC.KeepAlive(item);
      System.GC.KeepAlive(path);
      System.GC.KeepAlive(this);
    }


  }
}
