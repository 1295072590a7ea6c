/*
 * Wraps a native LcOpOptValidItemPathValidator, an LcUOptionValidator. It can be built from an
 * LcOpState, which owns new native storage, or adopt a pointer through the init constructor and
 * nwiFactory. nwiRef bumps a native counter. Disposal runs wrapper_cleanup and then the base
 * Dispose.
 */
namespace PelvoTor.clr
{
using System;
using PelvoTor.clr;
public class LcOpOptValidItemPathValidator : LcUOptionValidator {
  public unsafe LcOpOptValidItemPathValidator(LcOpState state)
  : base ((ValueType)null) {
    bool constructed = false;
    try {
      global::LcOpOptValidItemPathValidator* own_ptr;
      global::LcOpState* statePtr = null;
      // A null state passes a null LcOpState pointer to Module1.dqs. Otherwise the state's Handle
      // is used as the native pointer.
      if (state != null) {
        statePtr = (global::LcOpState*)(void*)state.Handle;
      }
      // Takes 12 bytes at alignment 1 from Module1.cwe, then constructs the validator in them with
      // Module1.dqs and the state pointer.
      own_ptr = (global::LcOpOptValidItemPathValidator*)Module1.cwe(12u, (LcUMemory.Alignment)1);
      global::LcOpOptValidItemPathValidator* val;
      bool nativeConstructed = false;
      try {
        if (own_ptr != null) {
          val = Module1.dqs(own_ptr, statePtr);
          nativeConstructed = true;
        } else {
          val = null;
          nativeConstructed = true;
        }
      } finally {
        // Runs only when Module1.dqs throws. The block then goes to ___CxxCallUnwindDelDtor with
        // Module1.cin.
        if (!nativeConstructed) {
          Module1.___CxxCallUnwindDelDtor((delegate*<void*, void>)(&Module1.cin), (void*)own_ptr);
        }
      }
      nwiInit((void *)val, NWInit.EPtrType.eOWN, null);
      constructed = true;
    }
    finally {
      // If nwiInit or an earlier step throws, the base is disposed before the exception leaves the
      // constructor.
      if (!constructed) {
        base.Dispose(true);
      }
    }
  }

  public LcOpOptValidItemPathValidator(ValueType init)
  : base (init) {
  }

  public static NWBase nwiFactory(ValueType init) {
    return new LcOpOptValidItemPathValidator(init);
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
    return "LcOpOptValidItemPathValidator";
  }

  /// <summary>
  /// Sets eREF and increments the int at byte offset 4, read through the LcUOptionValidator pointer
  /// type.
  /// </summary>
  protected override unsafe void nwiRef() {
    m_nwi_ptr_type = NWInit.EPtrType.eREF;
    global::LcUOptionValidator* @this = (global::LcUOptionValidator*)nwiXPtr();
    (*(int*)((byte*)@this + 4))++;
  }

  protected unsafe global::LcOpOptValidItemPathValidator* nwiXPtr() {
    return (global::LcOpOptValidItemPathValidator*)m_nwi_ptr;
  }

  protected unsafe global::LcOpOptValidItemPathValidator* NativePtr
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
    // A non-owning wrapper reaching the finalizer raises LorravexException; others call
    // wrapper_cleanup(true).
    if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type) {
      throw new LorravexException(
	"Internal error: !LcOpOptValidItemPathValidator should be supressed for eDOES_NOT_OWN");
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
