/*
 * Wraps a native LcOpPropertyNode, built from an LcOpState and an optional LcOaPathLink, and
 * exposes its attributes by integer index. Callers can count attributes, map an internal name to
 * an index with FindAttribFromInternalName, and use that index to query editability, internal
 * status, class name or a property vector. Managed arguments are lowered to their native handles,
 * null becoming a null pointer, and native int flags become bools by testing for non-zero.
 */
namespace PelvoTor.clr {
    using System;
    using System.Runtime.InteropServices;

    // declaration of managed wrapper for unmanaged class LcOpPropertyNode
    public class LcOpPropertyNode :
	NWBase
    {
	/// <summary>
	/// Allocates 300 bytes with Module1.@new and constructs in place with no path and show_internal
	/// 0; if the native constructor throws, sinking_3 stays true and the block is freed with
	/// Module1.delete before the exception leaves.
	/// </summary>
	public unsafe LcOpPropertyNode (LcOpState state) : base((ValueType)null)	
	{
	    bool sinking = true;
	    try
	    {
		    global::LcOpPropertyNode*	value = (global::LcOpPropertyNode*) Module1.@new (300u);
		    global::LcOpPropertyNode* result = null;
		    
            bool sinking_3 = true;
            try
            {
                global::LcOpState* _state = null;
                if (state != null)
                    _state = (global::LcOpState*)state.Handle;
                if (value != null)
                    result = NativeMethods.LcOpPropertyNode_Construct(value,_state,null,0);
                sinking_3 = false;
            }
            finally
            {
                if (sinking_3)
                    Module1.delete((void*)value);
            }
			// Marks the wrapper as owning the native object; only after this succeeds is sinking
			// cleared, otherwise the finally disposes the wrapper.
			nwiInit(result, (NWInit.EPtrType.eOWN) ,null);
                sinking = false;
	    }
	    finally
	    { if (sinking)
		    base.Dispose(/*disposing*/true);
	    }
	}
	/// <summary>
	/// Same allocation and failure handling as the one-argument form, with the path handle passed
	/// through and show_internal still 0.
	/// </summary>
	public unsafe LcOpPropertyNode (LcOpState state, LcOaPathLink path) : base((ValueType)null)	
	{
	    bool sinking = true;
	    try
	    {
		    global::LcOpPropertyNode*	value = (global::LcOpPropertyNode*) Module1.@new (300u);
		    global::LcOpPropertyNode* result = null;
		    
            bool sinking_3 = true;
            try
            {
                global::LcOpState* _state = null;
                if (state != null)
                    _state = (global::LcOpState*)state.Handle;
                global::LcOaPathLink* _path = null;
                if (path != null)
                    _path = (global::LcOaPathLink*)path.Handle;
                if (value != null)
                    result = NativeMethods.LcOpPropertyNode_Construct(value,_state,_path,0);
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
	/// <summary>
	/// Passes show_internal to the native constructor as 1 or 0; the two-argument constructor
	/// matches this one with show_internal false.
	/// </summary>
	public unsafe LcOpPropertyNode (LcOpState state, LcOaPathLink path, bool show_internal) : base((ValueType)null)	
	{
	    bool sinking = true;
	    try
	    {
		    global::LcOpPropertyNode*	value = (global::LcOpPropertyNode*) Module1.@new (300u);
		    global::LcOpPropertyNode* result = null;
		    
            bool sinking_3 = true;
            try
            {
                global::LcOpState* _state = null;
                if (state != null)
                    _state = (global::LcOpState*)state.Handle;
                global::LcOaPathLink* _path = null;
                if (path != null)
                    _path = (global::LcOaPathLink*)path.Handle;
                int _show_internal = show_internal ? 1 : 0;
                if (value != null)
                    result = NativeMethods.LcOpPropertyNode_Construct(value,_state,_path,_show_internal);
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
	public LcOpPropertyNode (ValueType init) : base(init) {}
	public static NWBase nwiFactory (ValueType init) { 	return new LcOpPropertyNode (init); }
	public unsafe int GetNumAttribs ()
	{	nwiRuntimeChecks(false);
		return NativeMethods.LcOpPropertyNode_GetNumAttribs(NativePtr);
	}
	public unsafe bool CanEdit (int index)
	{	nwiRuntimeChecks(false);
		// Any non-zero native result counts as editable; index is passed through without a managed
		// range check.
		return true == (!(0 == NativeMethods.LcOpPropertyNode_CanEdit(NativePtr,index)));
	}
	public unsafe int FindAttribFromInternalName (string name)
	{	nwiRuntimeChecks(false);
		global::LcOpPropertyNode* _a = NativePtr;
		// The name is copied to an unmanaged ANSI buffer for the native call; a null name yields a
		// null pointer.
		sbyte* _name = (sbyte*) Marshal.StringToHGlobalAnsi(name);
		// This overload always passes check_item as 1, so it matches the two-argument form with
		// check_item true.
		int result = NativeMethods.LcOpPropertyNode_FindAttribFromInternalName(
		   _a,
		   _name,
		   1);
		// The buffer is released before the index is returned, so no ANSI copy outlives the call.
		Marshal.FreeHGlobal((IntPtr) _name);
		return result;
	}
	public unsafe int FindAttribFromInternalName (string name, bool check_item)
	{	nwiRuntimeChecks(false);
		global::LcOpPropertyNode* _a = NativePtr;
		sbyte* _name = (sbyte*) Marshal.StringToHGlobalAnsi(name);
		int result = NativeMethods.LcOpPropertyNode_FindAttribFromInternalName(
		   _a,
		   _name,
		   check_item ? 1 : 0);
		Marshal.FreeHGlobal((IntPtr) _name);
		return result;
	}
	public unsafe bool IsAttribInternal (int index)
	{	nwiRuntimeChecks(false);
		return true == (!(0 == NativeMethods.LcOpPropertyNode_IsAttribInternal(NativePtr,index)));
	}
	public unsafe string GetAttribClassName (int index)
	{	nwiRuntimeChecks(false);
		// Copies the native null-terminated string into a new managed string.
		return new string(NativeMethods.LcOpPropertyNode_GetAttribClassName(NativePtr,index));
	}
	public unsafe void GetAttribProps (int index, LcOaPropertyVector ret)
	{	nwiRuntimeChecks(false);
		global::LcOaPropertyVector* _ret = null;
		if (ret != null)
		    _ret = (global::LcOaPropertyVector*)ret.Handle;
		// This overload passes include_name as 0, unlike FindAttribFromInternalName, whose short
		// form defaults its flag to 1.
		NativeMethods.LcOpPropertyNode_GetAttribProps(NativePtr,index,_ret,0);
        GC.KeepAlive(this);
	}
	public unsafe void GetAttribProps (int index, LcOaPropertyVector ret, bool include_name)
	{	nwiRuntimeChecks(false);
		global::LcOaPropertyVector* _ret = null;
		if (ret != null)
		    _ret = (global::LcOaPropertyVector*)ret.Handle;
		// include_name becomes 1 or 0; a null ret is sent as a null pointer.
		NativeMethods.LcOpPropertyNode_GetAttribProps(
		   NativePtr,
		   index,
		   _ret,
		   include_name ? 1 : 0);
        GC.KeepAlive(this);
	}
	/// <summary>
	/// Same resolution as the other wrappers: null for a null pointer, manager kept only for
	/// eDOES_NOT_OWN and eREF, and the derived-name lookup tried before the ptr_name fallback.
	/// </summary>
	public static unsafe LcOpPropertyNode nwiCreator(IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type ,IObjectManager manager)
	{
	    global::LcOpPropertyNode*	value = (global::LcOpPropertyNode*) ptr_in.ToPointer();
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
        return (LcOpPropertyNode) result;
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
		return "LcOpPropertyNode";
	}
	protected unsafe global::LcOpPropertyNode* nwiXPtr ()
	{
	    return (global::LcOpPropertyNode*) m_nwi_ptr;
	}
	protected unsafe global::LcOpPropertyNode* NativePtr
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
			throw new LorravexException("Internal error: !LcOpPropertyNode should be supressed for eDOES_NOT_OWN");
		wrapper_cleanup(true);
	}
	
	/// <summary>
	/// Explicit disposal calls wrapper_cleanup(false); finalization throws for eDOES_NOT_OWN
	/// wrappers and otherwise calls wrapper_cleanup(true), with base.Dispose run in finally either
	/// way.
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
