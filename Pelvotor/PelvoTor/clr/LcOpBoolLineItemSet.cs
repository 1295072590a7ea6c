/*
 * Wraps a native LcOpBoolLineItemSet. It allocates an owned native object with default alignment,
 * or wraps an existing pointer through nwiFactory or nwiCreator. Equality compares the native
 * objects through Module1.cwd instead of comparing wrapper references. Size and Add are passed to
 * Module1 after nwiRuntimeChecks. Dispose ends in wrapper_cleanup and the base Dispose.
 */
using System;

namespace PelvoTor.clr
{
  public class LcOpBoolLineItemSet : NWBase
  {

    public LcOpBoolLineItemSet() : base((System.ValueType)null)
    {
      // If allocation, construction or nwiInit throws, initialized stays false and the finally
      // block disposes the wrapper before the exception continues.
      bool initialized = false;
      try
      {
        unsafe
        {
          // Twelve bytes with default alignment; the matching release on failure goes through
          // Module1.delete.
          global::LcOpBoolLineItemSet* memory = (global::LcOpBoolLineItemSet*)Module1.cwe(12u, LcUMemory.Alignment.eDEFAULT);
          global::LcOpBoolLineItemSet* ptr = null;
          bool constructed = false;
          try
          {
            if(memory != null)
              ptr = Module1.diu(memory);
            // constructed is set only after Module1.diu returns, so a throwing constructor leaves
            // it false and the memory is released in the finally below.
            constructed = true;
          }
          finally
          {
            if(!constructed)
              Module1.delete(memory);
          }
          // A null allocation leaves ptr null, and the wrapper is initialized with that null
          // pointer as owned.
          nwiInit(ptr, NWInit.EPtrType.eOWN, null);
        }
        initialized = true;
      }
      finally
      {
        if(!initialized)
          base.Dispose(true);
      }
    }


    /// <summary>
    /// Six codes, 0 through 5, with eVERIFY_OK at 0; any number used for them elsewhere has to
    /// match this table.
    /// </summary>
    public enum VerificationResult : int {
      eVERIFY_INCORRECT_OP = 5,
      eVERIFY_NO_CONDITION = 4,
      eVERIFY_TOO_MANY_CLOSED = 3,
      eVERIFY_TOO_MANY_OPEN = 2,
      eVERIFY_EMPTY = 1,
      eVERIFY_OK = 0
    };

    public LcOpBoolLineItemSet(System.ValueType init): base(init){}

    public static NWBase nwiFactory(System.ValueType init)
    {
      return new LcOpBoolLineItemSet(init);
    }

    public static bool operator ==(LcOpBoolLineItemSet arg1, LcOpBoolLineItemSet arg2) {
      // The casts to object make these null tests use reference comparison instead of calling this
      // operator again. Two nulls are equal; exactly one null is unequal.
      if((object)arg1 == null) { 
        if((object)arg2 == null){
          return(true);
        }else{
          return(false);
        }
      }else{
        if((object)arg2 == null){
          return(false);
        }
        unsafe
        {
          global::LcOpBoolLineItemSet* a;
          a = arg1.nwiXPtr();
          global::LcOpBoolLineItemSet* b;
          b = arg2.nwiXPtr();
          // With both sides non-null, equality is decided by Module1.cwd on the two native
          // pointers. Two separate wrappers can therefore compare equal when the native comparison
          // says so.
          return Module1.cwd(a,b);
        }
      }
    }

    public static bool operator !=(LcOpBoolLineItemSet arg1, LcOpBoolLineItemSet arg2)
    {
      // Defined as the negation of ==, so the null rules and the native comparison apply
      // unchanged.
      return !(arg1 == arg2);
    }

    public int Size()
    {
      nwiRuntimeChecks(false);
      unsafe
      {
        return Module1.diw(NativePtr);
      }
    }

    public void Add(LcOpBoolLineItem item)
    {
      nwiRuntimeChecks(false);
      unsafe {
        // A null item is passed as a null native pointer; otherwise item.Handle is reinterpreted
        // as a native LcOpBoolLineItem pointer. GC.KeepAlive then holds this wrapper alive until
        // Module1.diy has returned.
        Module1.diy(NativePtr, item==null? (global::LcOpBoolLineItem*)0 : (global::LcOpBoolLineItem*)(void*)item.Handle);
        GC.KeepAlive(this); 
      }
    }

    public static unsafe LcOpBoolLineItemSet nwiCreator(System.IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager)
    {
      NWBase Result;
      string name, nameSpaceName;
      string longName;

      global::LcOpBoolLineItemSet* ptr = (global::LcOpBoolLineItemSet*)ptr_in.ToPointer();
      // Null input gives a null wrapper. Below, the manager survives only for eDOES_NOT_OWN and
      // eREF.
      if(ptr == null)
        return null;

      switch (ptr_type)
      {
        case NWInit.EPtrType.eDOES_NOT_OWN:
          break;
        case NWInit.EPtrType.eREF:
          break;
        default:
          manager = null;
          break;
      };

      name = new string(Module1.cxb(ptr, ptr_name+2));

      longName = "PelvoTor.clr.";
      longName = longName + name;

      nameSpaceName = "PelvoTor.clr.";
      name = new string(ptr_name+2);
      nameSpaceName = nameSpaceName + name;
      NWInit init;
      init.m_nwi_ptr = ptr;
      init.m_nwi_ptr_type = ptr_type;
      init.m_nwi_manager = manager;
      Result = FactoryDict.Factory(longName,init);

      // The plain name from ptr_name past its first two bytes is the fallback when the Module1.cxb
      // name finds no factory. If the result is of another type, the final cast throws
      // InvalidCastException.
      if(Result == null) Result = FactoryDict.Factory(nameSpaceName,init);

      if(Result == null)
        return null;
      else
        return (LcOpBoolLineItemSet)Result;
    }

    /// NWBase
    public override bool Equals(object obj)
    {
      return false;
    
    }

    public override void nwAssign(object obj)
    {
    }

    /// NWBase
    public override object nwCopy()
    {
      return null;
    }

    /// NWBase
    public override string nwType()
    {
      return "LcOpBoolLineItemSet";
    }

    protected unsafe global::LcOpBoolLineItemSet* nwiXPtr()
    {
      return (global::LcOpBoolLineItemSet*)m_nwi_ptr;
    }

    protected unsafe global::LcOpBoolLineItemSet* NativePtr
    {
      get
      {
        return (global::LcOpBoolLineItemSet*)m_nwi_ptr;
      }
    }

    private void Destructor()
    {
      wrapper_cleanup(false);
    }

    private void DestructorSuppressed()
    {
      // Reaching cleanup with disposing false on a non-owning wrapper counts as an internal error
      // and throws first.
      if(NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
        throw new LorravexException("Internal error: !LcOpBoolLineItemSet should be supressed for eDOES_NOT_OWN");
      wrapper_cleanup(true);
    }

    protected override void Dispose(bool disposing)
    {
      // Each branch wraps its cleanup in try/finally so base.Dispose always runs after it.
      if (disposing)
        try {Destructor(); }
        finally { base.Dispose(disposing); }
      else
        try {DestructorSuppressed(); }
        finally { base.Dispose(disposing); }
    }
  };
};
