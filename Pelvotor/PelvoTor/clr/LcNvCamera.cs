/*
 * Wraps a native camera object and reads its projection and four double settings straight out of
 * native memory at fixed offsets. A wrapper either allocates and owns a fresh native object
 * through the parameterless constructor, or adopts an existing pointer through InternalCreator or
 * nwiCreator, which record whether the wrapper owns it. Each getter runs nwiRuntimeChecks before
 * reading through NativePtr. Dispose routes explicit disposal and finalisation down separate
 * cleanup paths.
 */
namespace PelvoTor.clr
{
using System;

public partial class LcNvCamera : NWBase {
  /// <summary>
  /// Passes 96 to Module1.@new, runs Module1.daf on the result and takes ownership with eOWN. If
  /// daf throws, the inner finally frees the block, and if anything throws before autodispose is
  /// set, base.Dispose(true) undoes the partly built wrapper.
  /// </summary>
  public unsafe LcNvCamera() : base((System.ValueType)null) {
    bool autodispose = false;
    try {
      global::LcNvCamera* memory = (global::LcNvCamera*)global::Module1.@new(96u);
      bool constructed = false;
      global::LcNvCamera* native_this;
      try {
        native_this = memory != null ? global::Module1.daf(memory) : null;
        constructed = true;
      } finally {
        if (!constructed) { global::Module1.delete((void*)memory); }
      }
      nwiInit((void*)native_this, NWInit.EPtrType.eOWN, null);
      autodispose = true;
    } finally {
      if (!autodispose) { base.Dispose(true); }
    }
  }

  public LcNvCamera(System.ValueType init) : base(init) {
  }

  public static NWBase nwiFactory(System.ValueType init) {
    return new LcNvCamera(init);
  }

  /// <summary>
  /// Creator under the name the newer Api.Interop callers use; an Owned pointer belongs to the
  /// wrapper, any other does not.
  /// </summary>
  public static unsafe LcNvCamera InternalCreator(System.IntPtr ptr_in, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, Autodesk.Pelvotor.Api.NativeHandle parent) {
    // A zero pointer gives null rather than a wrapper around nothing.
    if (ptr_in == System.IntPtr.Zero) {
      return null;
    }
    return new LcNvCamera(new NWInit(ptr_in.ToPointer(), ownership == Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.Owned ? NWInit.EPtrType.eOWN : NWInit.EPtrType.eDOES_NOT_OWN, null));
  }

  /// <summary>
  /// True when the wrapper holds no native object.
  /// </summary>
  public unsafe bool IsDisposed {
    get { return m_nwi_ptr == null; }
  }


  public static void Initialise() {
      global::Module1.dac();
  }

  public static void Terminate() {
      global::Module1.dad();
  }

  public static bool IsInitialised() {
    // Any nonzero result from Module1.dae counts as initialised.
    return global::Module1.dae() != 0;
  }

  public enum Projection {
    eORTHOGRAPHIC = 1,
    ePERSPECTIVE = 0,
  }


  public unsafe LcNvCamera.Projection GetProjection() {
    nwiRuntimeChecks(false);
    // The projection is the first int of the native object; the cast does not check it, so a value
    // other than 0 or 1 comes back as an unnamed Projection.
    return (LcNvCamera.Projection)(*(int*)NativePtr);
  }

  public unsafe double GetAspectRatio() {
    nwiRuntimeChecks(false);
    // The four doubles sit at offsets 64, 72, 80 and 88, so the last one ends at byte 96, the size
    // the constructor allocates.
    return *(double*)((byte*)NativePtr + 64);
  }

  public unsafe double GetHeightField() {
    nwiRuntimeChecks(false);
    return *(double*)((byte*)NativePtr + 72);
  }

  public unsafe double GetNear() {
    nwiRuntimeChecks(false);
    return *(double*)((byte*)NativePtr + 80);
  }

  public unsafe double GetFar() {
    nwiRuntimeChecks(false);
    return *(double*)((byte*)NativePtr + 88);
  }

  public static unsafe LcNvCamera nwiCreator(System.IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager) {
    global::LcNvCamera* cs_ptr=(global::LcNvCamera*)ptr_in.ToPointer();
    if(cs_ptr == null) {
      return null;
    }
    // Only eDOES_NOT_OWN and eREF keep the caller's manager; an owned pointer gets a null manager.
    switch (ptr_type) {
      case NWInit.EPtrType.eDOES_NOT_OWN: break;
      case NWInit.EPtrType.eREF: break;
      default: manager = null; break;
    }

    string full_type_name, design_type_name;
    string obj_type_name;
    design_type_name = "PelvoTor.clr.";
    // Two wrapper names are tried: the first built from Module1.cxb's answer for this object, the
    // second from ptr_name with its first two characters skipped.
    design_type_name += new string(global::Module1.cxb((void*)cs_ptr, ptr_name + 2));
    full_type_name = "PelvoTor.clr.";
    obj_type_name = new string(ptr_name + 2);
    full_type_name += obj_type_name;
    NWInit init;
    init.m_nwi_ptr = (void*)cs_ptr;
    init.m_nwi_ptr_type = ptr_type;
    init.m_nwi_manager = manager;
    NWBase result = FactoryDict.Factory(design_type_name, init);
    if (result == null) {
      result = FactoryDict.Factory(full_type_name, init);
      if (result == null) {
        return null;
      }
    }
    // If the factory built a wrapper of another type, this cast throws InvalidCastException.
    return (LcNvCamera) result;
  }


  public override bool Equals(Object obj) {
    return false;
  }

  public override void nwAssign(object obj) {

  }

  public override object nwCopy() {
    return null;
  }

  public override String nwType() {
    return "LcNvCamera";
  }


  protected new unsafe global::LcNvCamera* nwiXPtr() {
    return (global::LcNvCamera *) m_nwi_ptr;
  }
  protected unsafe global::LcNvCamera *NativePtr { get { return nwiXPtr(); } }


  private void DisposeWrapper() {
    wrapper_cleanup(false);
  }

  private void FinalizeWrapper() {
    if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type) {
      throw new LorravexException("Internal error: !LcNvCamera should be supressed for eDOES_NOT_OWN");
    } else {
      wrapper_cleanup(true);
    }
  }

  /// <summary>
  /// Explicit disposal calls wrapper_cleanup(false), while finalisation calls wrapper_cleanup(true)
  /// and throws for a non-owning wrapper. In both cases the finally still runs the matching base
  /// Dispose.
  /// </summary>
  protected override void Dispose(bool disposing) {
    if (disposing) {
      try {
        DisposeWrapper();
      } finally {
        base.Dispose(true);
      }
    } else {
      try {
        FinalizeWrapper();
      } finally {
        base.Dispose(false);
      }
    }
  }

}

} // End of namespace PelvoTor.clr
