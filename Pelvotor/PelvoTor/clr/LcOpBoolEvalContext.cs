/*
 * Wraps a native LcOpBoolEvalContext pointer. nwiCreator maps a raw pointer and type name to a
 * registered wrapper through FactoryDict. nwiFactory builds one straight from an init value.
 * Disposal runs wrapper_cleanup and then the base Dispose.
 */
namespace PelvoTor.clr
{
using System;
using PelvoTor.clr;
public class LcOpBoolEvalContext : NWBase {
  public LcOpBoolEvalContext(ValueType init)
  : base (init) {
  }

  public static NWBase nwiFactory(ValueType init) {
    return new LcOpBoolEvalContext(init);
  }

  public static unsafe LcOpBoolEvalContext nwiCreator(IntPtr ptr_in, sbyte* ptr_name,
						      NWInit.EPtrType ptr_type,
						      IObjectManager manager) {
    NWBase wrapper;
    string declaredTypeName;
    string runtimeTypeName;
    string shortName;
    global::LcOpBoolEvalContext* native = (global::LcOpBoolEvalContext*)ptr_in.ToPointer();
    if (native == null) {
      return null;
    }
    // Only the eDOES_NOT_OWN and eREF pointer types keep the manager passed in; every other type
    // gets a null manager in the init record.
    switch(ptr_type) {
    case NWInit.EPtrType.eDOES_NOT_OWN:
    case NWInit.EPtrType.eREF:
    break;
    default:
    manager = null;
    break;
    }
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
    // The runtime name is tried first and the declared name second. The method returns null only
    // when both lookups fail, and it also returns null for a null ptr_in.
    wrapper = FactoryDict.Factory(runtimeTypeName, init);
    if (wrapper == null) {
      wrapper = FactoryDict.Factory(declaredTypeName, init);
      if (wrapper == null) {
	return null;
      }
    }
    return (LcOpBoolEvalContext)wrapper;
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
    return "LcOpBoolEvalContext";
  }

  protected unsafe global::LcOpBoolEvalContext* nwiXPtr() {
    return (global::LcOpBoolEvalContext*)m_nwi_ptr;
  }

  protected unsafe global::LcOpBoolEvalContext* NativePtr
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
	"Internal error: !LcOpBoolEvalContext should be supressed for eDOES_NOT_OWN");
    } else {
      wrapper_cleanup(true);
    }
  }

  /// <summary>
  /// wrapper_cleanup gets true only on the finalizer path. The base Dispose always follows, even
  /// when the cleanup step throws.
  /// </summary>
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
