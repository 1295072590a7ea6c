/*
 * Wraps a native LcOpBoolASTCondition pointer in a managed object that sits under LcOpBoolASTNode.
 * nwiFactory builds it from an init value. nwiRef bumps a native counter. Dispose hands cleanup to
 * wrapper_cleanup and then to the base class.
 */
namespace PelvoTor.clr
{
using System;
using PelvoTor.clr;
public class LcOpBoolASTCondition : LcOpBoolASTNode {
  public LcOpBoolASTCondition(ValueType init)
  : base (init) {
  }

  public static NWBase nwiFactory(ValueType init) {
    return new LcOpBoolASTCondition(init);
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
    return "LcOpBoolASTCondition";
  }

  /// <summary>
  /// Sets the wrapper to eREF and increments the 32-bit int four bytes past the start of the native
  /// object. The address is read through the LcOpBoolRefCountedBase type, and a C# pointer cast
  /// keeps the same address.
  /// </summary>
  protected override unsafe void nwiRef() {
    m_nwi_ptr_type = NWInit.EPtrType.eREF;
    global::LcOpBoolRefCountedBase* @this = (global::LcOpBoolRefCountedBase*)nwiXPtr();
    (*(int*)((byte*)@this + 4))++;
  }

  protected new unsafe global::LcOpBoolASTCondition* nwiXPtr() {
    return (global::LcOpBoolASTCondition*)m_nwi_ptr;
  }

  protected new unsafe global::LcOpBoolASTCondition* NativePtr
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
	"Internal error: !LcOpBoolASTCondition should be supressed for eDOES_NOT_OWN");
    } else {
      wrapper_cleanup(true);
    }
  }

  /// <summary>
  /// The finally blocks run base.Dispose with the same flag even when OnDispose or OnFinalize
  /// throws.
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
