/*
 * Wraps a native object typed cs in an NWBase subclass. The parameterless constructor allocates
 * twelve bytes, zeroes them and takes ownership. nwiCreator wraps an existing pointer chosen by
 * name through FactoryDict. Dispose hands the native side to wrapper_cleanup and then calls the
 * base.
 */
using System;

namespace PelvoTor.clr
{
  public class LcOpAnimationVector : NWBase
  {

    public LcOpAnimationVector() : base((System.ValueType)null)
    {
      bool initialized = false;
      try
      {
        unsafe
        {
          // No native constructor runs here, so there is nothing to roll back; the three 32-bit
          // zero writes cover all twelve requested bytes.
          cs* ptr = (cs*)Module1.@new(12u);
          // When the allocation returns null, the zeroing is skipped and the null pointer is
          // passed to nwiInit as it is.
          if(ptr != null)
          {
            int* words = (int*)ptr;
            words[0] = 0;
            words[1] = 0;
            words[2] = 0;
          }
          nwiInit(ptr, NWInit.EPtrType.eOWN, null);
        }
        initialized = true;
      }
      finally
      {
        // Reached only when nwiInit or the allocation threw, so the partly initialized wrapper is
        // disposed before the exception propagates.
        if(!initialized)
          base.Dispose(true);
      }
    }


    public LcOpAnimationVector(System.ValueType init): base(init){}

    public static NWBase nwiFactory(System.ValueType init)
    {
      return new LcOpAnimationVector(init);
    }

    public static unsafe LcOpAnimationVector nwiCreator(System.IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager)
    {
      NWBase Result;
      string name, nameSpaceName;
      string longName;

      cs* ptr = (cs*)ptr_in.ToPointer();
      // Lookup works as in the other wrappers. A null pointer returns null, and the manager is
      // kept only for eDOES_NOT_OWN and eREF.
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

      // The name built by Module1.cxb is tried first and the plain name from ptr_name second. Only
      // when both give null does the method return null.
      if(Result == null) Result = FactoryDict.Factory(nameSpaceName,init);

      if(Result == null)
        return null;
      else
        return (LcOpAnimationVector)Result;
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
      return "LcOpAnimationVector";
    }

    protected unsafe cs* nwiXPtr()
    {
      return (cs*)m_nwi_ptr;
    }

    protected unsafe cs* NativePtr
    {
      get
      {
        return (cs*)m_nwi_ptr;
      }
    }

    private void Destructor()
    {
      wrapper_cleanup(false);
    }

    private void DestructorSuppressed()
    {
      // With disposing false, a non-owning wrapper throws instead of reaching
      // wrapper_cleanup(true).
      if(NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
        throw new LorravexException("Internal error: !LcOpAnimationVector should be supressed for eDOES_NOT_OWN");
      wrapper_cleanup(true);
    }

    protected override void Dispose(bool disposing)
    {
      // base.Dispose runs in finally on both branches, so base cleanup is not skipped when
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
