/*
 * Wraps an existing native LcOpKeyFrame. Unlike the other wrappers it has no parameterless
 * constructor that allocates a native object, so instances come only from the ValueType
 * constructor, nwiFactory or nwiCreator. The time and the interpolation flag are read and written
 * directly as native fields, m_tick and m_interpolate. nwiCreator picks the wrapper type by name
 * through FactoryDict, and Dispose runs wrapper_cleanup before the base Dispose.
 */
using System;

namespace PelvoTor.clr
{
  /// <summary>
  /// A key frame in an animation at a given time. The interpolation flag describes if
  /// intermediate positions will be interpolated between the previous and this key frame.
  /// </summary>
  public class LcOpKeyFrame : NWBase
  {

    /// <summary>
    /// Hands init unchanged to NWBase; this is also the only route nwiFactory uses.
    /// </summary>
    public LcOpKeyFrame(System.ValueType init): base(init){}

    public static NWBase nwiFactory(System.ValueType init)
    {
      return new LcOpKeyFrame(init);
    }

    public void SetTime(double f)
    {
      nwiRuntimeChecks(false);
      unsafe {
        // The time is written straight into m_tick, with no range or ordering check against other
        // key frames.
        NativePtr->m_tick = f;
        GC.KeepAlive(this); 
      }
    }

    public double GetTime()
    {
      nwiRuntimeChecks(false);
      unsafe
      {
        return NativePtr->m_tick;
      }
    }

    public void SetInterpolate(bool b)
    {
      nwiRuntimeChecks(false);
      unsafe {
        // The flag is kept as an sbyte of 1 or 0. IsInterpolate treats any nonzero byte as true,
        // so a native value of 2 also reads as true.
        NativePtr->m_interpolate = b ? (sbyte)1 : (sbyte)0;
        GC.KeepAlive(this); 
      }
    }

    public bool IsInterpolate()
    {
      nwiRuntimeChecks(false);
      unsafe
      {
        return NativePtr->m_interpolate != 0;
      }
    }

    public static unsafe LcOpKeyFrame nwiCreator(System.IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager)
    {
      NWBase Result;
      string name, nameSpaceName;
      string longName;

      global::LcOpKeyFrame* ptr = (global::LcOpKeyFrame*)ptr_in.ToPointer();
      // A null pointer returns null before any name is read.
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

      // Builds the first candidate from Module1.cxb on the native pointer and ptr_name past its
      // first two bytes; the second candidate copies those bytes directly.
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

      // The second name is tried only when the first lookup gives null. The cast below throws if
      // the factory's object is not an LcOpKeyFrame.
      if(Result == null) Result = FactoryDict.Factory(nameSpaceName,init);

      if(Result == null)
        return null;
      else
        return (LcOpKeyFrame)Result;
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
      return "LcOpKeyFrame";
    }

    protected unsafe global::LcOpKeyFrame* nwiXPtr()
    {
      return (global::LcOpKeyFrame*)m_nwi_ptr;
    }

    protected unsafe global::LcOpKeyFrame* NativePtr
    {
      get
      {
        return (global::LcOpKeyFrame*)m_nwi_ptr;
      }
    }

    private void Destructor()
    {
      wrapper_cleanup(false);
    }

    private void DestructorSuppressed()
    {
      // A non-owning key frame must not be cleaned up on the disposing == false path, so it throws
      // here.
      if(NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
        throw new LorravexException("Internal error: !LcOpKeyFrame should be supressed for eDOES_NOT_OWN");
      wrapper_cleanup(true);
    }

    protected override void Dispose(bool disposing)
    {
      // Both branches call base.Dispose in finally, so the base state is released even if
      // wrapper_cleanup throws.
      if (disposing)
        try {Destructor(); }
        finally { base.Dispose(disposing); }
      else
        try {DestructorSuppressed(); }
        finally { base.Dispose(disposing); }
    }
  };
};
