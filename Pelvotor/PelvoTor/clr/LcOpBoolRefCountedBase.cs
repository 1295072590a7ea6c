/*
 * Wraps a native LcOpBoolRefCountedBase pointer, the base of the AST node wrappers here. nwiRef
 * switches the wrapper to eREF and bumps an int inside the native object. nwiCreator resolves a
 * raw pointer to a registered wrapper by type name. Disposal runs wrapper_cleanup, then the NWBase
 * Dispose.
 */
namespace PelvoTor.clr
{
using System;
using PelvoTor.clr;
public class LcOpBoolRefCountedBase : NWBase {
  public LcOpBoolRefCountedBase(ValueType init)
  : base (init) {
  }

  public static NWBase nwiFactory(ValueType init) {
    return new LcOpBoolRefCountedBase(init);
  }

  public static unsafe LcOpBoolRefCountedBase nwiCreator(IntPtr ptr_in,
							 sbyte* ptr_name,
							 NWInit.EPtrType ptr_type,
							 IObjectManager manager) {
    NWBase wrapper;
    string declaredTypeName;
    string runtimeTypeName;
    string shortName;
    global::LcOpBoolRefCountedBase* native = (global::LcOpBoolRefCountedBase*)ptr_in.ToPointer();
    if (native == null) {
      return null;
    }
    // Only eDOES_NOT_OWN and eREF keep the manager in the init record; every other pointer type
    // sends null.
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
    // The factory is tried with the Module1.cxb name and then with the declared name at ptr_name +
    // 2. The result is null if both fail. A wrapper of another class makes the cast throw
    // InvalidCastException.
    wrapper = FactoryDict.Factory(runtimeTypeName, init);
    if (wrapper == null) {
      wrapper = FactoryDict.Factory(declaredTypeName, init);
      if (wrapper == null) {
	return null;
      }
    }
    return (LcOpBoolRefCountedBase)wrapper;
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
    return "LcOpBoolRefCountedBase";
  }

  /// <summary>
  /// Sets the pointer type to eREF before incrementing the 32-bit int at byte offset 4 of the
  /// native object. Derived wrappers read the same offset through this type.
  /// </summary>
  protected override unsafe void nwiRef() {
    m_nwi_ptr_type = NWInit.EPtrType.eREF;
    global::LcOpBoolRefCountedBase* @this = nwiXPtr();
    (*(int*)((byte*)@this + 4))++;
  }

  protected unsafe global::LcOpBoolRefCountedBase* nwiXPtr() {
    return (global::LcOpBoolRefCountedBase*)m_nwi_ptr;
  }

  protected unsafe global::LcOpBoolRefCountedBase* NativePtr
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
    // The finalizer path throws for a non-owning wrapper and otherwise calls
    // wrapper_cleanup(true); the finally in Dispose still runs base.Dispose(false).
    if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type) {
      throw new LorravexException(
	"Internal error: !LcOpBoolRefCountedBase should be supressed for eDOES_NOT_OWN");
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
