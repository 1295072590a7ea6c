/*
 * Wraps a native three-word vector header whose first two ints are the begin and end addresses of
 * a block of 4-byte elements. The default constructor allocates and zeroes the header and owns it,
 * so a new vector has begin equal to end and Size returns 0. nwiCreator instead wraps an existing
 * pointer with a wrapper class looked up by name. Explicit disposal and finalisation both end in
 * wrapper_cleanup and then the base Dispose.
 */
namespace PelvoTor.clr
{
using System;

/// <summary>
/// Wraps a native vector of three ints read as begin, end and capacity pointers.
/// </summary>
public class LcOaBaseVector : NWBase {
  /// <summary>
  /// If the zeroing block throws, constructed stays false and the raw block is freed; if nwiInit
  /// throws, autodispose stays false and the base is disposed.
  /// </summary>
  public unsafe LcOaBaseVector() : base((System.ValueType)null) {
    bool autodispose = false;
    try {
      // 12 bytes hold three 4-byte pointers, so this layout assumes a 32-bit process.
      global::LcOaBaseVector* memory = (global::LcOaBaseVector*)global::Module1.@new(12u);
      bool constructed = false;
      global::LcOaBaseVector* native_this;
      try {
        // A null allocation skips the zeroing and hands a null pointer to nwiInit.
        if (memory != null) {
          *(int*)memory = 0;
          *(int*)((byte*)memory + 4) = 0;
          *(int*)((byte*)memory + 8) = 0;
        }
        native_this = memory;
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

  /// <summary>
  /// Wraps a pointer supplied through init without allocating.
  /// </summary>
  public LcOaBaseVector(System.ValueType init) : base(init) {
  }

  public static NWBase nwiFactory(System.ValueType init) {
    return new LcOaBaseVector(init);
  }

  /// <summary>
  /// The shift by 2 divides by 4, so the count assumes 4-byte elements; the capacity word at offset
  /// 8 is never read.
  /// </summary>
  public unsafe int Size() {
    nwiRuntimeChecks(false);
    global::LcOaBaseVector* local = this.NativePtr;
    // The element count is (end - begin) / 4; for example begin 1000 and end 1012 give 3.
    return (*(int*)((byte*)local + 4) - *(int*)local) >> 2;
  }

  public static unsafe LcOaBaseVector nwiCreator(System.IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager) {
    global::LcOaBaseVector* cs_ptr=(global::LcOaBaseVector*)ptr_in.ToPointer();
    if(cs_ptr == null) {
      return null;
    }
    // The manager survives only for eDOES_NOT_OWN and eREF pointers.
    switch (ptr_type) {
      case NWInit.EPtrType.eDOES_NOT_OWN: break;
      case NWInit.EPtrType.eREF: break;
      default: manager = null; break;
    }

    string full_type_name, design_type_name;
    string obj_type_name;
    design_type_name = "PelvoTor.clr.";
    // The object-derived name is tried before the name from ptr_name, which skips two leading
    // characters.
    design_type_name += new string(global::Module1.cxb((void*)cs_ptr, ptr_name + 2));
    full_type_name = "PelvoTor.clr.";
    obj_type_name = new string(ptr_name + 2);
    full_type_name += obj_type_name;
    NWInit init;
    init.m_nwi_ptr = (void*)cs_ptr;
    init.m_nwi_ptr_type = ptr_type;
    init.m_nwi_manager = manager;
    // The cast below throws if the factory result is not a vector wrapper.
    NWBase result = FactoryDict.Factory(design_type_name, init);
    if (result == null) {
      result = FactoryDict.Factory(full_type_name, init);
      if (result == null) {
        return null;
      }
    }
    return (LcOaBaseVector) result;
  }


  /// <summary>
  /// Always false, even for two wrappers over the same header.
  /// </summary>
  public override bool Equals(Object obj) {
    return false;
  }

  public override void nwAssign(object obj) {

  }

  public override object nwCopy() {
    return null;
  }

  public override String nwType() {
    return "LcOaBaseVector";
  }


  protected new unsafe global::LcOaBaseVector* nwiXPtr() {
    return (global::LcOaBaseVector *) m_nwi_ptr;
  }
  protected unsafe global::LcOaBaseVector *NativePtr { get { return nwiXPtr(); } }


  private void DisposeWrapper() {
    wrapper_cleanup(false);
  }

  /// <summary>
  /// A non-owning vector that gets finalized raises an internal error.
  /// </summary>
  private void FinalizeWrapper() {
    if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type) {
      throw new LorravexException("Internal error: !LcOaBaseVector should be supressed for eDOES_NOT_OWN");
    } else {
      wrapper_cleanup(true);
    }
  }

  /// <summary>
  /// Both branches call base.Dispose from a finally block, so it still runs when cleanup throws.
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
