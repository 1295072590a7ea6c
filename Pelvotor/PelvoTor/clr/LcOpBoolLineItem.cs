/*
 * Wraps a native LcOpBoolLineItem. It holds a negation flag, open and closed bracket flags and an
 * optional LcOpBoolEval.OpType operator. Each getter and setter calls nwiRuntimeChecks and then a
 * Module1 function on NativePtr. Static Initialise, Terminate and IsInitialised forward to
 * Module1. The == operator compares the native objects through Module1.cwf, not the wrapper
 * references.
 */
namespace PelvoTor.clr
{
using System;
using PelvoTor.clr;
public class LcOpBoolLineItem : NWBase {
  public unsafe LcOpBoolLineItem()
  : base ((ValueType)null) {
    bool constructed = false;
    try {
      // Gets 12 bytes at alignment 1 from Module1.cwe, then builds the item in them with
      // Module1.dnh. A null block leaves val null.
      global::LcOpBoolLineItem* own_ptr = (global::LcOpBoolLineItem*)Module1.cwe(12u, (LcUMemory.Alignment)1);
      global::LcOpBoolLineItem* val;
      bool nativeConstructed = false;
      try {
	if (own_ptr != null) {
	  val = Module1.dnh(own_ptr);
	  nativeConstructed = true;
	} else {
	  val = null;
	  nativeConstructed = true;
	}
      } finally {
	// If Module1.dnh throws, the block is handed to ___CxxCallUnwindDelDtor with Module1.cis so it
	// is released during unwinding.
	if (!nativeConstructed) {
	  Module1.___CxxCallUnwindDelDtor((delegate*<void*, void>)(&Module1.cis), (void*)own_ptr);
	}
      }
      nwiInit((void *)val, NWInit.EPtrType.eOWN, null);
      constructed = true;
    }
    finally {
      // If anything before nwiInit finishes throws, the base is disposed before the exception
      // leaves the constructor.
      if (!constructed) {
	base.Dispose(true);
      }
    }
  }

  public LcOpBoolLineItem(ValueType init)
  : base (init) {
  }

  public static NWBase nwiFactory(ValueType init) {
    return new LcOpBoolLineItem(init);
  }

  public static void Initialise() {
    Module1.dne();
  }

  public static void Terminate() {
    Module1.dnf();
  }

  /// <summary>
  /// Maps the int from Module1.dng to a bool: 0 gives false, and any other value, such as 1 or -1,
  /// gives true.
  /// </summary>
  public static bool IsInitialised() {
    bool initialised;
    int temp0;
    if (0 == Module1.dng()) {
      temp0 = 0;
      initialised = (temp0 != 0);
    } else {
      temp0 = 1;
      initialised = (temp0 != 0);
    }
    return initialised;
  }

  /// <summary>
  /// The object casts avoid calling this operator again. Two nulls compare equal and one null
  /// compares unequal. Two non-null wrappers compare through Module1.cwf on their native pointers.
  /// </summary>
  public static unsafe bool operator==(LcOpBoolLineItem arg1, LcOpBoolLineItem arg2) {
    bool equal;
    if ((object)arg1 == null) {
      equal = ((object)arg2 == null);
    } else if ((object)arg2 == null) {
      equal = false;
    } else {
      equal = Module1.cwf(arg1.nwiXPtr(),arg2.nwiXPtr());
    }
    return equal;
  }

  public static bool operator!=(LcOpBoolLineItem arg1, LcOpBoolLineItem arg2) {
    return !(arg1 == arg2);
  }

  public unsafe bool IsNegated() {
    nwiRuntimeChecks(false);
    return Module1.dnj(NativePtr);
  }

  public unsafe bool HasOpenBracket() {
    nwiRuntimeChecks(false);
    return Module1.dnk(NativePtr);
  }

  public unsafe bool HasClosedBracket() {
    nwiRuntimeChecks(false);
    return Module1.dnl(NativePtr);
  }

  public unsafe bool HasOperator() {
    nwiRuntimeChecks(false);
    return Module1.dnm(NativePtr);
  }

  /// <summary>
  /// GC.KeepAlive keeps the wrapper alive until the native call returns. Without it the wrapper
  /// could be finalized during the call and its native object cleaned up.
  /// </summary>
  public unsafe void SetNegated(bool b) {
    nwiRuntimeChecks(false);
    Module1.dnn(NativePtr, b);
    GC.KeepAlive(this);
  }

