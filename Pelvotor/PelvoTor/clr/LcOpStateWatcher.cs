/*
 * Wraps a native LcOpStateWatcher and forwards watch setup to it: BeginWatch ties the watcher to
 * an LcOpState for a set of parts, AddPreWriteWatch and the two AddWatch overloads register parts,
 * events or element classes, and EndWatch is passed straight through as well. The class has no
 * allocating constructor, so a watcher is built from a ValueType init or by nwiCreator resolving
 * an existing native pointer.
 */
namespace PelvoTor.clr {
    using System;

    // declaration of managed wrapper for unmanaged class LcOpStateWatcher
    public class LcOpStateWatcher : 
	NWBase
    {
	public LcOpStateWatcher (ValueType init) : base(init) {}
	public static NWBase nwiFactory (ValueType init) { 	return new LcOpStateWatcher (init); }
	/// <summary>
	/// parts is sent as its raw uint value, so every bit set in the enum reaches native code
	/// unchanged; a null state becomes a null pointer.
	/// </summary>
	public unsafe void BeginWatch (LcOpState state, LcOpPluginEnum.Part parts)
	{	nwiRuntimeChecks(false);
		global::LcOpState* _state = null;
		if (state != null)
		    _state = (global::LcOpState*)state.Handle;
		NativeMethods.LcOpStateWatcher_BeginWatch(NativePtr,_state,(uint) parts);
        GC.KeepAlive(this);
	}
	public unsafe void AddPreWriteWatch (LcOpPluginEnum.Part parts)
	{	nwiRuntimeChecks(false);
		NativeMethods.LcOpStateWatcher_AddPreWriteWatch(NativePtr,(uint) parts);
        GC.KeepAlive(this);
	}
	/// <summary>
	/// Both AddWatch overloads call a native AddWatch with a different pointer type; C# picks the
	/// overload from the argument's static type, so a null variable typed as LcOpStateEvent still
	/// comes here.
	/// </summary>
	public unsafe void AddWatch (LcOpStateEvent event_)
	{	nwiRuntimeChecks(false);
		global::LcOpStateEvent* _event_ = null;
		if (event_ != null)
		    _event_ = (global::LcOpStateEvent*)event_.Handle;
		NativeMethods.LcOpStateWatcher_AddWatch(NativePtr,_event_);
        GC.KeepAlive(this);
	}
	public unsafe void AddWatch (LcOpElementClass el_data)
	{	nwiRuntimeChecks(false);
		global::LcOpElementClass* _el_data = null;
		if (el_data != null)
		    _el_data = (global::LcOpElementClass*)el_data.Handle;
		NativeMethods.LcOpStateWatcher_AddWatch(NativePtr,_el_data);
        GC.KeepAlive(this);
	}
	public unsafe void EndWatch ()
	{	nwiRuntimeChecks(false);
		NativeMethods.LcOpStateWatcher_EndWatch(NativePtr);
        GC.KeepAlive(this);
	}
	/// <summary>
	/// Returns null for a null pointer or when neither the derived name nor the ptr_name fallback
	/// is registered in FactoryDict; manager survives only for eDOES_NOT_OWN and eREF.
	/// </summary>
	public static unsafe LcOpStateWatcher nwiCreator(IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type ,IObjectManager manager)
	{
	    global::LcOpStateWatcher*	value = (global::LcOpStateWatcher*) ptr_in.ToPointer();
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
        return (LcOpStateWatcher) result;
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
		return "LcOpStateWatcher";
	}
	protected unsafe global::LcOpStateWatcher* nwiXPtr ()
	{
	    return (global::LcOpStateWatcher*) m_nwi_ptr;
	}
	protected unsafe global::LcOpStateWatcher* NativePtr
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
			throw new LorravexException("Internal error: !LcOpStateWatcher should be supressed for eDOES_NOT_OWN");
		wrapper_cleanup(true);
	}
	
	/// <summary>
	/// Runs wrapper_cleanup(false) when disposed explicitly and wrapper_cleanup(true) from the
	/// finalizer, which first throws for eDOES_NOT_OWN; base.Dispose follows in finally on both
	/// paths.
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
