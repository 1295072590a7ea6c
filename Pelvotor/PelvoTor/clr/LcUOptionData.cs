/*
 * Wraps a native LcUOptionData block as a managed NWBase object and reads and writes its fields at
 * fixed byte offsets from NativePtr: a string at 0, a second string at 4, and three int-sized
 * values at 8, 12 and 16. The default constructor asks Module1.cwe for 48 bytes, passes the result
 * through Module1.dsa and registers it through nwiInit as an owned pointer. nwiCreator instead
 * wraps an existing native pointer by looking up a factory by name. Every accessor calls
 * nwiRuntimeChecks before touching native memory, and Dispose sends cleanup to eau or eav
 * depending on the disposing flag.
 */
using System;
using System.Runtime.InteropServices;

namespace PelvoTor.clr
{

public partial class LcUOptionData : NWBase
{
    public unsafe LcUOptionData() : base(null)
    {
        // Set to true only after nwiInit returns, so any exception before that point makes the
        // outer finally dispose the half-built base object.
        bool ilErrFlag__ = false;
        try
        {
            global::System.IntPtr tmpPtr;
            {
                global::LcUOptionData* lcnew = ((global::LcUOptionData*)Module1.cwe(48, LcUMemory.Alignment.Four));
            
                // Both branches below set this to true, so the unwind call in the finally runs
                // only when Module1.dsa throws before the flag is set.
                bool disposeCheck = false;
                try
            
                    {
            
                // A null result from Module1.cwe still reaches nwiInit, as IntPtr.Zero.
                if (lcnew != ((global::LcUOptionData*)null))
            
                    {
                    tmpPtr = ((global::System.IntPtr)Module1.dsa(lcnew));
                    disposeCheck = true;
                    }
                else{tmpPtr = System.IntPtr.Zero;disposeCheck = true;}
            }
                finally
                {
                    if(!disposeCheck)
                    {
                    Module1.___CxxCallUnwindDelDtor((delegate* unmanaged[Cdecl]<void*, void>)(&Module1.cht), lcnew);
                    }
                }
            }
            // eOWN records that this wrapper owns the block it just obtained.
            nwiInit(tmpPtr.ToPointer(), NWInit.EPtrType.eOWN, null);

            ilErrFlag__ = true;
        }
        finally
        {
                if(!ilErrFlag__)
                {
                    base.Dispose(true);
                }
        }
    }
    // The XML stream host this option data is registered with, if any.
    internal IntPtr XmlStreamHostPtr;

    /// <summary>
    /// nwiFactory builds wrappers through this constructor, which allocates no native memory and
    /// hands init straight to the base.
    /// </summary>
    public LcUOptionData(System.ValueType init):base(init)
    {
    }
    public static NWBase nwiFactory(System.ValueType init)
        {
            return new LcUOptionData(init);
        }

    
    public unsafe void SetName([In] [MarshalAs(UnmanagedType.LPStr)] string name)
    {
    
    this.nwiRuntimeChecks(false);
        

        {
            // The name string sits at offset 0, so the base pointer is cast directly to LcUString*
            // for the call below.
            global::LcUOptionData* optionData = this.NativePtr;
            // The managed string is copied into an ANSI buffer on the unmanaged heap, and that
            // buffer is released as soon as Module1.cuw returns.
            sbyte* ansiName = (sbyte*)(void*)Marshal.StringToHGlobalAnsi(name);
            Module1.cuw((global::LcUString *)optionData, ansiName);
            Marshal.FreeHGlobal((IntPtr)(void*)ansiName);}
    

    
    // Keeps the wrapper reachable until the native call has finished using its pointer.
    System.GC.KeepAlive(this);

    
    }
    
    
    
    public unsafe string GetName()
    {
    
    this.nwiRuntimeChecks(false);
        

        // Builds a managed string from the nwiInternalString pointer of the LcUString at offset 0,
        // reading up to its terminating zero.
        return new string((sbyte*)((global::LcUString *)((int*)(void*)this.NativePtr))->nwiInternalString);
    

    
    }
    
    
    
