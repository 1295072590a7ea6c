/*
 * Exposes a native scene object's user name, class user name and internal class name through two
 * versions of the ISceneBase interface. Both versions are implemented explicitly, and each
 * property forwards to the same three methods. Those methods check the wrapper and copy the native
 * string into a managed one, so both interfaces give the same answers.
 */
namespace PelvoTor.clr
{
using System;
using PelvoTor.api.v0600;
using PelvoTor.api.v0000;

public partial class LcOaSceneBase : LcOaBase, 
      PelvoTor.api.v0600.ISceneBase, 
      PelvoTor.api.v0000.ISceneBase {
    /// <summary>
    /// Because these are explicit implementations, the properties can be reached only through an
    /// interface reference, not on LcOaSceneBase itself.
    /// </summary>
    string PelvoTor.api.v0600.ISceneBase.UserName {
      get { 
        string res = null;
        this.GetSwigUserName(out res);
        return res;
      }
    }
    string PelvoTor.api.v0600.ISceneBase.ClassUserName {
      get { 
        string res = null;
        this.GetSwigClassUserName(out res);
        return res;
      }
    }
    string PelvoTor.api.v0600.ISceneBase.ClassInternalName {
      get { 
        return this.GetSwigClassName();
      }
    }
    string PelvoTor.api.v0000.ISceneBase.UserName {
      get { 
        string res = null;
        this.GetSwigUserName(out res);
        return res;
      }
    }
    string PelvoTor.api.v0000.ISceneBase.ClassUserName {
      get { 
        string res = null;
        this.GetSwigClassUserName(out res);
        return res;
      }
    }
    string PelvoTor.api.v0000.ISceneBase.ClassInternalName {
      get { 
        return this.GetSwigClassName();
      }
    }


  /// <summary>
  /// There is no native allocation here; the wrapper adopts an existing pointer from init.
  /// </summary>
  public LcOaSceneBase(System.ValueType init) : base(init) {
  }

  public static new NWBase nwiFactory(System.ValueType init) {
    return new LcOaSceneBase(init);
  }

  /// <summary>
  /// Returns its result through an out parameter; the interface getters start res at null and hand
  /// back whatever this method sets.
  /// </summary>
  public unsafe void GetSwigUserName(out string res) {
    nwiRuntimeChecks(false);
    res = new string(global::Module1.LcOaSceneBase_GetUserName(this.NativePtr));
  }

  public unsafe void GetSwigClassUserName(out string res) {
    nwiRuntimeChecks(false);
    res = new string(global::Module1.LcOaSceneBase_GetClassUserName(this.NativePtr));
  }

  public unsafe string GetSwigClassName() {
    nwiRuntimeChecks(false);
    // The internal class name comes from Module1.dbx, unlike the two user-name getters, which call
    // named native functions.
    return new string(global::Module1.dbx(this.NativePtr));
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
    return "LcOaSceneBase";
  }


  protected new unsafe global::LcOaSceneBase* nwiXPtr() {
    return (global::LcOaSceneBase *) m_nwi_ptr;
  }
  protected unsafe global::LcOaSceneBase *NativePtr { get { return nwiXPtr(); } }


  private void DisposeWrapper() {
    wrapper_cleanup(false);
  }

  /// <summary>
  /// Finalising a non-owning wrapper throws. Otherwise native cleanup runs, and the finally passes
  /// on to LcOaBase.
  /// </summary>
  private void FinalizeWrapper() {
    if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type) {
      throw new LorravexException("Internal error: !LcOaSceneBase should be supressed for eDOES_NOT_OWN");
    } else {
      wrapper_cleanup(true);
    }
  }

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
