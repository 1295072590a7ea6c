using System;

namespace PelvoTor.clr {
/// <summary>
/// Wrapper for the element that holds the current animation.
/// </summary>
public partial class LcOpCurrentAnimationElement : LcOpElement {
  public LcOpCurrentAnimationElement(ValueType init) : base(init) {
  }
  public new static NWBase nwiFactory(ValueType init) {
    return new LcOpCurrentAnimationElement(init);
  }

  // Call for custom element name.  This is the name used in Pelvotor settings.
  public static unsafe String GetClassName() {
    // Entry 0 of the native name pair is the settings name and entry 1 the user name.
    return new String(Module1.dna()[0]);
  }

  // Call for custom element user name.  This is the name presented to users.
  public static unsafe String GetClassUserName() {
    return new String(Module1.dna()[1]);
  }

  /// <summary>
  /// Always false, so even a wrapper compared with itself through Equals is unequal.
  /// </summary>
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
    return "LcOpCurrentAnimationElement";
  }

  protected unsafe global::LcOpCurrentAnimationElement* nwiXPtr() {
    return (global::LcOpCurrentAnimationElement*)this.m_nwi_ptr;
  }

  protected unsafe global::LcOpCurrentAnimationElement* NativePtr {
    get { return nwiXPtr(); } 
  }

  /// <summary>
  /// The finalizer path throws if the wrapper does not own its native object; base disposal still
  /// runs in finally.
  /// </summary>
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
          throw new LorravexException("Internal error: " + "!LcOpCurrentAnimationElement should be supressed for " + "eDOES_NOT_OWN");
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