    public unsafe void SetClassName([In] [MarshalAs(UnmanagedType.LPStr)] string name)
    {
    
    this.nwiRuntimeChecks(false);
        

        {
            // The class-name string starts 4 bytes past the name string. Otherwise this follows
            // the same copy, call and free steps as SetName.
            global::LcUString * tmp = (global::LcUString *)((byte*)this.NativePtr+4);
            sbyte* ansiName = (sbyte*)(void*)Marshal.StringToHGlobalAnsi(name);
            Module1.cuw((global::LcUString *)tmp, ansiName);
            Marshal.FreeHGlobal((IntPtr)(void*)ansiName);}
    

    
    System.GC.KeepAlive(this);

    
    }
    
    
    
    public unsafe string GetClassName()
    {
    
    this.nwiRuntimeChecks(false);
        

        return new string((sbyte*)((global::LcUString *)((global::LcUString *)((byte*)this.NativePtr+4)))->nwiInternalString);
    

    
    }
    
    
    
    /// <summary>
    /// The flags are stored as a raw int at offset 8 without any check, so an undefined enum value
    /// is written as it is.
    /// </summary>
    public unsafe void SetFlags([In] LcUOptionSet.Flag flags)
    {
    
    this.nwiRuntimeChecks(false);
        

        ((int*)((byte*)this.NativePtr+8))[0]=(int)flags;
    

    
    System.GC.KeepAlive(this);

    
    }
    
    
    
    public unsafe LcUOptionSet.Flag GetFlags()
    {
    
    this.nwiRuntimeChecks(false);
        

        return (LcUOptionSet.Flag)((int*)((byte*)this.NativePtr+8))[0];
    

    
    }
    
    
    
    /// <summary>
    /// Same storage pattern as SetFlags, using offset 12.
    /// </summary>
    public unsafe void SetUserFlags([In] LcUOptionSet.UserFlag flags)
    {
    
    this.nwiRuntimeChecks(false);
        

        ((int*)((byte*)this.NativePtr+12))[0]=(int)flags;
    

    
    System.GC.KeepAlive(this);

    
    }
    
    
    
    public unsafe LcUOptionSet.UserFlag GetUserFlags()
    {
    
    this.nwiRuntimeChecks(false);
        

        return (LcUOptionSet.UserFlag)((int*)((byte*)this.NativePtr+12))[0];
    

    
    }
    
    
    
    /// <summary>
    /// Same storage pattern as SetFlags, using offset 16.
    /// </summary>
    public unsafe void SetProfile([In] LcUOptionSet.Profile profile)
    {
    
    this.nwiRuntimeChecks(false);
        

        ((int*)((byte*)this.NativePtr+16))[0]=(int)profile;
    

    
    System.GC.KeepAlive(this);

    
    }
    
    
    
    public unsafe LcUOptionSet.Profile GetProfile()
    {
    
    this.nwiRuntimeChecks(false);
        

        return (LcUOptionSet.Profile)((int*)((byte*)this.NativePtr+16))[0];
    

    
    }
    
    
    
    public unsafe void SetValidator([In] LcUOptionValidator validator)
    {
    
    this.nwiRuntimeChecks(false);
        

        global::LcUOptionData* arg1_ = (global::LcUOptionData*)this.NativePtr;
    
        global::LcUOptionValidator* arg2_ =((global::LcUOptionValidator*)null);
        
    // A null validator passes a null native pointer. Otherwise the pointer comes from
    // validator.Handle.
    if(validator!=null){arg2_ =(global::LcUOptionValidator*)((global::System.IntPtr)validator.Handle).ToPointer();}

        Module1.drx((global::LcUOptionData *)arg1_, (global::LcUOptionValidator *)arg2_);
    

    
    System.GC.KeepAlive(this);

    
    }
    
    
    
