/*
 * Wraps a native navigation object, ending edits and reporting linear speed, angular speed and
 * focal distance, with the same allocate-or-adopt and disposal scheme as the camera wrapper. The
 * speed getters fill in a view point embedded in the native object on demand. A flag word marks
 * which speeds are set, and a missing speed is copied in from a fallback field before it is
 * returned.
 */
namespace PelvoTor.clr
{
using System;

public partial class LcNvNavBase : NWBase {
  public unsafe LcNvNavBase() : base((System.ValueType)null) {
    bool autodispose = false;
    try {
      // Allocates 928 bytes and constructs them with Module1.dal. A throw there frees the block,
      // and any failure before autodispose is set disposes the base.
      global::LcNvNavBase* memory = (global::LcNvNavBase*)global::Module1.@new(928u);
      bool constructed = false;
      global::LcNvNavBase* native_this;
      try {
        native_this = memory != null ? global::Module1.dal(memory) : null;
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

  public LcNvNavBase(System.ValueType init) : base(init) {
  }

  public static NWBase nwiFactory(System.ValueType init) {
    return new LcNvNavBase(init);
  }

  public unsafe void EndEditing() {
    nwiRuntimeChecks(false);
    // Same as EndEditing(false). GC.KeepAlive keeps the wrapper reachable until the native call
    // returns, so a finaliser cannot release the native object during the call.
    global::Module1.dao(this.NativePtr, 0);
    GC.KeepAlive(this);;
  }

  public unsafe void EndEditing(bool jump_cut) {
    nwiRuntimeChecks(false);
    global::Module1.dao(this.NativePtr, jump_cut ? 1 : 0);
    GC.KeepAlive(this);;
  }

  public unsafe double RequireLinearSpeed() {
    nwiRuntimeChecks(false);
    global::LcNvNavBase* cs_ptr = this.NativePtr;
    global::LcNvViewPoint* view_point = (global::LcNvViewPoint*)((byte*)cs_ptr + 352);
    // The view point starts at offset 352, and its first int is a bit mask. If eLINEAR_SPEED is
    // clear, the double at 704 is copied into the view point's offset 232 and the bit is set, so
    // later calls skip the copy.
    if ((*(int*)view_point & (int)LcNvViewPoint.Parts.eLINEAR_SPEED) == 0) {
      *(double*)((byte*)view_point + 232) = *(double*)((byte*)cs_ptr + 704);
      *(int*)view_point |= (int)LcNvViewPoint.Parts.eLINEAR_SPEED;
    }
    // 352 + 232 = 584, so this returns the view point's linear speed, which was filled in above if
    // it was missing.
    return *(double*)((byte*)cs_ptr + 584);
  }

  public unsafe double RequireAngularSpeed() {
    nwiRuntimeChecks(false);
    global::LcNvNavBase* cs_ptr = this.NativePtr;
    global::LcNvViewPoint* view_point = (global::LcNvViewPoint*)((byte*)cs_ptr + 352);
    // Angular speed follows the same pattern: the fallback at 712 goes to view point offset 240,
    // and 352 + 240 = 592 is the value read below.
    if ((*(int*)view_point & (int)LcNvViewPoint.Parts.eANGULAR_SPEED) == 0) {
      *(double*)((byte*)view_point + 240) = *(double*)((byte*)cs_ptr + 712);
      *(int*)view_point |= (int)LcNvViewPoint.Parts.eANGULAR_SPEED;
    }
    return *(double*)((byte*)cs_ptr + 592);
  }

  public unsafe double RequireFocalDistance() {
    nwiRuntimeChecks(false);
    return global::Module1.dam(this.NativePtr);
  }

  /// <summary>
  /// Chooses the wrapper type the same way as the camera's creator. The manager is kept only for
  /// non-owning and ref pointers, the design name is tried before the full name, and the result is
  /// null when neither factory entry exists.
  /// </summary>
  public static unsafe LcNvNavBase nwiCreator(System.IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager) {
    global::LcNvNavBase* cs_ptr=(global::LcNvNavBase*)ptr_in.ToPointer();
    if(cs_ptr == null) {
      return null;
    }
    switch (ptr_type) {
      case NWInit.EPtrType.eDOES_NOT_OWN: break;
      case NWInit.EPtrType.eREF: break;
      default: manager = null; break;
    }

    string full_type_name, design_type_name;
    string obj_type_name;
    design_type_name = "PelvoTor.clr.";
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
    return (LcNvNavBase) result;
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
    return "LcNvNavBase";
  }


  protected new unsafe global::LcNvNavBase* nwiXPtr() {
    return (global::LcNvNavBase *) m_nwi_ptr;
  }
  protected unsafe global::LcNvNavBase *NativePtr { get { return nwiXPtr(); } }


  private void DisposeWrapper() {
    wrapper_cleanup(false);
  }

  private void FinalizeWrapper() {
    if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type) {
      throw new LorravexException("Internal error: !LcNvNavBase should be supressed for eDOES_NOT_OWN");
    } else {
      wrapper_cleanup(true);
    }
  }

  /// <summary>
  /// The finally blocks make the base Dispose run even when cleanup throws, including the throw
  /// raised when finalising a non-owning wrapper.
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
