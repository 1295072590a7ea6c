/*
 * Wraps a native object typed cr in an NWBase subclass. The parameterless constructor requests
 * twelve bytes with default alignment through Module1.cwe, zeroes them and owns the result.
 * nwiCreator wraps an existing pointer chosen by name through FactoryDict. The same cr type holds
 * LcOpAnimation's m_frames, whose m_start and m_finish fields GetNumKeyFrames reads.
 */
using System;

namespace PelvoTor.clr
{
  public class LcOpKeyFrameVector : NWBase
  {

    public LcOpKeyFrameVector() : base((System.ValueType)null)
    {
      bool initialized = false;
      try
      {
        unsafe
        {
          cr* ptr = (cr*)Module1.cwe(12u, LcUMemory.Alignment.eDEFAULT);
          if(ptr != null)
          {
            int* words = (int*)ptr;
            // The three 32-bit words span the full twelve bytes, so every field starts at zero;
            // for m_start and m_finish, that makes their difference 0. No native constructor runs,
            // so no rollback step is needed.
            words[0] = 0;
            words[1] = 0;
            words[2] = 0;
          }
          // A null allocation skips the zeroing, and the null pointer reaches nwiInit.
          nwiInit(ptr, NWInit.EPtrType.eOWN, null);
        }
        initialized = true;
      }
      finally
      {
        // Disposes the wrapper when the allocation or nwiInit threw before initialized was set.
        if(!initialized)
          base.Dispose(true);
      }
    }


    public LcOpKeyFrameVector(System.ValueType init): base(init){}

    public static NWBase nwiFactory(System.ValueType init)
    {
      return new LcOpKeyFrameVector(init);
    }

    public static unsafe LcOpKeyFrameVector nwiCreator(System.IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager)
    {
      NWBase Result;
      string name, nameSpaceName;
      string longName;

      cr* ptr = (cr*)ptr_in.ToPointer();
      if(ptr == null)
        return null;

      // Pointer types other than eDOES_NOT_OWN and eREF discard the manager.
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

      // Falls back to the name read directly from ptr_name when the Module1.cxb name finds
      // nothing. If both lookups give null the method returns null; a result of another type makes
      // the cast throw.
      if(Result == null) Result = FactoryDict.Factory(nameSpaceName,init);

      if(Result == null)
        return null;
      else
        return (LcOpKeyFrameVector)Result;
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
      return "LcOpKeyFrameVector";
    }

    protected unsafe cr* nwiXPtr()
    {
      return (cr*)m_nwi_ptr;
    }

    protected unsafe cr* NativePtr
    {
      get
      {
        return (cr*)m_nwi_ptr;
      }
    }

    private void Destructor()
    {
      wrapper_cleanup(false);
    }

    private void DestructorSuppressed()
    {
      // With disposing false, an eDOES_NOT_OWN wrapper throws instead of reaching
      // wrapper_cleanup(true).
      if(NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
        throw new LorravexException("Internal error: !LcOpKeyFrameVector should be supressed for eDOES_NOT_OWN");
      wrapper_cleanup(true);
    }

    protected override void Dispose(bool disposing)
    {
      // Cleanup failures still let base.Dispose run, because each branch calls it in finally.
      if (disposing)
        try {Destructor(); }
        finally { base.Dispose(disposing); }
      else
        try {DestructorSuppressed(); }
        finally { base.Dispose(disposing); }
    }
  };
};
