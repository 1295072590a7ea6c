/*
 * Wraps a native object behind NWBase with no entry points of its own beyond construction and the
 * base overrides. nwiFactory builds it from an init value, NativePtr casts the base-held pointer,
 * and Dispose routes explicit disposal to wrapper_cleanup(false) and finalization to
 * wrapper_cleanup(true). Finalization throws for wrappers that do not own their pointer.
 */
using System;
using System.Runtime.InteropServices;
namespace PelvoTor.clr
{
  public class LcRmFrameworkInterface : NWBase
  {
    public LcRmFrameworkInterface(System.ValueType init) : base(init) {}
    public static NWBase nwiFactory(System.ValueType init)
    { return new LcRmFrameworkInterface(init); }
    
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
    { return "LcRmFrameworkInterface"; }
    
    unsafe protected global::LcRmFrameworkInterface* nwiXPtr()
    {
      return (global::LcRmFrameworkInterface*)m_nwi_ptr;
    }
    unsafe protected global::LcRmFrameworkInterface* NativePtr
    {
      get { return nwiXPtr(); }
    }
    private void Destruct()
    {
      wrapper_cleanup(false);
    }
    private void Finalise()
    {
      if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
        throw new LorravexException("Internal error: !LcRmFrameworkInterface should be supressed for eDOES_NOT_OWN");
      wrapper_cleanup(true);
    }
    /// <summary>
    /// base.Dispose runs in finally with the same flag, so base cleanup still happens if Destruct
    /// or Finalise throws.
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
  /// The Size value pads this one-long struct to 16 bytes of opaque storage.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Size = 16)]
  [NativeCppClass]
  [MiscellaneousBits(64)]
  [DebugInfoInPDB]
  internal struct LcRmFrameworkInterface
  {
    private long m_storage;
  }
}
