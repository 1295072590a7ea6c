namespace PelvoTor.clr
{
using System;
using PelvoTor.clr;
/// <summary>
/// Holds a native pointer slot for an expression node; the parameterless form allocates a 4 byte
/// slot and owns it.
/// </summary>
public class LcOpBoolASTNodePtr : NWBase {
  public unsafe LcOpBoolASTNodePtr()
  : base ((ValueType)null) {
    bool flag = false;
    try {
      cq* temp0 = (cq*)Module1.@new(4u);
      cq* val;
      bool flag2 = false;
      try {
	if (temp0 != null) {
	  *(int*)temp0 = 0;
	  val = temp0;
	  flag2 = true;
	} else {
	  val = null;
	  flag2 = true;
	}
      } finally {
	// Frees the slot if the step above did not finish, keeping the allocation from leaking.
	if (!flag2) {
	  Module1.delete((void *)temp0);
	}
      }
      nwiInit((void *)val, NWInit.EPtrType.eOWN, null);
      flag = true;
    }
    finally {
      // Disposes the base when nwiInit was never reached, so no partial wrapper survives.
      if (!flag) {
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

  public static unsafe LcOpBoolASTNodePtr nwiCreator(IntPtr ptr_in, sbyte* ptr_name,
						     NWInit.EPtrType ptr_type,
						     IObjectManager manager) {
    NWBase x;
    string s;
    string s0;
    string s1;
    cq* obj = (cq*)ptr_in.ToPointer();
    if (obj == null) {
      return null;
    }
    // An owned slot drops the manager; borrowed or reference slots keep it.
    switch(ptr_type) {
    case NWInit.EPtrType.eDOES_NOT_OWN:
    case NWInit.EPtrType.eREF:
    break;
    default:
    manager = null;
    break;
    }
    s1 = new string(Module1.cxb((void *)obj, (sbyte*)(ptr_name + 2)));
    s0 = "PelvoTor.clr.";
    s0 = string.Concat(s0, s1);
    s = "PelvoTor.clr.";
    s1 = new string((sbyte*)(ptr_name + 2));
    s = string.Concat(s, s1);
    NWInit init;
    init.m_nwi_ptr = (void *)obj;
    init.m_nwi_ptr_type = ptr_type;
    init.m_nwi_manager = manager;
    // Runtime name first, declared name second; null when neither is registered.
    x = FactoryDict.Factory(s0, init);
    if (x == null) {
      x = FactoryDict.Factory(s, init);
      if (x == null) {
	return null;
      }
    }
    return (LcOpBoolASTNodePtr)x;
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
      // Non-owning wrappers must be kept from finalization, so reaching here is an internal error.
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
