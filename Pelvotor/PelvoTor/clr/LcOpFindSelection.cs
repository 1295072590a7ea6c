/*
 * Wraps a native LcOpFindSelection whose fields the managed code reads in place: ints at offsets 0
 * and 4, which Clear hands to LcOpPathList_Erase, and ints at 12 and 16, inside the LcOpSelection
 * that Clear resets. IsImplicit and IsClear compare these fields without a native call, while
 * SelectAll and Clear change the object through native functions.
 */
namespace PelvoTor.clr {
    using System;

    // declaration of managed wrapper for unmanaged class LcOpFindSelection
    public class LcOpFindSelection : 
	NWBase
    {
	/// <summary>
	/// Allocates 24 bytes with Module1.cwe; failure paths free them with Module1.delete.
	/// </summary>
	public unsafe LcOpFindSelection () : base((ValueType)null)	
	{
	    // sinking stays true until nwiInit has succeeded, so any throw before that disposes the
	    // half-built wrapper through base.Dispose(true).
	    bool sinking = true;
	    try
	    {
		    global::LcOpFindSelection*	value = (global::LcOpFindSelection*) Module1.cwe (24u,LcUMemory.Alignment.eDEFAULT);
		    global::LcOpFindSelection* result = null;
		    
            bool sinking_3 = true;
            try
            {
                // If the allocation returned null, the native constructor is skipped and nwiInit
                // receives a null pointer.
                if (value != null)
                    result = NativeMethods.LcOpFindSelection_Construct (value);
                sinking_3 = false;
            }
            finally
            {
                if (sinking_3)
                    Module1.delete ((void*)value);
            }
			nwiInit(result, (NWInit.EPtrType.eOWN) ,null);
                sinking = false;
	    }
	    finally
	    { if (sinking)
		    base.Dispose(/*disposing*/true);
	    }
	}
	public LcOpFindSelection (ValueType init) : base(init) {}
	public static NWBase nwiFactory (ValueType init) { 	return new LcOpFindSelection (init); }
	public unsafe bool IsImplicit ()
	{	nwiRuntimeChecks(false);
		global::LcOpFindSelection* _a = NativePtr;
		// True when the ints at offsets 0 and 4 differ, which is exactly the negation of the first
		// test in IsClear.
		return true == (*(int*) _a != *(int*) ((nint)_a + 4));
	}
	public unsafe bool IsClear ()
	{	nwiRuntimeChecks(false);
		global::LcOpFindSelection* _a = NativePtr;
		// The second comparison is the test LcOpSelection.IsNoneSelected makes on a selection at
		// offset 12; e.g. fields 0:40, 4:40, 12:64, 16:64 give true, and changing offset 4 to 48
		// makes this false and IsImplicit true.
		return *(int*) _a == *(int*) ((nint)_a + 4) && *(int*) ((nint)_a + 12) == *(int*) ((nint)_a + 16);
	}
	public unsafe void SelectAll ()
	{	nwiRuntimeChecks(false);
		NativeMethods.LcOpFindSelection_SelectAll(NativePtr);
        // GC.KeepAlive holds the wrapper reachable until the native call returns, so finalization
        // cannot release the object mid-call.
        GC.KeepAlive(this);
	}
	public unsafe void Clear ()
	{	nwiRuntimeChecks(false);
		global::LcOpFindSelection* _a = NativePtr;
		// Erases the range bounded by the ints at offsets 0 and 4 from the path list at the
		// object's start, then clears the selection embedded at offset 12.
		NativeMethods.LcOpPathList_Erase((global::LcOpPathList*)_a, *(int*) _a,*(int*) ((nint)_a + 4));
		NativeMethods.LcOpSelection_SelectNone((global::LcOpSelection*)((nint)_a + 12));
        GC.KeepAlive(this);
	}
	public static unsafe LcOpFindSelection nwiCreator(IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type ,IObjectManager manager)
	{
	    global::LcOpFindSelection*	value = (global::LcOpFindSelection*) ptr_in.ToPointer();
        if (value == null) return null;
		NWBase result = null;
        switch(ptr_type)
        {
        case NWInit.EPtrType.eDOES_NOT_OWN:
            break;         
        case NWInit.EPtrType.eREF:
            break;
        default:
            manager = null;
            break;
        }
        string name_base = new string(Module1.cxb((void*)value, ptr_name+2));
        string name_derived = "PelvoTor.clr.";
        name_derived += name_base;
        name_base = "PelvoTor.clr.";
        name_base += new string(ptr_name+2);
        NWInit init;
        init.m_nwi_ptr = value;
        init.m_nwi_ptr_type = ptr_type;
        init.m_nwi_manager = manager;
        result = FactoryDict.Factory( name_derived, init);
        if (result == null)
        {
            result = FactoryDict.Factory( name_base, init);
            if (result == null)
            {
                return null;
            }
        }
        return (LcOpFindSelection) result;
	}
	public override bool Equals (object obj)
	{
		return false;
	}
	public override void nwAssign (object obj)
	{
		return;
	}
	public override object nwCopy ()
	{
		return null;
	}
	public override string nwType ()
	{
		return "LcOpFindSelection";
	}
	protected unsafe global::LcOpFindSelection* nwiXPtr ()
	{
	    return (global::LcOpFindSelection*) m_nwi_ptr;
	}
	protected unsafe global::LcOpFindSelection* NativePtr
    {
	    get { return nwiXPtr(); }
	}
	private void __CreateWrapper ()
	{
		wrapper_cleanup(false);
	}
	private void __CreateOwningWrapper ()
	{
		if(m_nwi_ptr_type==NWInit.EPtrType.eDOES_NOT_OWN)
			throw new LorravexException("Internal error: !LcOpFindSelection should be supressed for eDOES_NOT_OWN");
		wrapper_cleanup(true);
	}
	
	protected  override void Dispose(bool disposing)
	{
	    if(disposing)
        {
	        try
		    {
		        __CreateWrapper();
		    }
		    finally
		    {
                base.Dispose(/*disposing*/true);         
		    }
        }
        else
        {
            try
            {
                __CreateOwningWrapper();
            }
            finally
            {
                base.Dispose(/*disposing*/false);         
            }
        }
	}
    }
}
