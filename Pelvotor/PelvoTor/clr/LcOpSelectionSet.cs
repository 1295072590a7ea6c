/*
 * Wraps a native LcOpSelectionSet pointer on top of LcOpSavedItem, giving typed access to
 * m_nwi_ptr through NativePtr, its nwType name and its own Dispose. Wrappers are created from a
 * ValueType init, directly or through nwiFactory.
 */
namespace PelvoTor.clr {
    using System;

    // declaration of managed wrapper for unmanaged class LcOpSelectionSet
    public class LcOpSelectionSet :
	LcOpSavedItem
    {
	public LcOpSelectionSet (ValueType init) : base(init) {}
	public static NWBase nwiFactory (ValueType init) { 	return new LcOpSelectionSet (init); }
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
		return "LcOpSelectionSet";
	}
	protected unsafe global::LcOpSelectionSet* nwiXPtr ()
	{
	    return (global::LcOpSelectionSet*) m_nwi_ptr;
	}
	protected unsafe global::LcOpSelectionSet* NativePtr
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
			throw new LorravexException("Internal error: !LcOpSelectionSet should be supressed for eDOES_NOT_OWN");
		wrapper_cleanup(true);
	}
	
	/// <summary>
	/// Explicit disposal runs wrapper_cleanup(false); finalization throws if the wrapper is
	/// eDOES_NOT_OWN and otherwise runs wrapper_cleanup(true). The finally blocks make base.Dispose
	/// run even when that cleanup throws.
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
