using System;

namespace PelvoTor.clr {
/// <summary>
/// Static entry points that set up and tear down the native standard elements, plus the creator
/// that maps a native pointer to the matching managed wrapper.
/// </summary>
public class LcOpStandardElements : NWBase {
  public LcOpStandardElements(ValueType init) : base(init) {
  }
  public new static NWBase nwiFactory(ValueType init) {
    return new LcOpStandardElements(init);
  }
  // Normal initiaze method will be called for you.
  public static void Initialise() {
    // Call before using any element wrapper; Terminate undoes it.
    Module1.dkg();
  }
  // As normal. Put tear down code here
  public static void Terminate() {
    Module1.dkh();
  }

  public static bool IsInitialised() {
    // The native result is an int flag, so any nonzero value counts as initialised.
    return Module1.dki() != 0;
  }

  /// <summary>
  /// Returns null for a null pointer or when no managed wrapper is registered under either name.
  /// </summary>
  public static unsafe LcOpStandardElements nwiCreator(IntPtr ptr_in, 
    /* was const char* */ sbyte* ptr_name, NWInit.EPtrType ptr_type, 
    IObjectManager manager) {

    NWBase ret;
    global::LcOpStandardElements* ptr = (global::LcOpStandardElements*)ptr_in.ToPointer();

    if (ptr == null) 
      return null;


    // Only borrowed and reference-counted pointers keep the object manager; other pointer types
    // are not tracked.
    switch (ptr_type) {
      case NWInit.EPtrType.eDOES_NOT_OWN:
      case NWInit.EPtrType.eREF:
        break;
      default:
        // Otherwise this type of object doesn't need tracking.
        manager = null;
        break;
    }
    

    // The first two bytes of ptr_name are skipped; the rest is the name of the native class, and
    // the name from cxb is tried first with the plain name as fallback.
    String newname = new String(Module1.cxb(ptr, (sbyte *)(ptr_name + 2)));
    String class_name = "PelvoTor.clr." + newname;
    
    
    String base_name = "PelvoTor.clr." + 
          new String((sbyte *)(ptr_name + 2)); 

    NWInit init = new NWInit();
    init.m_nwi_ptr = ptr;
    init.m_nwi_ptr_type = ptr_type;
    init.m_nwi_manager = manager;

    // Look up the most specific wrapper first, then fall back to the name taken straight from
    // ptr_name.
    ret = FactoryDict.Factory(class_name, init);

    if (ret == null)  {
      ret = FactoryDict.Factory(base_name, init);
      

      if (ret == null) {
        return null; // just doesn't exist in the c#
      }
    }

    // A registered wrapper that does not derive from LcOpStandardElements makes this cast throw
    // InvalidCastException.
    return (LcOpStandardElements)ret;

  }

  public override bool Equals(object obj) {
    return false;
  }

  // Wrapped classes can be cheap or expensive to copy.
  // Copyable classes should override this and nwAssign
  public override void nwAssign(object obj) {
  }
  public override object nwCopy() {
    return null;
  }

  // Wrapper classes need to identify what kind of class they represent internally
  // and the default nwiType takes the name of the managed class, so must be
  // overridden if they are not the same
  public override string nwType() {
    return "LcOpStandardElements";
  }

  protected unsafe global::LcOpStandardElements* nwiXPtr() {
    return (global::LcOpStandardElements*)this.m_nwi_ptr;
  }

  protected unsafe global::LcOpStandardElements* NativePtr {
    get { return nwiXPtr(); } 
  }

  protected override void Dispose(bool disposing) {
    if (disposing) {
      // Managed and unmanaged cleanup
      try {
        /* Dispose managed resources */
        wrapper_cleanup(false);
      }
      finally {
        base.Dispose(true); // Dispose in base class
      }
    }
    else {
      // Unmanaged cleanup only
      try {
        /* Dispose unmanaged resources */
        if (NWInit.EPtrType.eDOES_NOT_OWN == this.m_nwi_ptr_type) {
          throw new LorravexException("Internal error: " + "!LcOpStandardElements should be supressed for " + "eDOES_NOT_OWN");
        }
        wrapper_cleanup(true);
      }
      finally {
        base.Dispose(false); // Dispose in base class
      }
    }
  }
}
}
