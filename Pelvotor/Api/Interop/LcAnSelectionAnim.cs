/*
 * Wraps a native animation tied to a selection, adding selection access and implicit-center
 * propagation to the LcAnAnimation methods it inherits. The public constructor creates a new
 * native object owned by this wrapper with no parent, while InternalFactory wraps pointers the
 * native side already holds. Initialise, Terminate and IsInitialised are static calls for the
 * native type. GetSelection and SetSelection pass false to RuntimeChecks, and
 * PropogateImplicitCenter passes true.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Pelvotor.Api.Interop
{
    using LcOpState = PelvoTor.clr.LcOpState;  // no newer copy: the PelvoTor.clr wrapper is the one
  /// <summary>
  /// An element of type LcAnSelectionAnim.
  /// </summary>
  /// <remarks>
  /// This class self-manages its corresponding plug-in object and
  /// converts between the raw pointer and the managed object.  You
  /// should never have to delete the underlying native plug-in
  /// object, nor even interrogate the native pointer.
  /// </remarks>
  public class LcAnSelectionAnim : LcAnAnimation
  {
    /// <summary>
    /// Protected constructor for factories and subclasses; init goes unchanged to LcAnAnimation.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcAnSelectionAnim(ref Internal.ApiImplementation.NativeHandleInit init)
      : base(ref init)
    {
    }

    /// <summary>
    /// A new, empty SelectionAnim of the engine, not yet in a document (callers insert a copy).
    /// </summary>
    public unsafe LcAnSelectionAnim()
      : this(new Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit(global::NativeMethods.LcAnSelectionAnimNew(), Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.Owned, null))
    {
    }

    /// <summary>
    /// Takes init by value so the public constructor can pass a freshly built one, then forwards it
    /// by ref to the base.
    /// </summary>
    private LcAnSelectionAnim(Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init)
      : base(ref init)
    {
    }

    /// <summary>
    /// The new modifier hides LcAnAnimation's factory so this type is built; GetOwnership runs on
    /// it before it is returned.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static new Api.NativeHandle InternalFactory(ref Internal.ApiImplementation.NativeHandleInit reserved)
    {
      Api.NativeHandle class__ = new LcAnSelectionAnim(ref reserved);
      Internal.ApiImplementation.NativeHandleImpl.GetOwnership(class__);
      return class__;
    }

    /// <summary>
    /// Always false, as for the base animation.
    /// </summary>
    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get { return false; }
    }

    /// <summary>
    /// Same handle lookup as the base, cast to the selection-animation native type; callers keep
    /// the wrapper alive past their native calls.
    /// </summary>
    internal unsafe global::LcAnSelectionAnim* GetNativePtr()
    {
      void* nativePtr= Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
      System.GC.KeepAlive(this);
      return (global::LcAnSelectionAnim*) nativePtr;
    }

    /// <summary>
    /// Static: needs no instance; Terminate and IsInitialised below are its counterparts.
    /// </summary>
    public unsafe new static void Initialise( )
    {
      global::NativeMethods.SelectionAnimInitialise();
    }

    public unsafe new static void Terminate( )
    {
      global::NativeMethods.SelectionAnimTerminate();
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe new static bool IsInitialised( )
    {
      return global::NativeMethods.SelectionAnimIsInitialised();
    }



    /// <summary>
    /// Returns the native selection wrapped as OwnedChild with this animation as parent.
    /// </summary>
    public unsafe Selection GetSelection( )
    {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      return Selection.InternalCreator((System.IntPtr)global::NativeMethods.SelectionAnimGetSelection(GetNativePtr()), Internal.ApiImplementation.NativeHandleOwnership.OwnedChild, this);
    }


    /// <summary>
    /// The selection is required: null throws ArgumentNullException and a disposed one throws
    /// ArgumentException, before its LcOpFindSelection pointer is passed on.
    /// </summary>
    public unsafe void SetSelection( Selection selection)
    {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      global::LcAnSelectionAnim* me= GetNativePtr();
      if (null == selection)
      {
        throw new System.ArgumentNullException("selection", "Argument 'selection' is null");
      }
      if (selection != null && selection.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'selection' has been Disposed", "selection");
      }
      global::LcOpFindSelection* selection_native= (global::LcOpFindSelection*)(Internal.ApiImplementation.NativeHandleImpl.GetHandle(selection).ToPointer());
      global::NativeMethods.SelectionAnimSetSelection(me, selection_native);
      System.GC.KeepAlive(selection);
      System.GC.KeepAlive(this);
    }


    /// <summary>
    /// A null state is allowed and sent as a null pointer, while a disposed one throws
    /// ArgumentException. Unlike AddCoreKeyFrame, no document check follows the native call.
    /// </summary>
    public unsafe void PropogateImplicitCenter( LcOpState state)
    {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      global::LcAnSelectionAnim* me= GetNativePtr();
      if (state != null && Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.IsDisposed(state))
      {
        throw new System.ArgumentException("Argument 'state' has been Disposed", "state");
      }
      global::LcOpState* state_native= default(global::LcOpState*);
      if (null != state)
      {
        state_native = (global::LcOpState*)(Internal.ApiImplementation.NativeHandleImpl.GetHandle(state).ToPointer());
      }
      global::NativeMethods.SelectionAnimPropogateImplicitCenter(me, state_native);
      System.GC.KeepAlive(state);
      System.GC.KeepAlive(this);
    }


  }
}