    public unsafe void SetSubOptions([In] LcUOptionSet sub_options)
    {
    
    this.nwiRuntimeChecks(false);
        

        global::LcUOptionData* arg1_ = (global::LcUOptionData*)this.NativePtr;
    
        global::LcUOptionSet* arg2_ =((global::LcUOptionSet*)null);
        
    // A null sub_options passes a null native pointer, in the same way as SetValidator.
    if(sub_options!=null){arg2_ =(global::LcUOptionSet*)((global::System.IntPtr)sub_options.Handle).ToPointer();}

        Module1.dry((global::LcUOptionData *)arg1_, (global::LcUOptionSet *)arg2_);
    

    
    System.GC.KeepAlive(this);

    
    }
    
    
    public static unsafe LcUOptionData nwiCreator(System.IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager)
    {
        global::LcUOptionData* ptr = (global::LcUOptionData*)ptr_in.ToPointer();
        // A null native pointer produces no wrapper.
        if (ptr == null) return null;

        switch (ptr_type) {
        case NWInit.EPtrType.eDOES_NOT_OWN:
        case NWInit.EPtrType.eREF:
            break;
        default:
            // Ownership of any current wrapper is ignored if ptr_type != eDOES_NOT_OWN or eREF.
            // As we're creating a new wrapper we can safely force manager to null.
            manager = null;
            break;
        }

        // Determine factory name, both new (with invariant fixed) and deprecated (non-invariant).
        string factory_name, new_factory_name;

        // Both names drop the first two chars of ptr_name. For example, if the remaining text is
        // LcUOptionData, the name becomes PelvoTor.clr.LcUOptionData. The first name uses the text
        // returned by Module1.cxb for this pointer.
        new_factory_name = "PelvoTor.clr." + new string(Module1.cxb((void*)ptr, (sbyte*)ptr_name + 2));
        factory_name = "PelvoTor.clr." + new string(ptr_name + 2);

        NWInit init;
        init.m_nwi_ptr = (void*)ptr;
        init.m_nwi_ptr_type = ptr_type;
        init.m_nwi_manager = manager;

        // The name from Module1.cxb is tried first and the plain name only as a fallback. If
        // neither has a factory, the result is null.
        NWBase ptr_wrapper = FactoryDict.Factory(new_factory_name, init);
        if (ptr_wrapper == null) {
            ptr_wrapper = FactoryDict.Factory(factory_name, init);
            if (ptr_wrapper == null) return null;
        }

        // If the factory returns some other NWBase type, this cast throws InvalidCastException.
        return (LcUOptionData)ptr_wrapper;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public override bool Equals(object obj)
    {
        return false;
    }
    
    
    
    public override void nwAssign(object obj)
    {
    }
    
    
    
    public override object nwCopy() {
        return null;
    }
    
    
    
    public override string nwType()
    {

        return "LcUOptionData";

    
    }
    
    
    
    /// <summary>
    /// Reinterprets the untyped m_nwi_ptr. All field accessors go through NativePtr, which calls
    /// this.
    /// </summary>
    protected unsafe global::LcUOptionData* nwiXPtr() { return (global::LcUOptionData*)m_nwi_ptr;}

    protected unsafe global::LcUOptionData* NativePtr { get { return nwiXPtr(); } }

    
    
    /// <summary>
    /// Runs on the disposing path. If a stream host pointer was recorded, this native pointer is
    /// removed from that host before the wrapper is cleaned up.
    /// </summary>
    private unsafe void eau()
    {
    
    
    global::LcUOptionData* my_nwi_ptr =((global::LcUOptionData*)null);
    
    if((this.m_nwi_ptr)!=null){my_nwi_ptr =(global::LcUOptionData*)((global::System.IntPtr)this.m_nwi_ptr).ToPointer();}
    
if((this.XmlStreamHostPtr)!=IntPtr.Zero)

    {

        XmlStreamHost* arg1_ = (XmlStreamHost*)this.XmlStreamHostPtr.ToPointer();

        Module1._nwXmlStreamHostRemove((XmlStreamHost *)arg1_, (global::LcUOptionData *)my_nwi_ptr);
    

    }
    
wrapper_cleanup(false);
    

    }
    
    
    
    /// <summary>
    /// Runs on the finalizer path and refuses eDOES_NOT_OWN wrappers by throwing before any
    /// cleanup.
    /// </summary>
    private unsafe void eav()
    {
    
    
if(NWInit.EPtrType.eDOES_NOT_OWN == this.m_nwi_ptr_type ) 
                            // REMARK: E_CONST/EPtrType.eCONST shares the same cxx ptr, and thus we need to 
                            // allow the eOWN wrapper to be disposed as it owns the internal memory.
    {
        throw new LorravexException("Internal error: !LcUOptionData should be supressed for eDOES_NOT_OWN");
    }

    
wrapper_cleanup(true);
    

    }
    
    
    /// <summary>
    /// base.Dispose sits in a finally block so that base cleanup still runs when eau or eav throws.
    /// </summary>
    protected override void Dispose([In] [MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if(disposing)
        {
        try { eau(); } 
        finally { base.Dispose(true); }
      }
      else
        {
        try { eav(); } 
        finally { base.Dispose(false); }
      }
    
    }
}
}
