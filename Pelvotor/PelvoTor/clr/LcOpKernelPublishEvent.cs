using System;

namespace PelvoTor.clr {
/// <summary>
/// Publish event carrying the file name and a before or after phase.
/// </summary>
public class LcOpKernelPublishEvent : LcOpKernelFileEvent {
  public LcOpKernelPublishEvent(ValueType init) : base(init) {
  }
  public new static NWBase nwiFactory(ValueType init) {
    return new LcOpKernelPublishEvent(init);
  }


  /// <summary>
  /// Order must mirror the native Phase enum, since the value is cast across unchanged: PRE is 0
  /// and POST is 1.
  /// </summary>
  public enum Phase {
    ePRE_PUBLISH, 
    ePOST_PUBLISH
  };

  /// <summary>
  /// The phase sits at offset 8 of the native event, after the inherited name pointer.
  /// </summary>
  unsafe public Phase GetPhase() {
    this.nwiRuntimeChecks(false);
    LcOpKernelPublishEvent__Phase* t_ret = (LcOpKernelPublishEvent__Phase*)
    ((byte*)this.NativePtr+8);
    LcOpKernelPublishEvent__Phase ret = (LcOpKernelPublishEvent__Phase)(*t_ret);
    return (Phase)ret;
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
    return "LcOpKernelPublishEvent";
  }

  protected unsafe global::LcOpKernelPublishEvent* nwiXPtr() {
    return (global::LcOpKernelPublishEvent*)this.m_nwi_ptr;
  }

  protected unsafe global::LcOpKernelPublishEvent* NativePtr {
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
          throw new LorravexException("Internal error: " + "!LcOpKernelPublishEvent should be supressed for " + "eDOES_NOT_OWN");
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
