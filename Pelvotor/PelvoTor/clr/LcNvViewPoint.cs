/*
 * Wraps a 296-byte native viewpoint record and gives typed get and set access to its paradigm,
 * lighting and render style fields by raw byte offset. Each setter stores its field and then ORs
 * the matching Parts bit into the int mask at offset 0. The getters read the field without looking
 * at the mask, so GetParts and HasPart are the way to tell which fields were set explicitly.
 * Instances come either from the default constructor, which owns its allocation, or from
 * nwiCreator, which picks a registered wrapper class by name through FactoryDict.
 */
namespace PelvoTor.clr
{
using System;

/// <summary>
/// Wraps a native viewpoint whose first int is a bit mask of the Parts that have been set.
/// </summary>
public partial class LcNvViewPoint : NWBase {
  /// <summary>
  /// Two guards cover failure: constructed frees the raw block if setup throws before nwiInit, and
  /// autodispose disposes the base if nwiInit itself throws.
  /// </summary>
  public unsafe LcNvViewPoint() : base((System.ValueType)null) {
    bool autodispose = false;
    try {
      // 296 bytes hold the mask at 0, an embedded camera at 8 and a viewer at 104.
      global::LcNvViewPoint* memory = (global::LcNvViewPoint*)global::Module1.@new(296u);
      bool constructed = false;
      global::LcNvViewPoint* native_this;
      try {
        // A null allocation skips every write and passes a null pointer on to nwiInit; otherwise
        // the mask starts at 0, meaning no parts are set.
        if (memory != null) {
          *(int*)memory = 0;
          global::Module1.daf((global::LcNvCamera*)((byte*)memory + 8));
          global::Module1.dak((global::LcNvViewer*)((byte*)memory + 104));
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
  /// Wraps an existing native pointer described by init; no memory is allocated here.
  /// </summary>
  public LcNvViewPoint(System.ValueType init) : base(init) {
  }

  public static NWBase nwiFactory(System.ValueType init) {
    return new LcNvViewPoint(init);
  }

  /// <summary>
  /// eNUM_PARADIGMS counts the thirteen modes 0 through 12 and is not a mode itself; the setter
  /// stores whatever int it is given.
  /// </summary>
  public enum Paradigm {
    eNUM_PARADIGMS = 13,
    eZOOM_BOX = 12,
    eORBIT_WORLD = 11,
    eSWIVEL_WORLD = 10,
    ePAN_WORLD = 9,
    ePAN_LOCAL = 8,
    eZOOM = 7,
    eAPPLICATION = 6,
    eTURNTABLE = 5,
    eFLY = 4,
    eWALK = 3,
    eEXAMINE = 2,
    eSWIVEL = 1,
    eFIXED = 0,
  }

  public enum RenderStyle {
    eNUM_RENDER = 5,
    eHLINE_RENDER = 4,
    eWIRE_RENDER = 3,
    eSHADED_RENDER = 2,
    ePREVIEW_RENDER = 1,
    eFULL_RENDER = 0,
  }

  public enum Lighting {
    eNUM_LIGHTING = 4,
    eFULL_LIGHTING = 3,
    eHEAD_LIGHTING = 2,
    eUSER_LIGHTING = 1,
    eNO_LIGHTING = 0,
  }

  /// <summary>
  /// Bit flags: eALL is 4095, all twelve bits; eORIG_ALL is 1021, which leaves out eVIEWER (2) and
  /// everything from ePRIMITIVES (2048) up.
  /// </summary>
  public enum Parts {
    eALL = 4095,
    eORIG_ALL = 1021,
    ePRIMITIVES = 2048,
    ePREFERRED_FOV = 1024,
    eRENDER_STYLE = 512,
    eLIGHTING = 256,
    eTILT_LIMITS = 128,
    ePARADIGM = 64,
    eANGULAR_SPEED = 32,
    eLINEAR_SPEED = 16,
    eFOCAL_DISTANCE = 8,
    eWORLD_UP_VECTOR = 4,
    eVIEWER = 2,
    eCAMERA = 1,
    eNONE = 0,
  }


  /// <summary>
  /// Reads the int at offset 248 whether or not the ePARADIGM bit is set.
  /// </summary>
  public unsafe LcNvViewPoint.Paradigm GetParadigm() {
    nwiRuntimeChecks(false);
    return (LcNvViewPoint.Paradigm)(*(int*)((byte*)NativePtr + 248));
  }

  public unsafe void SetParadigm(LcNvViewPoint.Paradigm p) {
    nwiRuntimeChecks(false);
            // The value goes in first, then ePARADIGM (64) is ORed into the mask; a second call
            // leaves the mask as it was.
            global::LcNvViewPoint* cs_ptr=this.NativePtr;
               *(int*)((byte*)cs_ptr + 248) = (int) p;
               *(int*)cs_ptr |= (int) LcNvViewPoint.Parts.ePARADIGM;
            // Keeps the wrapper alive until the raw writes finish, so a finalizer cannot free the
            // memory mid-call.
            GC.KeepAlive(this);;
  }

  /// <summary>
  /// Render style sits at offset 276, four bytes after lighting at 272.
  /// </summary>
  public unsafe LcNvViewPoint.RenderStyle GetRenderStyle() {
    nwiRuntimeChecks(false);
    return (LcNvViewPoint.RenderStyle)(*(int*)((byte*)NativePtr + 276));
  }

  public unsafe void SetRenderStyle(LcNvViewPoint.RenderStyle p) {
    nwiRuntimeChecks(false);
            global::LcNvViewPoint* cs_ptr=this.NativePtr;
               *(int*)((byte*)cs_ptr + 276) = (int) p;
               *(int*)cs_ptr |= (int) LcNvViewPoint.Parts.eRENDER_STYLE;
            GC.KeepAlive(this);;
  }

  public unsafe LcNvViewPoint.Lighting GetLighting() {
    nwiRuntimeChecks(false);
    return (LcNvViewPoint.Lighting)(*(int*)((byte*)NativePtr + 272));
  }

  /// <summary>
  /// Sets eLIGHTING (256) after storing the value, just as SetParadigm does.
  /// </summary>
  public unsafe void SetLighting(LcNvViewPoint.Lighting p) {
    nwiRuntimeChecks(false);
            global::LcNvViewPoint* cs_ptr=this.NativePtr;
               *(int*)((byte*)cs_ptr + 272) = (int) p;
               *(int*)cs_ptr |= (int) LcNvViewPoint.Parts.eLIGHTING;
            GC.KeepAlive(this);;
  }

  /// <summary>
  /// Returns the raw mask; for example 64 | 512 = 576 after SetParadigm and SetRenderStyle.
  /// </summary>
  public unsafe uint GetParts() {
    nwiRuntimeChecks(false);
    return (uint)(*(int*)NativePtr);
  }

  /// <summary>
  /// HasPart(eNONE) is always false, because the mask ANDed with 0 is 0.
  /// </summary>
  public unsafe bool HasPart(LcNvViewPoint.Parts p) {
    nwiRuntimeChecks(false);
    // True if any bit of p is set, so a combined mask matches on a partial overlap.
    return (*(int*)NativePtr & (int)p) != 0;
  }

  /// <summary>
  /// Returns null for a null pointer or when neither candidate name has a registered factory.
  /// </summary>
  public static unsafe LcNvViewPoint nwiCreator(System.IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager) {
    global::LcNvViewPoint* cs_ptr=(global::LcNvViewPoint*)ptr_in.ToPointer();
    if(cs_ptr == null) {
      return null;
    }
    // Only eDOES_NOT_OWN and eREF pointers keep the manager; every other pointer type clears it.
    switch (ptr_type) {
      case NWInit.EPtrType.eDOES_NOT_OWN: break;
      case NWInit.EPtrType.eREF: break;
      default: manager = null; break;
    }

    string full_type_name, design_type_name;
    string obj_type_name;
    design_type_name = "PelvoTor.clr.";
    // The first name comes from the native object through cxb, and the second from ptr_name
    // skipping its first two characters.
    design_type_name += new string(global::Module1.cxb((void*)cs_ptr, ptr_name + 2));
    full_type_name = "PelvoTor.clr.";
    obj_type_name = new string(ptr_name + 2);
    full_type_name += obj_type_name;
    NWInit init;
    init.m_nwi_ptr = (void*)cs_ptr;
    init.m_nwi_ptr_type = ptr_type;
    init.m_nwi_manager = manager;
    // Trying the object-derived name first lets a derived native object get its more specific
    // wrapper.
    NWBase result = FactoryDict.Factory(design_type_name, init);
    if (result == null) {
      result = FactoryDict.Factory(full_type_name, init);
      if (result == null) {
        return null;
      }
    }
    return (LcNvViewPoint) result;
  }


  /// <summary>
  /// Always false, so two wrappers never compare equal, even when they share a native pointer.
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
    return "LcNvViewPoint";
  }


  protected new unsafe global::LcNvViewPoint* nwiXPtr() {
    return (global::LcNvViewPoint *) m_nwi_ptr;
  }
  protected unsafe global::LcNvViewPoint *NativePtr { get { return nwiXPtr(); } }


  private void DisposeWrapper() {
    wrapper_cleanup(false);
  }

  private void FinalizeWrapper() {
    // Reaching the finalizer with a non-owning pointer raises an internal error instead of
    // cleaning up.
    if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type) {
      throw new LorravexException("Internal error: !LcNvViewPoint should be supressed for eDOES_NOT_OWN");
    } else {
      wrapper_cleanup(true);
    }
  }

  /// <summary>
  /// Explicit disposal calls wrapper_cleanup(false) and finalisation calls wrapper_cleanup(true);
  /// the finally blocks run base.Dispose even when cleanup throws.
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
