using System;

namespace PelvoTor {
namespace clr {

public partial class LcUInt32Vector : NWBase {
  public LcUInt32Vector()
    : base((System.ValueType)null) {
    /* create native pointer. */
    unsafe {
      bool initialized = false;
      try {
        global::LcUInt32Vector * native_pointer = null;
      {
        // This allocates 12 bytes for three 4-byte fields: begin at offset 0, end at offset 4, and
        // a third at offset 8. All three are zeroed, which gives an empty vector with no storage.
        IntPtr mem_0 = Module1.cwe((uint)12, LcUMemory.Alignment.ALIGN_NONE);
        global::LcUInt32Vector * ap_1 = (global::LcUInt32Vector * )mem_0.ToPointer();
        // If allocation fails, native_pointer stays null and the wrapper is initialized with a
        // null pointer instead of throwing.
        if(ap_1 != null) {
          {
  * (int *)((byte *)ap_1 + 0 * 1) = (int)0; *(int *)((byte *)ap_1 + 4 * 1) = (int)0;; *(int *)((byte *)ap_1 + 8 * 1) = (int)0;;
          }

          {
            native_pointer = ap_1;}
        } else {
          native_pointer = null;
        }
      }
        nwiInit(native_pointer, NWInit.EPtrType.eOWN, null);
        initialized = true;
      } finally {
        // If nwiInit throws, initialized is still false, so the base object is disposed before the
        // exception propagates.
        if(!initialized)
          base.Dispose(true);
      }

    }

  }

  /**
      Returns a count of elements in this vector.
   */
  /// <include file='doc/all_gear.xml' path='doc/gear/LUInt32Vector/LUInt32Vector_Size/*' />
  public unsafe int Size() {
    nwiRuntimeChecks(false);
    global::LcUInt32Vector * native_pointer = this.NativePtr;

    // The count is (end − begin) / 4 bytes. For example, begin 1000 and end 1012 give 3 elements,
    // and an empty vector gives 0.
    return (int)(*(int *)((byte *)native_pointer + 4 * 1) - *(int *)((byte *)native_pointer + 0 * 1)) / (int)4;
  }


  /**
      Returns the position of an element with a specified value.
      @param[in] to_find The value of the element to search for
   */
  /// <include file='doc/all_gear.xml' path='doc/gear/LUInt32Vector/LUInt32Vector_Find/*' />
  public unsafe int Find(int to_find) {
    nwiRuntimeChecks(false);

    global::LcUInt32Vector * native_pointer = this.NativePtr;
    // This returns whatever position the native search reports. The wrapper does not interpret it.
    return Module1.dsd(native_pointer, to_find);
  }


  /**
      Returns the element at a specified position in this vector
      @param[in] index The index of the element to be returned from the vector
      @return The element at index index.
   */
  /// <include file='doc/all_gear.xml' path='doc/gear/LUInt32Vector/LUInt32Vector_ItemAt/*' />
  public unsafe int ItemAt(int index) {
    nwiRuntimeChecks(false);

    global::LcUInt32Vector * native_pointer = this.NativePtr;
    // The index goes to the native accessor unchecked.
    return Module1.dse(native_pointer, index);
  }


  /**
      Modifies the container to have the number of elements specified by size.
      Corresponds to vector::resize 

      @param[in] size New vector size
   */
  /// <include file='doc/all_gear.xml' path='doc/gear/LUInt32Vector/LUInt32Vector_SetSize/*' />
  public unsafe void SetSize(int size) {
    nwiRuntimeChecks(false);

    global::LcUInt32Vector * native_pointer = this.NativePtr;
    Module1.dsg(native_pointer, size);

    // KeepAlive keeps this wrapper reachable until the native resize finishes, so the finalizer
    // cannot release the native object mid-call.
    GC.KeepAlive(this);
  }


  /**
      Reserves storage for at least the specified number of elements.

      @param[in] n Minimum capacity for the vector.
   */
  /// <include file='doc/all_gear.xml' path='doc/gear/LUInt32Vector/LUInt32Vector_Reserve/*' />
  public unsafe void Reserve(int n) {
    nwiRuntimeChecks(false);
    global::LcUInt32Vector * native_pointer = this.NativePtr;
    Module1.dsh(native_pointer, n);

    GC.KeepAlive(this);
  }


  /**
      Adds an element with value x to the end of the vector.

      @param[in] x The element to be added to the end of the vector.
   */
  /// <include file='doc/all_gear.xml' path='doc/gear/LUInt32Vector/LUInt32Vector_PushBack/*' />
  public unsafe void PushBack(int x) {
    nwiRuntimeChecks(false);
    global::LcUInt32Vector * native_pointer = this.NativePtr;
    Module1.dsi(native_pointer, x);

    GC.KeepAlive(this);
  }


