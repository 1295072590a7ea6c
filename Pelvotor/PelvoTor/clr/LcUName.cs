/*
 * Wraps a native LcUName structure for managed code. The string constructor creates the native
 * object through LcUNameWrapper and takes ownership of it. The accessors read and write its fields
 * through the stored pointer, converting strings to and from ANSI. nwiCreator builds a managed
 * wrapper around an existing native pointer by looking up a class name in FactoryDict. Dispose
 * picks owned or unowned cleanup from the flag NWBase passes in.
 */
using System;
using System.Runtime.InteropServices;
using PelvoTor;

namespace PelvoTor.clr {
  public partial class LcUName : NWBase {
    public LcUName(string name) : base(null) {
      // constructed stays false if any step throws, so the finally block disposes the partly built
      // base object.
      bool constructed = false;
      try {
      unsafe {
      sbyte *_name = (sbyte *)Marshal.StringToHGlobalAnsi(name).ToPointer();
      global::LcUName* nwi_ptr = (global::LcUName* )LcUNameWrapper.CreateLcUName(1, _name);
      // eOWN marks the native object as owned by this wrapper.
      nwiInit(nwi_ptr, NWInit.EPtrType.eOWN, null);
      Marshal.FreeHGlobal((IntPtr)_name);
      }
      constructed = true;
      }
      finally {if (!constructed) base.Dispose(true);}
    }
    public LcUName(ValueType init) : base(init) { }
    /// <summary>
    /// FactoryDict can build this wrapper from an NWInit value passed as a ValueType, as nwiCreator
    /// does, without naming the concrete type.
    /// </summary>
    public static NWBase nwiFactory(ValueType init) {
      return new LcUName(init);
    }

    public static unsafe bool operator==(LcUName arg1, LcUName arg2) {
      if ((object)arg1==null)
        return (object)arg2==null;

      if ((object)arg2==null)
        return false;

      // Two non-null wrappers count as equal when the native Compare returns any nonzero value.
      return LcUNameWrapper.Compare(arg1.nwiXPtr(), arg2.nwiXPtr())!=0 ;
    }

    public static bool operator!=(LcUName arg1, LcUName arg2) {
      return !(arg1==arg2);
    }

    public unsafe string GetUserNameW() {
      nwiRuntimeChecks(false);
      return new string(LcUNameWrapper.uname_UserNameW(NativePtr));
    }

    public unsafe string GetName() {
      nwiRuntimeChecks(false);
      return new string(LcUNameWrapper.uname_Name(NativePtr));
    }

    public unsafe void SetName(string p_name) {
      nwiRuntimeChecks(false);
      sbyte *__p_name = (sbyte *)Marshal.StringToHGlobalAnsi(p_name).ToPointer();
      LcUNameWrapper.uname_Name_set(NativePtr, __p_name);
      Marshal.FreeHGlobal((IntPtr)__p_name);
      // KeepAlive keeps this wrapper reachable until the native setter has returned.
      GC.KeepAlive(this);
    }

    public unsafe int GetInt() {
      nwiRuntimeChecks(false);
      return LcUNameWrapper.uname_Int(NativePtr);
    }

    //----------------------------
    public static unsafe LcUName nwiCreator(IntPtr ptr_in, sbyte *ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager)  {
      global::LcUName* ptr = (global::LcUName* )ptr_in.ToPointer();
      if(ptr==null)
        return null;

      // Only reference and non-owning pointers keep the caller's manager; for example, an eOWN
      // pointer is wrapped with a null manager.
      switch(ptr_type) {
      case NWInit.EPtrType.eDOES_NOT_OWN:
      case NWInit.EPtrType.eREF:
      break;
      default:
        manager = null;
      break;
      }


      string _match;
      string _class;
      // Both name lookups skip the first two bytes of ptr_name before reading it as a C string.
      unsafe {     _match = new string(LcUNameWrapper.RuntimeClassName(ptr, (sbyte*)((byte *)ptr_name + 2)));
      }

      //If the name is the same as that of the wrapped class, then the C class has been replaced
      //with a derivative, and the replacement name should be used
      string class_name = "PelvoTor.clr." + _match;

      _class = "PelvoTor.clr.";
      _match = new string((sbyte*)((byte *)ptr_name + 2));
       _class = _class + _match;
      NWInit init = new NWInit();
      init.m_nwi_ptr = ptr;
      init.m_nwi_ptr_type = ptr_type;
      init.m_nwi_manager = manager;
      // The runtime class name is tried first, so a derived native type gets its own wrapper. If
      // no factory is registered for it, the name read from ptr_name is tried instead, and null is
      // returned when neither resolves.
      NWBase newObject =  FactoryDict.Factory(class_name, init);
      if (newObject == null) {
        newObject = FactoryDict.Factory(_class, init);
        if (newObject == null)
          return null;
      }
      return (LcUName)newObject;
    }

    public override bool Equals(object obj) {
      //standard expects this for null comparison
      if (null == obj)
        return false;

      //if this same object, then either same type or obj is derived from this type
      if (object.ReferenceEquals(this, obj))
        return true;

      //if not the same type then not equal
      if (this.GetType()!=obj.GetType())
        return false;

      //if both obj reference the same wrapped object then return true
      IntPtr h1 = ((NWBase)obj).Handle;
      IntPtr h2 = Handle;
      if (h1 == h2)
          return true;

      unsafe { return LcUNameWrapper.Compare(nwiXPtr(), (global::LcUName*)((LcUName)obj).Handle.ToPointer())!=0; }
    }

    //----------------------------
    public override void nwAssign(object obj) {
    }

    public override object nwCopy() {
      return null;
    }

    public override string nwType() {
      return "LcUName";
    }

    protected override void nwiRef() {
      // Switching to eREF and incrementing the native m_num_refs count records that this wrapper
      // shares the native object.
      m_nwi_ptr_type = NWInit.EPtrType.eREF;
      unsafe { global::LcUName* ptr = (global::LcUName*)m_nwi_ptr;
        ptr->m_num_refs++;
      }
    }

    //----------------------------
    protected unsafe global::LcUName* nwiXPtr() {
      return (global::LcUName* )m_nwi_ptr;
    }

    protected unsafe global::LcUName* NativePtr {get {
      return nwiXPtr();
    }}

    private void DisposeOwned() {
      wrapper_cleanup(false);
    }

    private void DisposeUnowned() {
      if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type) {
        // A non-owning wrapper reaching the unowned cleanup path is treated as an internal error.
        throw new LorravexException("Internal error: !LcUName should be supressed for eDOES_NOT_OWN");
      }
      wrapper_cleanup(true);
    }

    protected override void Dispose(bool a) {
      // In both branches base.Dispose runs in finally with the same flag, even if the cleanup step
      // throws.
      if (a) {
        try {
        DisposeOwned();
        }
        finally {base.Dispose(true);}
      } else {
        try {
          DisposeUnowned();
        }
        finally {base.Dispose(false);}
      }
    }
  }
}
