/*
 * Wraps a small native cq value in a managed object. The parameterless constructor creates and
 * owns its storage. The init constructor and nwiFactory adopt a pointer given to them. nwiCreator
 * turns a raw pointer plus a type name into the right registered wrapper through FactoryDict.
 * Disposal runs wrapper_cleanup and then the base Dispose, on both the explicit and the finalizer
 * path.
 */
namespace PelvoTor.clr
{
using System;
using PelvoTor.clr;
public class LcOpBoolASTNodePtr : NWBase {
  public unsafe LcOpBoolASTNodePtr()
  : base ((ValueType)null) {
    bool constructed = false;
    try {
      // Takes 4 bytes from Module1.@new and writes a zero int into them. If that storage is null,
      // val stays null and nwiInit still runs with it.
      cq* storage = (cq*)Module1.@new(4u);
      cq* val;
      bool nativeConstructed = false;
      try {
	if (storage != null) {
	  *(int*)storage = 0;
	  val = storage;
	  nativeConstructed = true;
	} else {
	  val = null;
	  nativeConstructed = true;
	}
      } finally {
	// Module1.delete runs only if the block throws before nativeConstructed is set; both normal
	// branches set it.
	if (!nativeConstructed) {
	  Module1.delete((void *)storage);
	}
      }
      nwiInit((void *)val, NWInit.EPtrType.eOWN, null);
      constructed = true;
    }
    finally {
      // If nwiInit throws, constructed stays false and the base is disposed so the half-built
      // wrapper is not left open.
      if (!constructed) {
	base.Dispose(true);
      }
    }
  }

  public LcOpBoolASTNodePtr(ValueType init)
  : base (init) {
  }

  public static NWBase nwiFactory(ValueType init) {
    return new LcOpBoolASTNodePtr(init);
  }

  /// <summary>
  /// Returns null for a null pointer. Only eDOES_NOT_OWN and eREF keep the manager. Lookup uses the
  /// Module1.cxb name first and falls back to the name at ptr_name + 2. A wrapper of another type
  /// makes the final cast throw InvalidCastException.
  /// </summary>
  public static unsafe LcOpBoolASTNodePtr nwiCreator(IntPtr ptr_in, sbyte* ptr_name,
						     NWInit.EPtrType ptr_type,
						     IObjectManager manager) {
    NWBase wrapper;
    string declaredTypeName;
    string runtimeTypeName;
    string shortName;
    cq* native = (cq*)ptr_in.ToPointer();
    if (native == null) {
      return null;
    }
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
    wrapper = FactoryDict.Factory(runtimeTypeName, init);
    if (wrapper == null) {
      wrapper = FactoryDict.Factory(declaredTypeName, init);
      if (wrapper == null) {
	return null;
      }
    }
    return (LcOpBoolASTNodePtr)wrapper;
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
    return "LcOpBoolASTNodePtr";
  }

  protected unsafe cq* nwiXPtr() {
    return (cq*)m_nwi_ptr;
  }

  protected unsafe cq* NativePtr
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
	"Internal error: !LcOpBoolASTNodePtr should be supressed for eDOES_NOT_OWN");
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