  /**
      Remove the last element from the vector.
   */
  /// <include file='doc/all_gear.xml' path='doc/gear/LUInt32Vector/LUInt32Vector_PopBack/*' />
  public unsafe void PopBack() {
    nwiRuntimeChecks(false);

    { global::LcUInt32Vector * p__1 = this.NativePtr;
      *(int *)((byte *)p__1 + 4 * 1) =
        *(int *)((byte *)p__1 + 4 * 1) +-4;
    }

    GC.KeepAlive(this);
  }


  /**
      Removes all elements from the vector.
   */
  /// <include file='doc/all_gear.xml' path='doc/gear/LUInt32Vector/LUInt32Vector_Clear/*' />
  public unsafe void Clear() {
    nwiRuntimeChecks(false);

    { global::LcUInt32Vector * p__1 = this.NativePtr;
      *(int *)((byte *)p__1 + 4 * 1) =
        *(int *)((byte *)p__1 + 0 * 1);
    }

    GC.KeepAlive(this);
  }


} // end of LcUInt32Vector
} // namespace clr
} // namespace PelvoTor

///////////////////////////////////////////////////////////////////////////
//
// EXTERNAL
//
///////////////////////////////////////////////////////////////////////////


namespace PelvoTor {
namespace clr {

public partial class LcUInt32Vector : NWBase {

  public LcUInt32Vector(System.ValueType init) : base(init) { }

  public static NWBase nwiFactory(System.ValueType init) { return new LcUInt32Vector(init); }

  static public unsafe LcUInt32Vector nwiCreator(System.IntPtr ptr_in, sbyte * ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager) {
    // A null native pointer yields null and creates no wrapper.
    global::LcUInt32Vector * native_ptr = (global::LcUInt32Vector * )ptr_in.ToPointer();
    if(native_ptr == null)
      return null;

    // As in the registry wrapper, the manager is kept only for eDOES_NOT_OWN and eREF pointers.
    switch(ptr_type) {
    case NWInit.EPtrType.eDOES_NOT_OWN:
    case NWInit.EPtrType.eREF:
      /* supply the passed in manager */
      break;
    default:
      manager = null;
      break;
    }

    string nwtype = new string(Module1.cxb(native_ptr, ptr_name + 2));
    string csharp_name = "PelvoTor.clr." + nwtype;

    string csharp_alt_name = "PelvoTor.clr." + new string(ptr_name + 2);

    NWInit init;
    init.m_nwi_manager = manager;
    init.m_nwi_ptr = native_ptr;
    init.m_nwi_ptr_type = ptr_type;

    NWBase o_ptr = null;
    if(o_ptr == null) {
      // The factory under the name derived from the native object is tried first, and the ptr_name
      // form is the fallback.
      o_ptr = FactoryDict.Factory(csharp_name, init);
    }
    if(o_ptr == null) {
      o_ptr = FactoryDict.Factory(csharp_alt_name, init);
    }

    if(o_ptr == null)
      return null;

    return (LcUInt32Vector)o_ptr;
  }


  /// <summary>
  /// Equals returns true only for this same instance.
  /// </summary>
  public override bool Equals(object obj) { return object.ReferenceEquals(this, obj); }

  /** \brief Copy the given value into this object */
  public override void nwAssign(object obj) {}
  /// <summary>
  /// nwCopy returns null, so the vector cannot be duplicated through this path.
  /// </summary>
  public override object nwCopy() { return null; }
  public override string nwType() {
    return "LcUInt32Vector";
  }

  /** \brief Access the unmanaged pointer */
  protected unsafe global::LcUInt32Vector * nwiXPtr() {
    return (global::LcUInt32Vector * )this.m_nwi_ptr;
  }
  protected unsafe global::LcUInt32Vector * NativePtr {
    get {
      return nwiXPtr();
    }
  }

  void nwiDeleteOwned() {
    this.wrapper_cleanup(false);
  }

  void nwiDetachOwned() {
    if(NWInit.EPtrType.eDOES_NOT_OWN == this.m_nwi_ptr_type) {
       throw new LorravexException("Internal error: !LcUInt32Vector should be supressed for eDOES_NOT_OWN");
    }
    this.wrapper_cleanup(true);
  }

  /// <summary>
  /// Explicit disposal calls wrapper_cleanup(false), while finalization calls
  /// wrapper_cleanup(true), which throws for eDOES_NOT_OWN.
  /// </summary>
  protected override void Dispose(bool disposing) {
    if(disposing) {
      try {
        nwiDeleteOwned();
      } finally {
        base.Dispose(true);
      }
    } else {
      try {
        nwiDetachOwned();
      } finally {
        base.Dispose(false);
      }
    }
  }
} // end of LcUInt32Vector
} // namespace clr
} // namespace PelvoTor
