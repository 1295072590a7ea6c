using System;

namespace PelvoTor.clr {
/// <summary>
/// Wrapper for the element that holds the current selection.
/// </summary>
public class LcOpSelectionElement : LcOpElement {
  public LcOpSelectionElement(ValueType init) : base(init) {
  }
  public new static NWBase nwiFactory(ValueType init) {
    return new LcOpSelectionElement(init);
  }

  // Call for custom element name.  This is the name used in Pelvotor settings.
  public static unsafe String GetClassName() {
    // Entry 0 of the native name pair is the settings name and entry 1 the user name.
    return new String(Module1.dqo()[0]);
  }

  // Call for custom element user name.  This is the name presented to users.
  public static unsafe String GetClassUserName() {
    return new String(Module1.dqo()[1]);
  }



  /// <summary>
  /// Fills the caller's sel object; a null sel reaches native code as a null pointer.
  /// </summary>
  unsafe public void GetFindSelection(LcOpFindSelection sel) {
    this.nwiRuntimeChecks(false);
    global::LcOpSelectionElement* t_ret = this.NativePtr;
    global::LcOpFindSelection* o_sel = null;
    if (sel != null)
      o_sel = (global::LcOpFindSelection*)sel.Handle;
    Module1.dqq(t_ret, o_sel);
    // Keeps this wrapper alive until the native call ends.
    GC.KeepAlive(this);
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
    return "LcOpSelectionElement";
  }

  protected unsafe global::LcOpSelectionElement* nwiXPtr() {
    return (global::LcOpSelectionElement*)this.m_nwi_ptr;
  }

  protected unsafe global::LcOpSelectionElement* NativePtr {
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
          throw new LorravexException("Internal error: " + "!LcOpSelectionElement should be supressed for " + "eDOES_NOT_OWN");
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
