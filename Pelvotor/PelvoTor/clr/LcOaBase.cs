/*
 * Wraps an existing native object as the root of the LcOa wrapper family. There is no
 * parameterless constructor, so a wrapper comes only from an init value, either through nwiFactory
 * or through nwiCreator. nwiCreator picks a registered wrapper type by name for the pointer.
 */
namespace PelvoTor.clr
{
using System;

public class LcOaBase : NWBase {
  public LcOaBase(System.ValueType init) : base(init) {
  }

  public static NWBase nwiFactory(System.ValueType init) {
    return new LcOaBase(init);
  }

  /// <summary>
  /// A null pointer gives null, and an owned pointer loses its manager. The factory is tried first
  /// with the name built from Module1.cxb, then with the name read from ptr_name past its first two
  /// characters.
  /// </summary>
  public static unsafe LcOaBase nwiCreator(System.IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager) {
    global::LcOaBase* cs_ptr=(global::LcOaBase*)ptr_in.ToPointer();
    if(cs_ptr == null) {
      return null;
    }
    switch (ptr_type) {
      case NWInit.EPtrType.eDOES_NOT_OWN: break;
      case NWInit.EPtrType.eREF: break;
      default: manager = null; break;
    }

    string full_type_name, design_type_name;
    string obj_type_name;
    design_type_name = "PelvoTor.clr.";
    design_type_name += new string(global::Module1.cxb((void*)cs_ptr, ptr_name + 2));
    full_type_name = "PelvoTor.clr.";
    obj_type_name = new string(ptr_name + 2);
    full_type_name += obj_type_name;
    NWInit init;
    init.m_nwi_ptr = (void*)cs_ptr;
    init.m_nwi_ptr_type = ptr_type;
    init.m_nwi_manager = manager;
    NWBase result = FactoryDict.Factory(design_type_name, init);
    if (result == null) {
      result = FactoryDict.Factory(full_type_name, init);
      if (result == null) {
        return null;
      }
    }
    return (LcOaBase) result;
  }


  public override bool Equals(Object obj) {
    return false;
  }

  public override void nwAssign(object obj) {

  }

  public override object nwCopy() {
    return null;
  }

  public override String nwType() {
    return "LcOaBase";
  }


  /// <summary>
  /// Hides the base pointer accessor with a typed one that reinterprets m_nwi_ptr without any
  /// check.
  /// </summary>
  protected new unsafe global::LcOaBase* nwiXPtr() {
    return (global::LcOaBase *) m_nwi_ptr;
  }
  protected unsafe global::LcOaBase *NativePtr { get { return nwiXPtr(); } }


  private void DisposeWrapper() {
    wrapper_cleanup(false);
  }

  private void FinalizeWrapper() {
    if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type) {
      throw new LorravexException("Internal error: !LcOaBase should be supressed for eDOES_NOT_OWN");
    } else {
      wrapper_cleanup(true);
    }
  }

  /// <summary>
  /// Disposal and finalisation each reach the base Dispose through a finally, so it runs even when
  /// cleanup throws.
  /// </summary>
  protected override void Dispose(bool disposing) {
    if (disposing) {
      try {
        DisposeWrapper();
      } finally {
        base.Dispose(true);
      }
    } else {
      try {
        FinalizeWrapper();
      } finally {
        base.Dispose(false);
      }
    }
  }

}

} // End of namespace PelvoTor.clr
