/*
 * Wraps a native navigation driver as a subclass of the navigation base wrapper, inheriting its
 * editing and speed members and adding only its own construction, factory, typed pointer and
 * disposal.
 */
namespace PelvoTor.clr
{
using System;

public class LcNvNavDriver : LcNvNavBase {
  /// <summary>
  /// The base is built from a null init, so LcNvNavBase allocates nothing. This constructor
  /// allocates 1056 bytes, constructs them with Module1.dap and takes ownership, freeing the block
  /// or disposing on failure as the base class does.
  /// </summary>
  public unsafe LcNvNavDriver() : base((System.ValueType)null) {
    bool autodispose = false;
    try {
      global::LcNvNavDriver* memory = (global::LcNvNavDriver*)global::Module1.@new(1056u);
      bool constructed = false;
      global::LcNvNavDriver* native_this;
      try {
        native_this = memory != null ? global::Module1.dap(memory) : null;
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

  public LcNvNavDriver(System.ValueType init) : base(init) {
  }

  /// <summary>
  /// Hides the base factory so that a factory lookup for this type yields an LcNvNavDriver.
  /// </summary>
  public static new NWBase nwiFactory(System.ValueType init) {
    return new LcNvNavDriver(init);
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
    return "LcNvNavDriver";
  }


  protected new unsafe global::LcNvNavDriver* nwiXPtr() {
    return (global::LcNvNavDriver *) m_nwi_ptr;
  }
  protected unsafe global::LcNvNavDriver *NativePtr { get { return nwiXPtr(); } }


  private void DisposeWrapper() {
    wrapper_cleanup(false);
  }

  private void FinalizeWrapper() {
    if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type) {
      throw new LorravexException("Internal error: !LcNvNavDriver should be supressed for eDOES_NOT_OWN");
    } else {
      wrapper_cleanup(true);
    }
  }

  /// <summary>
  /// The finally passes on to LcNvNavBase's Dispose, which runs its own wrapper cleanup before
  /// reaching NWBase.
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
