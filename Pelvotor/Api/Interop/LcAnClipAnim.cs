/*
 * Wraps a native LcAnClipAnim, an LcAnAnimation subtype, and can also create a fresh native object
 * from managed code. The public constructor asks NativeMethods.LcAnClipAnimNew for a new object
 * and marks it Owned; wrappers for existing objects come from InternalFactory instead. Three
 * static methods, Initialise, Terminate and IsInitialised, need no instance and forward straight
 * to native Module1 entry points.
 */
#define CODE_ANALYSIS
#pragma warning disable 1591
#pragma warning disable 693

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>Native Api class</summary>
  public partial class LcAnClipAnim : LcAnAnimation
  {
    #region Constructor
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcAnClipAnim(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base (ref init) { }

    /// <summary>
    /// A new, empty ClipAnim of the engine, not yet in a document (callers insert a copy).
    /// </summary>
    public unsafe LcAnClipAnim()
      : this(new Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit(global::NativeMethods.LcAnClipAnimNew(), Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.Owned, null))
    {
    }

    /// <summary>
    /// Takes the init record by value so that the public constructor can pass a freshly built one,
    /// which C# does not allow for a ref argument. This local copy is then handed to the base by
    /// ref.
    /// </summary>
    private LcAnClipAnim(Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init)
      : base(ref init)
    {
    }

    /// <summary>Internal Factory (do not use)</summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public new static Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
    {
      var result = new Autodesk.Pelvotor.Api.Interop.LcAnClipAnim(ref reserved);
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(result);
      return result;
    }
    #endregion
    /// <summary>Whether the instance is read-only (always false)</summary>
    public override bool IsReadOnly
    {
      [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
      get
      {
        return false;
      }
    }
    internal unsafe global::LcAnClipAnim* GetNativePtr()
    {
      var result = (global::LcAnClipAnim*)(System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      System.GC.KeepAlive(this);
      return result;
    }
    /// <summary>
    /// This is static and has no instance to check, so the call goes straight to Module1.aev
    /// without RuntimeChecks or KeepAlive.
    /// </summary>
    public static void Initialise()
    {
      global::Module1.aev();
    }
    public static void Terminate()
    {
      global::Module1.aeu();
    }
    /// <summary>
    /// The U1 attribute makes the result marshal as a one-byte boolean when this method is called
    /// across a native boundary.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static bool IsInitialised()
    {
      return global::Module1.aet();
    }
    #region Internal code
    #endregion
  } // class
} // namespace

#pragma warning restore 1591
#pragma warning restore 693
