/*
 * Wraps a native LcOpBoolEval pointer and declares the OpType values that LcOpBoolLineItem passes
 * to and from native code. nwiCreator picks the concrete wrapper class through FactoryDict by type
 * name. Disposal runs wrapper_cleanup and then the base Dispose.
 */
namespace PelvoTor.clr
{
using System;
using PelvoTor.clr;
public class LcOpBoolEval : NWBase {
  public LcOpBoolEval(ValueType init)
  : base (init) {
  }

  public static NWBase nwiFactory(ValueType init) {
    return new LcOpBoolEval(init);
  }

  public static unsafe LcOpBoolEval nwiCreator(IntPtr ptr_in, sbyte* ptr_name,
					       NWInit.EPtrType ptr_type,
					       IObjectManager manager) {
    NWBase wrapper;
    string declaredTypeName;
    string runtimeTypeName;
    string shortName;
    global::LcOpBoolEval* native = (global::LcOpBoolEval*)ptr_in.ToPointer();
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
    // Both names are null-terminated byte strings read from two bytes into ptr_name. For example,
    // a declared short name "LcOpBoolEval" gives the key "PelvoTor.clr.LcOpBoolEval".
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
    // The name taken from Module1.cxb on the native object is tried first. If FactoryDict has no
    // entry for it, the declared name is used. If neither has an entry, null is returned.
    wrapper = FactoryDict.Factory(runtimeTypeName, init);
    if (wrapper == null) {
      wrapper = FactoryDict.Factory(declaredTypeName, init);
      if (wrapper == null) {
	return null;
      }
    }
    return (LcOpBoolEval)wrapper;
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
    return "LcOpBoolEval";
  }

  protected unsafe global::LcOpBoolEval* nwiXPtr() {
    return (global::LcOpBoolEval*)m_nwi_ptr;
  }

  protected unsafe global::LcOpBoolEval* NativePtr
  {
    get {
      return nwiXPtr();
    }
  }

  /// <summary>
  /// These numbers cross to native code by plain cast. SetOperator sends eAND as 0 and eOR as 1. A
  /// native value outside these reads back as an unnamed OpType.
  /// </summary>
  public enum OpType
  {
    eOR = 1,
    eAND = 0,
  }

  private void OnDispose()
  {
    wrapper_cleanup(false);
  }

  private void OnFinalize()
  {
    if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type) {
      throw new LorravexException(
	"Internal error: !LcOpBoolEval should be supressed for eDOES_NOT_OWN");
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
