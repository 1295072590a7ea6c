/*
 * Wraps a native LcOpOptValidFindSelValidator pointer as a managed LcUOptionValidator. nwiFactory
 * creates it from an init value. nwiRef bumps a native counter. Dispose sends cleanup to
 * wrapper_cleanup before the base class disposes.
 */
namespace PelvoTor.clr
{
using System;
using PelvoTor.clr;
public class LcOpOptValidFindSelValidator : LcUOptionValidator {
  public LcOpOptValidFindSelValidator(ValueType init)
  : base (init) {
  }

  public static NWBase nwiFactory(ValueType init) {
    return new LcOpOptValidFindSelValidator(init);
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
    return "LcOpOptValidFindSelValidator";
  }

  /// <summary>
  /// Switches to eREF and increments the int four bytes into the native object. The pointer is read
  /// as LcUOptionValidator, a pointer cast that keeps the address.
  /// </summary>
  protected override unsafe void nwiRef() {
    m_nwi_ptr_type = NWInit.EPtrType.eREF;
    global::LcUOptionValidator* @this = (global::LcUOptionValidator*)nwiXPtr();
    (*(int*)((byte*)@this + 4))++;
  }

  protected unsafe global::LcOpOptValidFindSelValidator* nwiXPtr() {
    return (global::LcOpOptValidFindSelValidator*)m_nwi_ptr;
  }

  protected unsafe global::LcOpOptValidFindSelValidator* NativePtr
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
	"Internal error: !LcOpOptValidFindSelValidator should be supressed for eDOES_NOT_OWN");
    } else {
      wrapper_cleanup(true);
    }
  }

  /// <summary>
  /// base.Dispose runs in a finally, so it still happens if OnDispose or OnFinalize throws.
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
