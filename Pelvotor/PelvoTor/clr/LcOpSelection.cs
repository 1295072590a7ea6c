/*
 * Wraps a native LcOpSelection, a 12-byte object whose first two ints bound its list of paths. The
 * managed code reads those ints directly to answer emptiness and the path count, and calls native
 * functions for containment tests and for changes such as SelectNone, SelectPathTails,
 * MakeDisjoint, Minimize and RemovePath. The allocating constructor zeroes all three ints itself
 * instead of calling a native constructor, so a new selection starts empty.
 */
namespace PelvoTor.clr {
    using System;

    // declaration of managed wrapper for unmanaged class LcOpSelection
    public class LcOpSelection : 
	NWBase
    {
	public unsafe LcOpSelection () : base((ValueType)null)	
	{
	    bool sinking = true;
	    try
	    {
		    global::LcOpSelection*	value = (global::LcOpSelection*) Module1.@new (12u);
		    global::LcOpSelection* result = null;
		    
            bool sinking_3 = true;
            try
            {
                // Zero-filling the 12 bytes leaves a state for which IsEmptySet and IsNoneSelected
                // return true and GetNumPaths returns 0.
                if (value != null)
                {
                    *((int*) value) = 0;
                    *((int*) ((nint)value + 4)) = 0;
                    *((int*) ((nint)value + 8)) = 0;
                    result = value;
                }
                sinking_3 = false;
            }
            finally
            {
                if (sinking_3)
                    Module1.delete((void*)value);
            }
			nwiInit(result, (NWInit.EPtrType.eOWN) ,null);
                sinking = false;
	    }
	    finally
	    { if (sinking)
		    base.Dispose(/*disposing*/true);
	    }
	}
	public LcOpSelection (ValueType init) : base(init) {}
	public static NWBase nwiFactory (ValueType init) { 	return new LcOpSelection (init); }
	public unsafe bool IsNoneSelected ()
	{	nwiRuntimeChecks(false);
		global::LcOpSelection* _a = NativePtr;
		// Same test as IsEmptySet: the ints at offsets 0 and 4 are equal.
		return true == (*(int*) _a == *(int*) ((nint)_a + 4));
	}
	public unsafe bool IsAllSelected ()
	{	nwiRuntimeChecks(false);
		// The all-selected and path-tail states are queried natively; non-zero means true.
		return true == (!(0 == NativeMethods.LcOpSelection_IsAllSelected(NativePtr)));
	}
	public unsafe bool IsPathTailsSelected ()
	{	nwiRuntimeChecks(false);
		return true == (!(0 == NativeMethods.LcOpSelection_IsPathTailsSelected(NativePtr)));
	}
	public unsafe bool IsContained (LcOaPathLink path)
	{	nwiRuntimeChecks(false);
		global::LcOaPathLink* _path = null;
		if (path != null)
		    _path = (global::LcOaPathLink*)path.Handle;
		// A null path is sent as a null pointer; any non-zero native result means contained.
		bool result = true == (!(0 == NativeMethods.LcOpSelection_IsContained(
		   NativePtr,
		   _path)));
		return result;
	}
	public unsafe bool IsTailContained (LcOaNode tail)
	{	nwiRuntimeChecks(false);
		global::LcOaNode* _tail = null;
		if (tail != null)
		    _tail = (global::LcOaNode*)tail.Handle;
		bool result = true == (!(0 == NativeMethods.LcOpSelection_IsTailContained(
		   NativePtr,
		   _tail)));
		return result;
	}
	public unsafe void SelectNone ()
	{	nwiRuntimeChecks(false);
		NativeMethods.LcOpSelection_SelectNone(NativePtr);
        // GC.KeepAlive keeps the wrapper from being finalized before the native call returns.
        GC.KeepAlive(this);
	}
	public unsafe void SelectPathTails ()
	{	nwiRuntimeChecks(false);
		NativeMethods.LcOpSelection_SelectPathTails(NativePtr);
        GC.KeepAlive(this);
	}
	public unsafe void MakeDisjoint ()
	{	nwiRuntimeChecks(false);
		NativeMethods.LcOpSelection_MakeDisjoint(NativePtr);
        GC.KeepAlive(this);
	}
	public unsafe void Minimize ()
	{	nwiRuntimeChecks(false);
		NativeMethods.LcOpSelection_Minimize(NativePtr);
        GC.KeepAlive(this);
	}
	public unsafe int GetNumPaths ()
	{	nwiRuntimeChecks(false);
		global::LcOpSelection* _a = NativePtr;
		// Subtracts the int at offset 0 from the one at 4 and divides by 4 with a right shift;
		// e.g. 0x1000 and 0x100C give 12 >> 2 = 3 paths, and a freshly zeroed selection gives 0.
		return (*(int*) ((nint)_a + 4) - *(int*) _a) >> 2;
	}
	public unsafe void RemovePath (int i)
	{	nwiRuntimeChecks(false);
		// i is passed straight to native code with no managed bound check.
		NativeMethods.LcOpSelection_RemovePath(NativePtr,i);
        GC.KeepAlive(this);
	}
	public unsafe bool IsEmptySet ()
	{	nwiRuntimeChecks(false);
		global::LcOpSelection* _a = NativePtr;
		// Identical to IsNoneSelected; both read the two ints without calling native code.
		return true == (*(int*) _a == *(int*) ((nint)_a + 4));
	}
	/// <summary>
	/// Resolves a raw pointer to a registered wrapper as in the other classes, returning null for a
	/// null pointer or an unregistered name.
	/// </summary>
	public static unsafe LcOpSelection nwiCreator(IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type ,IObjectManager manager)
	{
	    global::LcOpSelection*	value = (global::LcOpSelection*) ptr_in.ToPointer();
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
        return (LcOpSelection) result;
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
		return "LcOpSelection";
	}
	protected unsafe global::LcOpSelection* nwiXPtr ()
	{
	    return (global::LcOpSelection*) m_nwi_ptr;
	}
	protected unsafe global::LcOpSelection* NativePtr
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
			throw new LorravexException("Internal error: !LcOpSelection should be supressed for eDOES_NOT_OWN");
		wrapper_cleanup(true);
	}
	
	/// <summary>
	/// The cleanup flag differs by path: false when disposed explicitly, true from the finalizer,
	/// which first throws for eDOES_NOT_OWN.
	/// </summary>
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
