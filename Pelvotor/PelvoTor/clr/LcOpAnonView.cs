/*
 * Wraps a native LcOpAnonView pointer, and through nwiCreator turns a raw native pointer into the
 * most specific managed wrapper registered in FactoryDict. The lookup first tries a name built
 * from the object itself and then the name passed in, so a wrapper of a derived class can come
 * back typed as LcOpAnonView.
 */
namespace PelvoTor.clr {
    using System;

    // declaration of managed wrapper for unmanaged class LcOpAnonView
    public class LcOpAnonView : NWBase
    {
	public LcOpAnonView (ValueType init) : base(init) {}
	public static NWBase nwiFactory (ValueType init) { 	return new LcOpAnonView (init); }
	/// <summary>
	/// Returns null for a null pointer or when neither name is registered; a registered wrapper
	/// that is not an LcOpAnonView makes the final cast throw InvalidCastException.
	/// </summary>
	public static unsafe LcOpAnonView nwiCreator(IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type ,IObjectManager manager)
	{
	    global::LcOpAnonView*	value = (global::LcOpAnonView*) ptr_in.ToPointer();
        if (value == null) return null;
		NWBase result = null;
        
        switch(ptr_type)
        {
        case NWInit.EPtrType.eDOES_NOT_OWN:
            break;         
        case NWInit.EPtrType.eREF:
            break;
        // Only eDOES_NOT_OWN and eREF keep the caller's manager; any other pointer type builds the
        // wrapper with a null manager.
        default:
            manager = null;
            break;
        }
        
        // The derived key comes from the string Module1.cxb returns for this object, and the
        // fallback key from ptr_name past its first two chars, both prefixed with PelvoTor.clr.;
        // e.g. a ptr_name of "xxFoo" gives the fallback key "PelvoTor.clr.Foo".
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
		return (LcOpAnonView) result;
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
		return "LcOpAnonView";
	}
	protected unsafe global::LcOpAnonView* nwiXPtr ()
	{
	    return (global::LcOpAnonView*) m_nwi_ptr;
	}
	protected unsafe global::LcOpAnonView* NativePtr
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
			throw new LorravexException("Internal error: !LcOpAnonView should be supressed for eDOES_NOT_OWN");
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
