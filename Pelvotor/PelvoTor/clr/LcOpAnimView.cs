/*
 * Wraps a native LcOpAnimView pointer held in m_nwi_ptr, giving typed access through NativePtr and
 * a Dispose that picks its cleanup by how it was called. Instances come from the
 * ValueType-initialized constructor, either directly or through nwiFactory.
 */
namespace PelvoTor.clr {
    using System;

    // declaration of managed wrapper for unmanaged class LcOpAnimView
    public class LcOpAnimView :
	LcOpGroupItem
    {
	public LcOpAnimView (ValueType init) : base(init) {}
	public static NWBase nwiFactory (ValueType init) { 	return new LcOpAnimView (init); }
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
		return "LcOpAnimView";
	}
	protected unsafe global::LcOpAnimView* nwiXPtr ()
	{
	    return (global::LcOpAnimView*) m_nwi_ptr;
	}
	protected unsafe global::LcOpAnimView* NativePtr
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
			throw new LorravexException("Internal error: !LcOpAnimView should be supressed for eDOES_NOT_OWN");
		wrapper_cleanup(true);
	}
	
	/// <summary>
	/// The explicit path calls wrapper_cleanup(false), while the finalizer path first throws for
	/// eDOES_NOT_OWN wrappers and then calls wrapper_cleanup(true). In both, finally makes
	/// base.Dispose run even if the cleanup throws.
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
