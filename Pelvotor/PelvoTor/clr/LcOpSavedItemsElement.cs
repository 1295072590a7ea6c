using System;

namespace PelvoTor.clr {
/// <summary>
/// Base wrapper for elements that keep a list of saved items, such as saved views and selection
/// sets.
/// </summary>
public partial class LcOpSavedItemsElement : LcOpDeltaElement {
  public LcOpSavedItemsElement(ValueType init) : base(init) {
  }
  public new static NWBase nwiFactory(ValueType init) {
    return new LcOpSavedItemsElement(init);
  }



  /// <summary>
  /// Reads the native item list at fixed offsets: the pointer at +16, then begin and end pointers
  /// at +28. The byte distance shifted right by 2 gives the count of 4-byte entries, so begin 100
  /// and end 112 give 3.
  /// </summary>
  unsafe public int GetNum() {
    this.nwiRuntimeChecks(false);
    // These offsets and the int casts of pointers assume a 32-bit native layout; a change there
    // breaks this count.
    int* t_ret = (int*)(*(int*)((int)this.NativePtr+16) + 28);
    return (t_ret[1]-t_ret[0])>>2;
  }

  // Clients should pass in a valid item index to use to identify the class from which
  // to create the path. Pass -1 to create a path of an empty class (contains no items).
  public static unsafe void MakePath(int class_index, 
    LcOpSavedItem item, LcOpElementItemPath path) {
    // A null path or item is passed to native code as a null pointer.
    global::LcOpElementItemPath* o_path = null;
    if (path != null)
      o_path = (global::LcOpElementItemPath*)path.Handle;
    global::LcOpSavedItem* o_item = null;
    if (item != null)
      o_item = (global::LcOpSavedItem*)item.Handle;
    Module1.dfq(class_index, o_item, o_path);
  }





  /// <summary>
  /// The instance form builds the path from this element's own native object.
  /// </summary>
  public unsafe void MakePath(LcOpSavedItem item, LcOpElementItemPath path) {
    this.nwiRuntimeChecks(false);
    global::LcOpSavedItemsElement* t_ret = this.NativePtr;
    global::LcOpElementItemPath* o_path = null;
    if (path != null)
      o_path = (global::LcOpElementItemPath*)path.Handle;
    global::LcOpSavedItem* o_item = null;
    if (item != null)
      o_item = (global::LcOpSavedItem*)item.Handle;
    Module1.dfq(t_ret, o_item, o_path);
    // Keeps this wrapper alive until the native call ends, so it cannot be finalized while its
    // pointer is in use.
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
    return "LcOpSavedItemsElement";
  }

  protected unsafe global::LcOpSavedItemsElement* nwiXPtr() {
    return (global::LcOpSavedItemsElement*)this.m_nwi_ptr;
  }

  protected unsafe global::LcOpSavedItemsElement* NativePtr {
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
          throw new LorravexException("Internal error: " + "!LcOpSavedItemsElement should be supressed for " + "eDOES_NOT_OWN");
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
