using System;

namespace PelvoTor.clr {
/// <summary>
/// Managed wrapper over the native state watcher; the native object is reached through m_nwi_ptr.
/// </summary>
public partial class LcOpSwigStateWatcher : LcOpStateWatcher {
  public LcOpSwigStateWatcher(ValueType init) : base(init) {
  }
  /// <summary>
  /// Hides the base factory so that the factory lookup builds this type rather than the base
  /// wrapper.
  /// </summary>
  public new static NWBase nwiFactory(ValueType init) {
    return new LcOpSwigStateWatcher(init);
  }

  /// <summary>
  /// Always false, so even a wrapper compared with itself through Equals is unequal; compare
  /// handles where identity matters.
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
    return "LcOpSwigStateWatcher";
  }

  /// <summary>
  /// Reinterprets the stored pointer as this native type; the cast is unchecked, so the pointer
  /// must really point to this native class.
  /// </summary>
  protected unsafe global::LcOpSwigStateWatcher* nwiXPtr() {
    return (global::LcOpSwigStateWatcher*)this.m_nwi_ptr;
  }

  protected unsafe global::LcOpSwigStateWatcher* NativePtr {
    get { return nwiXPtr(); } 
  }

  /// <summary>
  /// With disposing true the wrapper is cleaned without the ownership check; the finalizer path
  /// checks ownership first.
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
          // A finalizer on a wrapper that does not own its native object is treated as an internal
          // error; such wrappers are expected to have finalization suppressed.
          throw new LorravexException("Internal error: " + "!LcOpSwigStateWatcher should be supressed for " + "eDOES_NOT_OWN");
        }
        wrapper_cleanup(true);
      }
      finally {
        // Runs even when the check above throws, so the base class always gets its unmanaged
        // cleanup.
        base.Dispose(false); // Dispose in base class
      }
    }
  }
}
}
