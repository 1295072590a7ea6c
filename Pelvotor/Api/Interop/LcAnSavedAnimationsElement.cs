/*
 * Wraps the native saved-animations element on top of the older PelvoTor.clr LcOpSavedItemsElement
 * wrapper. Items can be looked up by path or by index, and a FolderItem can be obtained for
 * reading or editing. The protected constructor converts its init with OlderInit before handing it
 * to that base, and InternalFactory returns the older NWBase type. Lookups call the matching
 * SavedAnimationsElement native function and wrap the result as OwnedChild with no parent. GetNum
 * and MakePath cast the pointer to the base native type to call the shared SavedItemsElement
 * functions, and Initialise, Terminate and IsInitialised are static.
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
  /// An element of type LcAnSavedAnimationsElement.
  /// </summary>
  /// <remarks>
  /// This class self-manages its corresponding plug-in object and
  /// converts between the raw pointer and the managed object.  You
  /// should never have to delete the underlying native plug-in
  /// object, nor even interrogate the native pointer.
  /// </remarks>
  public partial class LcAnSavedAnimationsElement : LcOpSavedItemsElement
  {
    /// <summary>
    /// OlderInit turns the ref init into the form the older base constructor takes, because that
    /// base is the PelvoTor.clr wrapper and not NativeHandle.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcAnSavedAnimationsElement(ref Internal.ApiImplementation.NativeHandleInit init)
      : base(Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.OlderInit(ref init))
    {
    }

    /// <summary>
    /// Declared new so this type, not the base, is built; the return type is NWBase because that is
    /// the older base hierarchy. GetOwnership runs on the fresh wrapper before it is returned.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static new PelvoTor.clr.NWBase InternalFactory(ref Internal.ApiImplementation.NativeHandleInit reserved)
    {
      PelvoTor.clr.NWBase class__ = new LcAnSavedAnimationsElement(ref reserved);
      Internal.ApiImplementation.NativeHandleImpl.GetOwnership(class__);
      return class__;
    }

    /// <summary>
    /// Declared virtual without override, so it starts a new IsReadOnly slot for this class; the
    /// getter always returns false.
    /// </summary>
    public virtual bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get { return false; }
    }

    /// <summary>
    /// Casts the raw handle to the native element type; KeepAlive covers only this lookup, so
    /// callers keep the wrapper alive across their own native calls.
    /// </summary>
    internal unsafe global::LcAnSavedAnimationsElement* GetNativePtr()
    {
      void* nativePtr= Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
      System.GC.KeepAlive(this);
      return (global::LcAnSavedAnimationsElement*) nativePtr;
    }

    /// <summary>
    /// Looks up a saved item by path. Unlike MakePath, a null path is refused with
    /// ArgumentNullException and a disposed one with ArgumentException, both before the native
    /// call.
    /// </summary>
    public unsafe new SavedItem Get( SavedItemReference path )
    {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      global::LcAnSavedAnimationsElement* me= GetNativePtr();
      if (null == path)
      {
        throw new System.ArgumentNullException("path", "Argument 'path' is null");
      }
      if (path != null && path.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'path' has been Disposed", "path");
      }
      global::LcOpElementItemPath* path_native= (global::LcOpElementItemPath*)(Internal.ApiImplementation.NativeHandleImpl.GetHandle(path).ToPointer());
      global::LcOpSavedItem* _result_= global::NativeMethods.SavedAnimationsElementGet(me, path_native);
      System.GC.KeepAlive(path);
      // Wrapped as OwnedChild with a null parent, unlike the animation wrappers, which pass
      // themselves as parent.
      return SavedItem.InternalCreator((System.IntPtr)_result_, Internal.ApiImplementation.NativeHandleOwnership.OwnedChild, null);
    }



    /// <summary>
    /// The index goes straight to the native call, with no range check in managed code.
    /// </summary>
    public unsafe new SavedItem Get( System.Int32 index )
    {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      global::LcOpSavedItem* _result_= global::NativeMethods.SavedAnimationsElementGet(GetNativePtr(), index);
      System.GC.KeepAlive(index);
      return SavedItem.InternalCreator((System.IntPtr)_result_, Internal.ApiImplementation.NativeHandleOwnership.OwnedChild, null);
    }

    /// <summary>
    /// Returns the element's FolderItem through the native Get entry, with RuntimeChecks given
    /// true.
    /// </summary>
    public unsafe new FolderItem Get( )
    {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      return FolderItem.InternalCreator((System.IntPtr)global::NativeMethods.SavedAnimationsElementGet(GetNativePtr()), Internal.ApiImplementation.NativeHandleOwnership.OwnedChild, null);
    }

    /// <summary>
    /// Uses the native Edit entry instead of Get, and RuntimeChecks gets false here, where every
    /// other instance method in this class passes true.
    /// </summary>
    public unsafe new FolderItem Edit( )
    {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      return FolderItem.InternalCreator((System.IntPtr)global::NativeMethods.SavedAnimationsElementEdit(GetNativePtr()), Internal.ApiImplementation.NativeHandleOwnership.OwnedChild, null);
    }

    /// <summary>
    /// Static: calls the native initialise entry without needing an instance; Terminate and
    /// IsInitialised below are its counterparts.
    /// </summary>
    public unsafe new static void Initialise( )
    {
      global::NativeMethods.SavedAnimationsElementInitialise();
    }

    public unsafe new static void Terminate( )
    {
      global::NativeMethods.SavedAnimationsElementTerminate();
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe new static bool IsInitialised( )
    {
      return global::NativeMethods.SavedAnimationsElementIsInitialised();
    }

    /// <summary>
    /// WrapOlder presents the native class pointer as the older PelvoTor.clr LcOpElementClass type.
    /// </summary>
    public unsafe new static LcOpElementClass GetClass( )
    {
      return Internal.ApiImplementation.NativeHandleImpl.WrapOlder<LcOpElementClass>((System.IntPtr)global::NativeMethods.SavedAnimationsElementGetClass());
    }



    /// <summary>
    /// The cast to LcOpSavedItemsElement* lets the shared SavedItemsElementGetNum entry serve this
    /// element.
    /// </summary>
    public unsafe new System.Int32 GetNum( )
    {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      System.Int32 _result_= global::NativeMethods.SavedItemsElementGetNum((global::LcOpSavedItemsElement*)GetNativePtr());
      System.GC.KeepAlive(this);
      return _result_;
    }


    /// <summary>
    /// Passes item and path to the shared SavedItemsElementMakePath through the base native type.
    /// Either argument may be null and is then sent as a null pointer; only disposed arguments
    /// throw.
    /// </summary>
    public unsafe new void MakePath( SavedItem item, SavedItemReference path)
    {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      global::LcAnSavedAnimationsElement* me= GetNativePtr();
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
