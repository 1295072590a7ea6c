/*
 * Wraps a native LcOpAnimBase object in a managed NWBase subclass so managed code can hold it. The
 * parameterless constructor allocates and constructs a native object that the wrapper owns. The
 * ValueType constructor and nwiFactory instead pass an existing init value straight to the base.
 * nwiCreator turns a raw native pointer and a name into a wrapper by looking the name up in
 * FactoryDict. NativePtr and nwiXPtr reinterpret the base's m_nwi_ptr, and Dispose releases the
 * native side through wrapper_cleanup before the base disposes.
 */
using System;

namespace PelvoTor.clr
{
  public class LcOpAnimBase : NWBase
  {

    public LcOpAnimBase() : base((System.ValueType)null)
    {
      // initialized turns true only after nwiInit returns, so an exception from allocation,
      // construction or nwiInit makes the finally block dispose the half-built wrapper before the
      // exception leaves the constructor.
      bool initialized = false;
      try
      {
        unsafe
        {
          global::LcOpAnimBase* memory = (global::LcOpAnimBase*)Module1.@new(28u);
          global::LcOpAnimBase* ptr = null;
          bool constructed = false;
          // If Module1.ciu throws, constructed stays false and the raw block goes back through
          // Module1.delete. When memory is null no construction runs, ptr stays null, and that
          // null is what nwiInit receives.
          try
          {
            if(memory != null)
              ptr = Module1.ciu(memory);
            constructed = true;
          }
          finally
          {
            if(!constructed)
              Module1.delete(memory);
          }
          // eOWN records that this wrapper owns the native object; the Dispose path reads
          // m_nwi_ptr_type to decide how cleanup may run.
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


    public LcOpAnimBase(System.ValueType init): base(init){}

    public static NWBase nwiFactory(System.ValueType init)
    {
      return new LcOpAnimBase(init);
    }

    public static unsafe LcOpAnimBase nwiCreator(System.IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager)
    {
      NWBase Result;
      string name, nameSpaceName;
      string longName;

      global::LcOpAnimBase* ptr = (global::LcOpAnimBase*)ptr_in.ToPointer();
      // A null pointer yields a null wrapper rather than an exception.
      if(ptr == null)
        return null;

      // Only eDOES_NOT_OWN and eREF keep the caller's manager; any other pointer type, eOWN
      // included, drops it to null.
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

      // Both candidate names read ptr_name from its third byte on. This first one is produced by
      // Module1.cxb together with the native pointer; the second is copied straight from the
      // bytes.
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

      // A null result from the first lookup triggers the second. If both are null, null is
      // returned; otherwise the cast throws InvalidCastException when the factory built an object
      // that is not an LcOpAnimBase.
      if(Result == null) Result = FactoryDict.Factory(nameSpaceName,init);

      if(Result == null)
        return null;
      else
        return (LcOpAnimBase)Result;
    }

    protected override void nwiRef() {
      // Switches the wrapper to reference mode and increments m_ul_ref_count directly in the
      // native object, so the native count and the pointer type change together.
      m_nwi_ptr_type = NWInit.EPtrType.eREF;

      unsafe
      {global::LcOpAnimBase* a = nwiXPtr();
      a[0].m_ul_ref_count++;}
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
      return "LcOpAnimBase";
    }

    protected unsafe global::LcOpAnimBase* nwiXPtr()
    {
      return (global::LcOpAnimBase*)m_nwi_ptr;
    }

    protected unsafe global::LcOpAnimBase* NativePtr
    {
      get
      {
        return (global::LcOpAnimBase*)m_nwi_ptr;
      }
    }

    private void Destructor()
    {
      wrapper_cleanup(false);
    }

    private void DestructorSuppressed()
    {
      // On the disposing == false path an eDOES_NOT_OWN wrapper is treated as an internal error,
      // so it throws before wrapper_cleanup(true) can run.
      if(NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
        throw new LorravexException("Internal error: !LcOpAnimBase should be supressed for eDOES_NOT_OWN");
      wrapper_cleanup(true);
    }

    protected override void Dispose(bool disposing)
    {
      // Both branches call base.Dispose in a finally block, so the base still disposes when
      // Destructor or DestructorSuppressed throws.
      if (disposing)
        try {Destructor(); }
        finally { base.Dispose(disposing); }
      else
        try {DestructorSuppressed(); }
        finally { base.Dispose(disposing); }
    }
  };
};
