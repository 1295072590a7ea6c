using System;

namespace PelvoTor.clr {
/// <summary>
/// Event for file updates, with a flag telling whether any file changed.
/// </summary>
public class LcOpUpdateFilesEvent : LcOpStateEvent {
  public LcOpUpdateFilesEvent(ValueType init) : base(init) {
  }
  public new static NWBase nwiFactory(ValueType init) {
    return new LcOpUpdateFilesEvent(init);
  }



  /// <summary>
  /// Reads the 4-byte int flag at offset 4 of the native event; any nonzero value means true.
  /// </summary>
  unsafe public bool AnyFilesUpdated() {
    this.nwiRuntimeChecks(false);
    // The byte pointer cast keeps the full native address on any platform.
    int t_ret = *(int*)((byte*)NativePtr+4);
    return t_ret != 0;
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
    return "LcOpUpdateFilesEvent";
  }

  protected unsafe global::LcOpUpdateFilesEvent* nwiXPtr() {
    return (global::LcOpUpdateFilesEvent*)this.m_nwi_ptr;
  }

  protected unsafe global::LcOpUpdateFilesEvent* NativePtr {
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
          throw new LorravexException("Internal error: " + "!LcOpUpdateFilesEvent should be supressed for " + "eDOES_NOT_OWN");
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
