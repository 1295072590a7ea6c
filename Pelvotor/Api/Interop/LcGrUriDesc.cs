/*
 * Wraps a native URI descriptor object in a managed NativeHandle subclass that exposes an account
 * id, several Guid ids, a parent-id flag and a URI type. InternalCreator turns a raw pointer into
 * a wrapper through InternalFactory, which takes ownership of the new instance. Each accessor
 * follows the same sequence: RuntimeChecks, then GetNativePtr, then a native routine, then
 * GC.KeepAlive. RuntimeChecks gets true on read paths and false on paths that modify. GC.KeepAlive
 * keeps the wrapper reachable until the native call has returned.
 */
#define CODE_ANALYSIS
using Autodesk.Pelvotor.Api;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
namespace Autodesk.Pelvotor.Api.Interop
{
 public partial class LcGrUriDesc : NativeHandle
 {

  /// <summary>
  /// Only forwards the init block to the base class; code outside the class obtains instances
  /// through InternalFactory.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
  protected LcGrUriDesc(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
  {
  }
  /// <summary>
  /// Hides the base static factory with its own, which builds an LcGrUriDesc and calls GetOwnership
  /// on it before returning it as a NativeHandle.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
  public static new NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
  {
   LcGrUriDesc this_ = new LcGrUriDesc(ref reserved);
   Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this_);
   return this_;
  }

  /// <summary>
  /// Always false, so this wrapper never reports itself as read-only.
  /// </summary>
  public override bool IsReadOnly 
  {
   [return: MarshalAs(UnmanagedType.U1)]
   get
   {
    return false;
   }
  }

  /// <summary>
  /// A null handleIn returns null without building a wrapper. Otherwise the pointer, ownership and
  /// parent are packed into a NativeHandleInit, and the NativeHandle that InternalFactory returns
  /// is cast back to LcGrUriDesc.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  unsafe public static LcGrUriDesc InternalCreator(System.IntPtr handleIn, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, NativeHandle parent)
  {
   global::LcGrUriDesc* handle = (global::LcGrUriDesc*)handleIn.ToPointer();
   if( null == handle )
    return null;
   Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved = new Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit(handle, ownership, parent);
   return (LcGrUriDesc)InternalFactory(ref reserved);
  }

  /// <summary>
  /// Reads the pointer stored in the base handle; the KeepAlive keeps this object reachable at
  /// least until that read is done.
  /// </summary>
  internal unsafe global::LcGrUriDesc* GetNativePtr()
  {
   System.IntPtr tmp = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
   System.GC.KeepAlive(this);
   return (global::LcGrUriDesc*)tmp.ToPointer();
  }

  unsafe private string GetAccountId()
  {
    Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
    // The native result is copied into a new managed string.
    string result_ = new string(global::Module1.ob(GetNativePtr()));
    System.GC.KeepAlive(this);
    return result_;
  }

  public string AccountId 
  {
   get
   {
    return GetAccountId();
   }
   set
   {
    SetAccountId(value);
   }
  }

  public System.Guid ProjectId 
  {
   get
   {
    return GetProjectId();
   }
   set
   {
    SetProjectId(value);
   }
  }

  public System.Guid ResourceId 
  {
   get
   {
    return GetResourceId();
   }
   set
   {
    SetResourceId(value);
   }
  }

  public System.Guid VersionId 
  {
   get
   {
    return GetVersionId();
   }
   set
   {
    SetVersionId(value);
   }
  }

  public System.Guid ParentId 
  {
   get
   {
    return GetParentId();
   }
   set
   {
    SetParentId(value);
   }
  }

  [return: MarshalAs(UnmanagedType.U1)]
  unsafe private bool GetHasParentId()
  {
    Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
    bool result_ = global::Module1.ol(GetNativePtr());
    System.GC.KeepAlive(this);
    return result_;
  }

  public bool HasParentId
  {
   [return: MarshalAs(UnmanagedType.U1)]
   get
   {
    return GetHasParentId();
   }
  }

  /// <summary>
  /// Passes false to RuntimeChecks because it changes the native object.
  /// </summary>
  unsafe public void RemoveParentId()
  {
    Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
    global::Module1.om(GetNativePtr());
    System.GC.KeepAlive(this);
  }

  /// <summary>
  /// The private new GetType hides object.GetType inside this class, so UriType gets the
  /// descriptor's type rather than the CLR type. The native enum is cast by numeric value, so it
  /// relies on LcGrUriDescUriType using the same numbers.
  /// </summary>
  unsafe private new LcGrUriDescUriType GetType()
  {
    Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
    global::LcGrUriDesc.UriType result_ = global::Module1.oo(GetNativePtr());
    System.GC.KeepAlive(this);
    return (LcGrUriDescUriType)result_;
  }

  unsafe private void SetType(LcGrUriDescUriType value)
  {
    Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
    global::Module1.op(GetNativePtr(), (global::LcGrUriDesc.UriType)value);
    System.GC.KeepAlive(value);
    System.GC.KeepAlive(this);
  }

  public LcGrUriDescUriType UriType 
  {
   get
   {
    return GetType();
   }
   set
   {
    SetType(value);
   }
  }

  /// <summary>
  /// Compares two descriptors through a native routine that is given both pointers. A null rhs
  /// throws ArgumentNullException and a disposed rhs throws ArgumentException, both before any
  /// native call.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  unsafe public bool ValueEquals(LcGrUriDesc rhs)
  {
   Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
   global::LcGrUriDesc* this_1 = GetNativePtr();
   if( null == rhs )
    throw new System.ArgumentNullException("rhs", "Argument 'rhs' is null");
   if (null != rhs && rhs.IsDisposed)
    throw new System.ArgumentException("Argument 'rhs' has been Disposed", "rhs");
   bool result_;
   global::LcGrUriDesc* rhs_2 = (global::LcGrUriDesc*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(rhs).ToPointer();
   result_ = global::Module1.oq(this_1, rhs_2);
   System.GC.KeepAlive(rhs);
   System.GC.KeepAlive(this);
   return result_;
  }
 }
}
