/*
 * Wraps a native object behind NWBase and exposes static entry points that each forward, with no
 * logic of their own, to a member of global Module1. The instance side reads the base-held pointer
 * m_nwi_ptr as the native type and releases it through wrapper_cleanup, choosing the explicit or
 * finalizer path by the Dispose flag. A 16-byte opaque struct of the same name sits in the cleaner
 * namespace.
 */
using System;
using System.Runtime.InteropServices;
namespace PelvoTor.clr
{
  public class LcRmAutoCAM : NWBase
  {
    public LcRmAutoCAM(System.ValueType init) : base(init) {}
    /// <summary>
    /// Returns the wrapper typed as NWBase, built from the same init value the constructor takes,
    /// so callers can create it without naming this class.
    /// </summary>
    public static NWBase nwiFactory(System.ValueType init)
    { return new LcRmAutoCAM(init); }
    
    public static unsafe void Initialise()
    {
      global::Module1.fo();
    }
    
    public static unsafe void Terminate()
    {
      global::Module1.fp();
    }
    
    /// <summary>
    /// The result crosses the interop boundary as a one-byte value, and any nonzero value from the
    /// call becomes true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool IsInitialised()
    {
      bool t = (0 != global::Module1.fq());
      return t;
    }
    
    public static unsafe void OnHome()
    {
      global::Module1.ft();
    }
    
    public static unsafe void OnLockToSelection()
    {
      global::Module1.fu();
    }
    
    public static unsafe void OnSetHomeView()
    {
      global::Module1.fw();
    }
    
    public static unsafe void OnSetFrontView()
    {
      global::Module1.fx();
    }
    
    public static unsafe void OnResetFront()
    {
      global::Module1.fy();
    }
    
    /// <summary>
    /// The tool value is passed through unchanged, and GetDefaultWheelType returns the same enum
    /// type back.
    /// </summary>
    public static unsafe void OnWheel(LcOpKernelTool.Tool type)
    {
      global::Module1.ga(type);
    }
    
    public static unsafe LcOpKernelTool.Tool GetDefaultWheelType()
    {
      return global::Module1.gc();
    }
    
    public static unsafe void OnWheelClose()
    {
      global::Module1.gd();
    }
    
    public static unsafe void OnRestoreCenter()
    {
      global::Module1.gf();
    }
    
    public static unsafe void OnLevelCamera()
    {
      global::Module1.gg();
    }
    
    public static unsafe void OnIncreaseWalkSpeed()
    {
      global::Module1.gh();
    }
    
    public static unsafe void OnDecreaseWalkSpeed()
    {
      global::Module1.gi();
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    public override bool Equals (object obj)
    {
      return false;
    }
    
    public override void nwAssign(object obj)
    {}
    public override object nwCopy()
    { return null; }
    public override string nwType()
    { return "LcRmAutoCAM"; }
    
    /// <summary>
    /// Casts the stored pointer with no null or ownership check, so the result is only usable while
    /// the wrapper still holds a native object.
    /// </summary>
    unsafe protected global::LcRmAutoCAM* nwiXPtr()
    {
      return (global::LcRmAutoCAM*)m_nwi_ptr;
    }
    unsafe protected global::LcRmAutoCAM* NativePtr
    {
      get { return nwiXPtr(); }
    }
    private void Destruct()
    {
      wrapper_cleanup(false);
    }
    private void Finalise()
    {
      // Only wrappers that own their pointer may reach the finalizer path; a non-owning one throws
      // here before wrapper_cleanup runs.
      if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
        throw new LorravexException("Internal error: !LcRmAutoCAM should be supressed for eDOES_NOT_OWN");
      wrapper_cleanup(true);
    }
    /// <summary>
    /// True means explicit disposal through Destruct and false means finalization through Finalise;
    /// in both cases base.Dispose gets the same flag from a finally block, so it runs even if
    /// cleanup throws.
    /// </summary>
    protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool t)
    {
      if (t)
        {
          try {Destruct();}
          finally { base.Dispose(true); }
        }
      else
        {
          try {Finalise();}
          finally { base.Dispose(false); }
        }
    }
  }
}
namespace PelvoTor.clr.cleaner {
  using System.Runtime.InteropServices;
  using System.Runtime.CompilerServices;
  using PelvoTor.clr;
  using Microsoft.VisualC;
  using global::System;
  /// <summary>
  /// Size forces 16 bytes although the only field is an 8-byte long, so the struct is an opaque
  /// block of that size rather than readable fields.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Size = 16)]
  [NativeCppClass]
  [MiscellaneousBits(64)]
  [DebugInfoInPDB]
  internal struct LcRmAutoCAM
  {
    private long m_storage;
  }
}
