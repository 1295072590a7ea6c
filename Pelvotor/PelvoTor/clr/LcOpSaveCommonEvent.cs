using System;

namespace PelvoTor.clr {
/// <summary>
/// Save event raised around a save; the phase tells whether it fires before or after.
/// </summary>
public class LcOpSaveCommonEvent : LcOpKernelFileEvent {
  public LcOpSaveCommonEvent(ValueType init) : base(init) {
  }
  public new static NWBase nwiFactory(ValueType init) {
    return new LcOpSaveCommonEvent(init);
  }


  /// <summary>
  /// Order must match the native enum, since the value is cast across unchanged: PRE is 0 and POST
  /// is 1.
  /// </summary>
  public enum SaveCommonEventPhase {
    eSAVECOMMON_PHASE_PRE, 
    eSAVECOMMON_PHASE_POST
  };

  /// <summary>
  /// Reads the phase at offset 8, after the file name pointer at +4 from the base event.
  /// </summary>
  unsafe public SaveCommonEventPhase GetPhase() {
    this.nwiRuntimeChecks(false);
    LcOpSaveCommonEvent__SaveCommonEventPhase* t_ret = 
    (LcOpSaveCommonEvent__SaveCommonEventPhase*)
    ((byte*)this.NativePtr+8);
    LcOpSaveCommonEvent__SaveCommonEventPhase ret = 
    (LcOpSaveCommonEvent__SaveCommonEventPhase)(*t_ret);
    return (SaveCommonEventPhase)ret;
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
    return "LcOpSaveCommonEvent";
  }

  protected unsafe global::LcOpSaveCommonEvent* nwiXPtr() {
    return (global::LcOpSaveCommonEvent*)this.m_nwi_ptr;
  }

  protected unsafe global::LcOpSaveCommonEvent* NativePtr {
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
          throw new LorravexException("Internal error: " + "!LcOpSaveCommonEvent should be supressed for " + "eDOES_NOT_OWN");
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
