/*
 * Owns a 24-byte native block like the position wrapper but never writes components itself. The
 * three-argument constructor and SetValue both hand the values to Module1.cxo, and no
 * per-component setter exists. Interface SetValue calls of either API version pass through
 * protected virtual hooks before reaching the public SetValue. Reads come from the inherited
 * GetValue, and teardown uses the same explicit and finalizer split as the base class.
 */
using System;
using System.Runtime.InteropServices;
namespace PelvoTor . clr
  {public unsafe class LcLUnitVec3f : LcLBaseVec3f, PelvoTor.api.v0600.IUnitVec3f,
  PelvoTor.api.v0000.IUnitVec3f
  {
  /// <summary>
  /// Overriding this hook affects only calls made through the v0600 interface.
  /// </summary>
  protected virtual void v0600_SetValue(double a, double b, double c) { SetValue(a, b, c); }
  void PelvoTor.api.v0600.IUnitVec3f.SetValue(double a,double b,double c){v0600_SetValue(a, b,c);
  }
  protected virtual void v0000_SetValue(double a, double b, double c) { SetValue(a, b, c); }
  void PelvoTor.api.v0000.IUnitVec3f.SetValue(double a,double b,double c){v0000_SetValue(a,
  b, c) ;}public LcLUnitVec3f(double a,double b,double c):base(null)
      {
          bool initialized = false;
          try
          {
              global::LcLUnitVec3f* allocated = (global::LcLUnitVec3f*)Module1.@new(24u);
              bool constructed = false;
              global::LcLUnitVec3f* native;
              try
              {
                  // cxo runs only on a non-null block; a null allocation is still passed to
                  // nwiInit as a null pointer.
                  if (allocated != null)
                  {
                      Module1.cxo(allocated, a, b, c);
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
                  // If cxo throws, constructed stays false and the block is deleted before the
                  // exception propagates.
                  if (!constructed) { Module1.delete((void*)allocated); }
              }
              nwiInit((void*)native, NWInit.EPtrType.eOWN, null);
              initialized = true;
          }
          finally
          {
              // A failure in nwiInit or earlier disposes the partly built wrapper.
              if (!initialized) { base.Dispose(true); }
          }
      }
      public LcLUnitVec3f():base(null)
      {
          bool initialized = false;
          try
          {
              global::LcLUnitVec3f* allocated = (global::LcLUnitVec3f*)Module1.@new(24u);
              bool constructed = false;
              global::LcLUnitVec3f* native;
              try
              {
                  // This form skips cxo, so the block's contents are whatever the allocation left
                  // there.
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
    public LcLUnitVec3f(System.ValueType init):base(init){}public static NWBase nwiFactory(
    System.ValueType init){return new LcLUnitVec3f(init);}public void SetValue(double a,double
    b,double c){
    // Goes through the same cxo call as the constructor, so both paths store components the same
    // way; GC.KeepAlive keeps the owning wrapper alive until cxo returns.
    nwiRuntimeChecks(false);Module1.cxo(NativePtr,a,b,c);
            GC.KeepAlive(this);}[return: MarshalAs(
    UnmanagedType.U1)]public override bool Equals(object obj){return false;
    }
    public override void nwAssign(object obj){
    }
    public override object nwCopy(){return null;}public override string nwType(){return
    "LcLUnitVec3f"
    ;}protected global::LcLUnitVec3f* nwiXPtr(){return(global::LcLUnitVec3f*)m_nwi_ptr;}
    protected global::LcLUnitVec3f*NativePtr{ get { return nwiXPtr ();}}
    private
    void Destruct (  ){
    wrapper_cleanup(false);}
    /// <summary>
    /// Reaching the finalizer with an eREF or eDOES_NOT_OWN pointer throws; only other pointer
    /// types release the block through wrapper_cleanup(true).
    /// </summary>
    private void FinalizeNative(){if( NWInit.EPtrType.eREF== m_nwi_ptr_type)
    throw this_should_be_suppressed_for_ptr_types("!LcLUnitVec3f");
    if( NWInit.EPtrType.eDOES_NOT_OWN==m_nwi_ptr_type)
    throw new LorravexException(
    "Internal error: !LcLUnitVec3f should be supressed for eDOES_NOT_OWN");
    wrapper_cleanup(true );}protected override void Dispose([MarshalAs(
    UnmanagedType.U1 )]bool disposing){if(disposing){try {Destruct();return;}finally{base
    .
    Dispose(disposing );}}try{FinalizeNative();}finally{base.Dispose(disposing);}}}
}
