using System;

namespace PelvoTor.clr {
/// <summary>
/// Base event for file-related core events; it carries the file name.
/// </summary>
public class LcOpKernelFileEvent : LcOpStateEvent {
  public LcOpKernelFileEvent(ValueType init) : base(init) {
  }
  public new static NWBase nwiFactory(ValueType init) {
    return new LcOpKernelFileEvent(init);
  }



  /// <summary>
  /// Reads the char pointer stored at offset 4 of the native event; the string is copied into a
  /// managed String.
  /// </summary>
  unsafe public String GetFilename() {
    this.nwiRuntimeChecks(false);
    // The int read assumes a 32-bit name pointer; the native layout must keep it at +4.
    sbyte* t_ret = (sbyte*)(*(int*)((byte*)this.NativePtr+4));
    String name = new String(t_ret);
    GC.KeepAlive(this);
    return name;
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
    return "LcOpKernelFileEvent";
  }

  protected unsafe global::LcOpKernelFileEvent* nwiXPtr() {
    return (global::LcOpKernelFileEvent*)this.m_nwi_ptr;
  }

  protected unsafe global::LcOpKernelFileEvent* NativePtr {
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
          throw new LorravexException("Internal error: " + "!LcOpKernelFileEvent should be supressed for " + "eDOES_NOT_OWN");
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
