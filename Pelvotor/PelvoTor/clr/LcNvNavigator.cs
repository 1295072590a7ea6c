/*
 * Wraps a native navigator one level below the navigation driver wrapper, adding only its own
 * construction, factory, typed pointer and disposal.
 */
namespace PelvoTor.clr
{
using System;

public class LcNvNavigator : LcNvNavDriver {
  /// <summary>
  /// The chain of null-init base constructors allocates nothing. This one allocates 1056 bytes, the
  /// same size as the driver, constructs them with Module1.daq and owns the result, freeing the
  /// block if daq throws.
  /// </summary>
  public unsafe LcNvNavigator() : base((System.ValueType)null) {
    bool autodispose = false;
    try {
      global::LcNvNavigator* memory = (global::LcNvNavigator*)global::Module1.@new(1056u);
      bool constructed = false;
      global::LcNvNavigator* native_this;
      try {
        native_this = memory != null ? global::Module1.daq(memory) : null;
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

  public LcNvNavigator(System.ValueType init) : base(init) {
  }

  /// <summary>
  /// Hides the driver's factory so that a lookup under this type yields an LcNvNavigator.
  /// </summary>
  public static new NWBase nwiFactory(System.ValueType init) {
    return new LcNvNavigator(init);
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
    return "LcNvNavigator";
  }


  protected new unsafe global::LcNvNavigator* nwiXPtr() {
    return (global::LcNvNavigator *) m_nwi_ptr;
  }
  protected unsafe global::LcNvNavigator *NativePtr { get { return nwiXPtr(); } }


  private void DisposeWrapper() {
    wrapper_cleanup(false);
  }

  private void FinalizeWrapper() {
    if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type) {
      // Finalising a non-owning wrapper throws here, and the finally still runs
      // base.Dispose(false) down through the driver and base wrappers.
      throw new LorravexException("Internal error: !LcNvNavigator should be supressed for eDOES_NOT_OWN");
    } else {
      wrapper_cleanup(true);
    }
  }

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
