/*
 * Wraps a native LcOpBoolASTNode pointer as a managed type derived from LcOpBoolRefCountedBase.
 * nwiFactory creates the wrapper from an init value. nwiRef bumps a native counter. Disposal runs
 * wrapper_cleanup before the base class disposes.
 */
namespace PelvoTor.clr
{
using System;
using PelvoTor.clr;
public class LcOpBoolASTNode : LcOpBoolRefCountedBase {
  public LcOpBoolASTNode(ValueType init)
  : base (init) {
  }

  public static NWBase nwiFactory(ValueType init) {
    return new LcOpBoolASTNode(init);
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
    return "LcOpBoolASTNode";
  }

  /// <summary>
  /// Changes the pointer type to eREF, then increments the int at byte offset 4 of the native
  /// object, reached through the LcOpBoolRefCountedBase pointer type.
  /// </summary>
  protected override unsafe void nwiRef() {
    m_nwi_ptr_type = NWInit.EPtrType.eREF;
    global::LcOpBoolRefCountedBase* @this = (global::LcOpBoolRefCountedBase*)nwiXPtr();
    (*(int*)((byte*)@this + 4))++;
  }

  /// <summary>
  /// Hides the base nwiXPtr. The call is not virtual, so base-class code keeps its own pointer
  /// type.
  /// </summary>
  protected new unsafe global::LcOpBoolASTNode* nwiXPtr() {
    return (global::LcOpBoolASTNode*)m_nwi_ptr;
  }

  protected new unsafe global::LcOpBoolASTNode* NativePtr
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
    // On the finalizer path a non-owning wrapper raises an internal error; any other pointer type
    // goes to wrapper_cleanup(true).
    if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type) {
      throw new LorravexException(
	"Internal error: !LcOpBoolASTNode should be supressed for eDOES_NOT_OWN");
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