  public unsafe void SetOpenBracket(bool b) {
    nwiRuntimeChecks(false);
    Module1.dno(NativePtr, b);
    GC.KeepAlive(this);
  }

  public unsafe void SetClosedBracket(bool b) {
    nwiRuntimeChecks(false);
    Module1.dnp(NativePtr, b);
    GC.KeepAlive(this);
  }

  /// <summary>
  /// The enum is cast by number. eAND arrives in native code as 0 and eOR as 1.
  /// </summary>
  public unsafe void SetOperator(LcOpBoolEval.OpType op) {
    nwiRuntimeChecks(false);
    Module1.dnq(NativePtr, (global::LcOpBoolEval.OpType)op);
    GC.KeepAlive(this);
  }

  /// <summary>
  /// The native result is cast back by number, so a value other than 0 or 1 comes back as an
  /// unnamed OpType.
  /// </summary>
  public unsafe LcOpBoolEval.OpType GetOperator() {
    nwiRuntimeChecks(false);
    return (LcOpBoolEval.OpType)Module1.dnr(NativePtr);
  }

  public unsafe void ClearOperator() {
    nwiRuntimeChecks(false);
    Module1.dns(NativePtr);
    GC.KeepAlive(this);
  }

  public static unsafe LcOpBoolLineItem nwiCreator(IntPtr ptr_in, sbyte* ptr_name,
						   NWInit.EPtrType ptr_type,
						   IObjectManager manager) {
    NWBase wrapper;
    string declaredTypeName;
    string runtimeTypeName;
    string shortName;
    global::LcOpBoolLineItem* native = (global::LcOpBoolLineItem*)ptr_in.ToPointer();
    if (native == null) {
      return null;
    }
    // Owning pointer types drop the manager; eDOES_NOT_OWN and eREF pass it on to the factory.
    switch(ptr_type) {
    case NWInit.EPtrType.eDOES_NOT_OWN:
    case NWInit.EPtrType.eREF:
    break;
    default:
    manager = null;
    break;
    }
    // The first name comes from Module1.cxb on the native object and is tried first. The name
    // stored at ptr_name + 2 is the fallback, and null is returned if neither is registered.
    shortName = new string(Module1.cxb((void *)native, (sbyte*)(ptr_name + 2)));
    runtimeTypeName = "PelvoTor.clr.";
    runtimeTypeName = string.Concat(runtimeTypeName, shortName);
    declaredTypeName = "PelvoTor.clr.";
    shortName = new string((sbyte*)(ptr_name + 2));
    declaredTypeName = string.Concat(declaredTypeName, shortName);
    NWInit init;
    init.m_nwi_ptr = (void *)native;
    init.m_nwi_ptr_type = ptr_type;
    init.m_nwi_manager = manager;
    wrapper = FactoryDict.Factory(runtimeTypeName, init);
    if (wrapper == null) {
      wrapper = FactoryDict.Factory(declaredTypeName, init);
      if (wrapper == null) {
	return null;
      }
    }
    return (LcOpBoolLineItem)wrapper;
  }

  public override bool Equals(object obj) {
    return false;
  }

  public override void nwAssign(object obj) {
  }

  public override object nwCopy() {
    return null;
  }

  public override string nwType() {
    return "LcOpBoolLineItem";
  }

  protected unsafe global::LcOpBoolLineItem* nwiXPtr() {
    return (global::LcOpBoolLineItem*)m_nwi_ptr;
  }

  protected unsafe global::LcOpBoolLineItem* NativePtr
  {
    get {
      return nwiXPtr();
    }
  }

  private void OnDispose()
  {
    wrapper_cleanup(false);
  }

  private void OnFinalize()
  {
    if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type) {
      throw new LorravexException(
	"Internal error: !LcOpBoolLineItem should be supressed for eDOES_NOT_OWN");
    } else {
      wrapper_cleanup(true);
    }
  }

  protected override void Dispose(bool disposing)
  {
    unchecked {
      if (disposing) {
	try {
	  OnDispose();
	}
	finally {
	  base.Dispose(true);
	}
      } else {
	try {
	  OnFinalize();
	}
	finally {
	  base.Dispose(false);
	}
      }
    }
  }
}
}
