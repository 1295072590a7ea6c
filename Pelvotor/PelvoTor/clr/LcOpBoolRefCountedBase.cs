namespace PelvoTor.clr
{
using System;
using PelvoTor.clr;
/// <summary>
/// Base wrapper for reference counted boolean expression objects; nwiCreator picks the most derived
/// registered wrapper type.
/// </summary>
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
    NWBase x;
    string s;
    string s0;
    string s1;
    global::LcOpBoolRefCountedBase* obj = (global::LcOpBoolRefCountedBase*)ptr_in.ToPointer();
    if (obj == null) {
      return null;
    }
    // Only non-owning and reference pointers keep the object manager; an owned pointer drops it.
    switch(ptr_type) {
    case NWInit.EPtrType.eDOES_NOT_OWN:
    case NWInit.EPtrType.eREF:
    break;
    default:
    manager = null;
    break;
    }
    // The name reported for the native object is tried first, so a derived node gets its own
    // wrapper class.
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
    x = FactoryDict.Factory(s0, init);
    if (x == null) {
      // Falls back to the declared type name; if neither name is registered the result is null
      // rather than an exception.
      x = FactoryDict.Factory(s, init);
      if (x == null) {
	return null;
      }
    }
    return (LcOpBoolRefCountedBase)x;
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
