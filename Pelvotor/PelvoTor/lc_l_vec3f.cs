/*
 * Adds in-place vector arithmetic to the three-double wrapper. It owns a 24-byte native block,
 * writes components directly for set, negate, invert and zero, and measures lengths. Length,
 * Normalize and the scalar operations pass the block to Module1 routines. Interface setters of
 * both API versions go to Set, and interface SetValue calls pass through protected virtual hooks
 * first. Each mutating method ends with GC.KeepAlive so the owning wrapper cannot be finalized
 * while its block is being written.
 */
using System;
using System.Runtime.InteropServices;
namespace PelvoTor . clr
  {public unsafe class LcLVec3f : LcLBaseVec3f, PelvoTor.api.v0600.IVec3f, PelvoTor.api.v0000.IVec3f
  {
  /// <summary>
  /// Overriding this hook changes only what v0600 interface callers get; direct SetValue calls are
  /// unaffected.
  /// </summary>
  protected virtual void v0600_SetValue(double a, double b, double c) { SetValue(a, b, c); }
  void PelvoTor.api.v0600.IVec3f.SetValue(double a, double b, double c) { v0600_SetValue(a, b, c); }
  double PelvoTor.api.v0600.IVec3f.a {set {Set(0,value);}}
  double PelvoTor.api.v0600.IVec3f.b {set {Set(1,value);}}
  double PelvoTor.api.v0600.IVec3f.c {set {Set(2, value);}}
  protected virtual void v0000_SetValue(double a, double b, double c) { SetValue(a, b, c); }
  void PelvoTor.api.v0000.IVec3f.SetValue(double a, double b, double c) { v0000_SetValue(a, b, c); }
  double PelvoTor.api.v0000.IVec3f.a {set {Set(0,value);}}
  double PelvoTor.api.v0000.IVec3f.b {set {Set(1,value);}}
  double PelvoTor.api.v0000.IVec3f.c {set {Set(2, value);}}
      /// <summary>
      /// Stores a, b and c at offsets 0, 8 and 16 of a new 24-byte block and registers it as owned
      /// (eOWN) with no manager.
      /// </summary>
      public LcLVec3f(double a,double b,double c):base(null)
      {
          bool initialized = false;
          try
          {
              global::LcLVec3f* allocated = (global::LcLVec3f*)Module1.@new(24u);
              bool constructed = false;
              global::LcLVec3f* native;
              try
              {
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
                  // An exception before constructed is set deletes the block; a null allocation is
                  // passed on to nwiInit as null.
                  if (!constructed) { Module1.delete((void*)allocated); }
              }
              nwiInit((void*)native, NWInit.EPtrType.eOWN, null);
              initialized = true;
          }
          finally
          {
              // If initialisation fails, the partly built wrapper is disposed through the base
              // class.
              if (!initialized) { base.Dispose(true); }
          }
      }
      public LcLVec3f ():base(null)
      {
          bool initialized = false;
          try
          {
              global::LcLVec3f* allocated = (global::LcLVec3f*)Module1.@new(24u);
              bool constructed = false;
              global::LcLVec3f* native;
              try
              {
                  // No components are written here, so the block keeps whatever the allocation
                  // held.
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
      public
      LcLVec3f(System.ValueType init):base(init)
      {}
      public static NWBase nwiFactory(System.ValueType init)
      {return new LcLVec3f(init);}
      /// <summary>
      /// Writes s at byte offset i*8, so i = 2 replaces c; the index is not checked in this code.
      /// </summary>
      public void Set(int i,double s)
      {nwiRuntimeChecks(false);
      *(double*)(i * 8 + (nint)NativePtr) = s;
      GC.KeepAlive(this);}
      public void SetValue(double a,double b,double c)
      {nwiRuntimeChecks(false);
          double* v = (double*)NativePtr;
          v[0] = a; v[1] = b; v[2] = c;
          GC.KeepAlive(this);}
      [return: MarshalAs(UnmanagedType.U1)]
      public override bool Equals(object obj)
          {return
          false;
          }
          [return: MarshalAs(UnmanagedType.U1)]
          public bool IsZero()
          {nwiRuntimeChecks(false);double* a = (double*)NativePtr;
              // The comparison is exact: -0.0 equals 0d and counts as zero, but a component as
              // small as 1e-300 makes the result false.
              return *a == 0d && a[1] == 0d && a[2] == 0d;
          }
          /// <summary>
          /// Length uses Module1.cyi, the same routine LcLPos3f.Distance uses. Length2 stays in
          /// managed code, e.g. (3, 4, 0) gives 9 + 16 + 0 = 25.
          /// </summary>
          public double Length(){nwiRuntimeChecks(false);return Module1.cyi(NativePtr);}
          public double Length2(){nwiRuntimeChecks(false);double* v = (double*)NativePtr;
              return v[0] * v[0] + v[1] * v[1] + v[2] * v[2];
          }
          public double Normalize(){
              // Returns whatever Module1.cyj yields for this block; nothing in this method reads
              // or writes the components itself.
              nwiRuntimeChecks(false);return Module1.cyj(NativePtr);
          }
          public void Negate()
          {
              nwiRuntimeChecks(false);double* v = (double*)NativePtr;
              // Signs flip in place, so a component of 0d becomes -0.0, which IsZero still
              // accepts.
              v[0] = -v[0]; v[1] = -v[1]; v[2] = -v[2];
              GC.KeepAlive(this);
          }
          public void Invert()
          {
              nwiRuntimeChecks(false);double* v = (double*)NativePtr;
              // Each component is replaced by its reciprocal with IEEE double division, e.g. (2,
              // 0.5, -4) becomes (0.5, 2, -0.25). A zero component becomes infinity rather than
              // raising an exception.
              v[0] = 1d / v[0]; v[1] = 1d / v[1]; v[2] = 1d / v[2];
              GC.KeepAlive(this);
          }
          public void MakeZero()
          {nwiRuntimeChecks(false);double* v = (double*)NativePtr;
              v[0] = 0d; v[1] = 0d; v[2] = 0d;
              GC.KeepAlive(this);}
              /// <summary>
              /// AddFloat, SubFloat, MulFloat and DivFloat each pass the scalar with the block to
              /// cyq, cyr, cys and cyt respectively, and keep the wrapper alive until the call
              /// returns.
              /// </summary>
              public void AddFloat(double val)
              {nwiRuntimeChecks(false);Module1.cyq(NativePtr, val);GC.KeepAlive(this);
              }
              public void SubFloat(double val)
              {nwiRuntimeChecks(false);Module1.cyr(NativePtr,val);
              GC.KeepAlive(this);}public void MulFloat(
              double val)
              {nwiRuntimeChecks(false);Module1.cys(NativePtr,val);GC.KeepAlive(this);}
              public void
          DivFloat(
          double val){nwiRuntimeChecks(false);Module1.cyt( NativePtr,
          val);GC.KeepAlive(this);}public override
          void nwAssign(object obj){}public override object nwCopy()
          {
          return null;}public override string nwType()
          {return "LcLVec3f";}protected global::LcLVec3f* nwiXPtr(){return
          (global::LcLVec3f*)m_nwi_ptr;
          }protected global::LcLVec3f*NativePtr{get{return nwiXPtr();}}private void Destruct(
          ){
    wrapper_cleanup(false);}private void FinalizeNative( ){if(NWInit.EPtrType.eREF==m_nwi_ptr_type)
    throw
    this_should_be_suppressed_for_ptr_types("!LcLVec3f") ;if(NWInit.EPtrType.
    eDOES_NOT_OWN==
    m_nwi_ptr_type)throw new LorravexException("Internal error: !LcLVec3f should be supressed for eDOES_NOT_OWN"
    );
    // Explicit disposal runs Destruct and base.Dispose, then returns. The finalizer path runs
    // FinalizeNative, which throws for eREF and eDOES_NOT_OWN pointers, and base.Dispose runs
    // either way.
    wrapper_cleanup(true) ;}protected override void Dispose([MarshalAs(
      UnmanagedType.U1)]bool disposing){if(disposing){try{{Destruct ();return;
      }
      }finally{base.Dispose(disposing);
      }
      }try{FinalizeNative();
      }
      finally{base .Dispose(disposing);}}
  }
}
