/*
 * Makes the three-double vector writable as a position and owns its own 24-byte native block.
 * Callers can set the components one at a time or all at once, and can measure distance from the
 * origin. Interface setters of both API versions go to Set. Interface SetValue calls first pass
 * through protected virtual hooks, so a subclass can change one version's behaviour without
 * touching the public method. Every write ends with GC.KeepAlive, so the wrapper, and with it the
 * owned block, stays reachable until the store completes.
 */
using System;
using System.Runtime.InteropServices;
namespace PelvoTor . clr
  {public unsafe class LcLPos3f : LcLBaseVec3f, PelvoTor.api.v0600.IPos3f,
  PelvoTor.api.v0000.IPos3f
  {
  /// <summary>
  /// Overriding this hook changes only what v0600 interface callers get; direct calls to SetValue
  /// are unaffected.
  /// </summary>
  protected virtual void v0600_SetValue(double a, double b, double c) { SetValue(a, b, c); }
  void PelvoTor.api.v0600.IPos3f.SetValue(double a, double b, double c) { v0600_SetValue(a, b, c); }
  double PelvoTor.api.v0600.IPos3f.a {set {Set(0,value);}}
  double PelvoTor.api.v0600.IPos3f.b {set {Set(1,value);}}
  double PelvoTor.api.v0600.IPos3f.c {set {Set(2,value);}}
  protected virtual void v0000_SetValue(double a, double b, double c) { SetValue(a, b, c); }
  void PelvoTor.api.v0000.IPos3f.SetValue(double a, double b, double c) { v0000_SetValue(a, b, c); }
  double PelvoTor.api.v0000.IPos3f.a {set {Set(0,value);}}
  double PelvoTor.api.v0000.IPos3f.b {set {Set(1,value);}}
  double PelvoTor.api.v0000.IPos3f.c {set {Set(2,value);}}
    /// <summary>
    /// Allocates 24 bytes and writes a, b and c at offsets 0, 8 and 16. It then hands the block to
    /// nwiInit as owned (eOWN) with no manager.
    /// </summary>
    public LcLPos3f (double a,double b,double c):base(null)
      {
          bool initialized = false;
          try
          {
              global::LcLPos3f* allocated = (global::LcLPos3f*)Module1.@new(24u);
              bool constructed = false;
              global::LcLPos3f* native;
              try
              {
                  // A null allocation is not treated as an error here: native stays null and is
                  // still passed to nwiInit.
                  if (allocated != null)
                  {
                      *(double*)allocated = a;
                      *(double*)((nint)allocated + 8) = b;
                      *(double*)((nint)allocated + 16) = c;
                      native = allocated;
                  }
                  else
                  {
                      native = null;
                  }
                  constructed = true;
              }
              finally
              {
                  // constructed is set only after the fields are written, so an exception before
                  // that point deletes the block instead of leaving it allocated.
                  if (!constructed) { Module1.delete((void*)allocated); }
              }
              nwiInit((void*)native, NWInit.EPtrType.eOWN, null);
              initialized = true;
          }
          finally
          {
              // If nwiInit or anything before it throws, the partly built wrapper is disposed
              // through the base class.
              if (!initialized) { base.Dispose(true); }
          }
      }
    public LcLPos3f():base(null)
      {
          bool initialized = false;
          try
          {
              global::LcLPos3f* allocated = (global::LcLPos3f*)Module1.@new(24u);
              bool constructed = false;
              global::LcLPos3f* native;
              try
              {
                  // Unlike the three-argument form, nothing is written into the block here.
                  native = allocated;
                  constructed = true;
              }
              finally
              {
                  if (!constructed) { Module1.delete((void*)allocated); }
              }
              nwiInit((void*)native, NWInit.EPtrType.eOWN, null);
              initialized = true;
          }
          finally
          {
              if (!initialized) { base.Dispose(true); }
          }
      }
    /// <summary>
    /// Set stores s at byte offset i*8, so i = 1 replaces b; the index is not range-checked in this
    /// code.
    /// </summary>
    public LcLPos3f(System.ValueType init):base(init){}public static NWBase nwiFactory(
    System.ValueType init){ return new LcLPos3f(init );}public
    void Set(int i,double s)
      {nwiRuntimeChecks(false) ;*(double*)(i * 8 + (nint)NativePtr)=s;GC.
          KeepAlive (this);}public void SetValue(double
          a, double b,double c){nwiRuntimeChecks(false); {{double*Zl=(double*
          )NativePtr
          ;Zl[0]=a ;Zl[1] =b;Zl[2] =c;} }
          GC.KeepAlive (this) ;}[return: MarshalAs(UnmanagedType.U1)]
          public
          override bool Equals(object obj){return false
          ;}
          /// <summary>
          /// Passes the block to the same Module1.cyi routine that LcLVec3f.Length uses. The
          /// pointer is reinterpreted as LcLVec3f because both types keep three doubles at offsets
          /// 0, 8 and 16.
          /// </summary>
          public double
          Distance ( ){nwiRuntimeChecks(false);return Module1.cyi(( global::LcLVec3f*) NativePtr);}
          /// <summary>
          /// Distance2 is computed in managed code as the sum of squares with no native call, e.g.
          /// (1, 2, 2) gives 1 + 4 + 4 = 9.
          /// </summary>
          public double
            Distance2
            ( ){nwiRuntimeChecks(false)
              ;double*A=(double*)NativePtr;return A[0]*A[0]+A[ 1]*A[1]+A[2]*
              A[2] ;}public void MakeOrigin(){nwiRuntimeChecks(false);double*P=(double*)NativePtr;P[0]=0d;
              P[1]=0d;P[2]=0d;GC.KeepAlive(this);}public
          override void nwAssign(object obj){}public override object nwCopy(){return null
          ;
          }public override string nwType(){return"LcLPos3f" ;}protected global::LcLPos3f*
          nwiXPtr()
          {return (global::LcLPos3f*) m_nwi_ptr;}
          protected global::LcLPos3f*NativePtr
          {get {return nwiXPtr() ; }}private void Destruct(){wrapper_cleanup(false);}private void FinalizeNative()
          {if(NWInit.EPtrType.eREF== m_nwi_ptr_type)throw
          this_should_be_suppressed_for_ptr_types("!LcLPos3f" );if(NWInit.EPtrType.eDOES_NOT_OWN==
          m_nwi_ptr_type
          )
                  throw
          new LorravexException("Internal error: !LcLPos3f should be supressed for eDOES_NOT_OWN");
          // Same teardown split as the base wrapper: explicit disposal runs Destruct, and the
          // finalizer path runs FinalizeNative.
          wrapper_cleanup(true);}protected override void Dispose([MarshalAs(
            UnmanagedType.U1)]
          bool
          disposing){if(disposing)
          {try{{Destruct();return;}
            }finally{ base.Dispose (disposing);}
            }
          try {FinalizeNative() ;
          }finally {base.Dispose(disposing );}}}
}
