/*
 * Holds unit settings in a native object and answers whether a partition's settings differ from
 * them. Both allocating constructors reserve 20 native bytes and run the native constructor, one
 * with no partition and one with the given partition's handle, and the wrapper owns the result.
 * The getters read the stored angular and linear units and formats, plus the LinearFile value,
 * each by passing NativePtr to a native function. A wrapper around an existing native state comes
 * from nwiCreator instead.
 */
using System;
using System.Runtime.InteropServices;
using System.Linq;


namespace PelvoTor.clr {
	public class LcOaUnitState : NWBase {
		public LcOaUnitState()
		: base((System.ValueType)null) {
			try {
				unsafe {
					// Allocation and construction are separate native calls, so a throwing
					// constructor leaves a raw block, which the catch below frees with
					// LcOaUnitState_delete.
					global::LcOaUnitState* nTypedPtr = ((global::LcOaUnitState*)PelvoTorC.LcOaUnitState_new(20));
					global::LcOaUnitState* nConstructed;
					try {
						// A null partition is passed here; if the allocation returned null, null
						// goes on to nwiInit instead.
						nConstructed = (global::LcOaUnitState*)(nTypedPtr!= null ? PelvoTorC.LcOaUnitState_LcOaUnitState(nTypedPtr, null) : null);
					} catch {
						PelvoTorC.LcOaUnitState_delete((void*)nTypedPtr);
						throw;
					}
					nwiInit(nConstructed, NWInit.EPtrType.eOWN, null);
				}
			} catch {
				// Implement contract LcOaUnitState::LcOaUnitState: Destruct base on(partially formed) cs-object being thrown away.
				base.Dispose(true);
				throw;
			}
		} // end ctor LcOaUnitState

	    public LcOaUnitState (LcOaPartition init_part)
	    : base ((System.ValueType) null) {
		    try {
			    unsafe {
				    // A null partition becomes a null native pointer rather than an exception,
				    // which gives the same native call as the parameterless constructor.
				    global::LcOaPartition* init_part_ptr = init_part != null
					                                           ? (global::LcOaPartition*) init_part.Handle
					                                           : null;

				    global::LcOaUnitState* nTypedPtr = ((global::LcOaUnitState*) PelvoTorC.LcOaUnitState_new(20));
				    global::LcOaUnitState* nConstructed;
				    try {
					    nConstructed =
						    (global::LcOaUnitState*) (nTypedPtr != null
							                              ? PelvoTorC.LcOaUnitState_LcOaUnitState(
								                              nTypedPtr, init_part_ptr)
							                              : null);
				    } catch {
					    PelvoTorC.LcOaUnitState_delete((void*) nTypedPtr);
					    throw;
				    }
				    // Ownership is taken only after construction succeeds; any failure before this
				    // point reaches the outer catch, which disposes the base before rethrowing.
				    nwiInit(nConstructed, NWInit.EPtrType.eOWN, null);
			    }
		    } catch {
			    // Implement contract LcOaUnitState::LcOaUnitState: Destruct base on(partially formed) cs-object being thrown away.
			    base.Dispose(true);
			    throw;
		    }
	    } // end ctor LcOaUnitState

	    /// <summary>
	    /// Allocates nothing; the base class takes the init value as given.
	    /// </summary>
	    public LcOaUnitState( System.ValueType init )
		: base( init ) { }
	    public static NWBase nwiFactory( System.ValueType init )
	    {
		    return new LcOaUnitState( init );
	    }

	    // Queries whether or not the currently stored unit settings differ
	    // from those in the supplied partition.  This can be  type of settings
	    // changing or the unit format changing.
	    [return: MarshalAs(UnmanagedType.U1)]
	    public unsafe bool UpdateHasChanged ( LcOaPartition file_part )
	    {

		    nwiRuntimeChecks(false);

		    // Both pointers are gathered before the call; a null file_part becomes a null pointer,
		    // and the comparison itself is done natively.
		    global::LcOaUnitState* loc_this = NativePtr;
		    global::LcOaPartition* loc_file_part = file_part != null
			                                           ? (global::LcOaPartition*) file_part.Handle
			                                           : null;

		    return PelvoTorC.LcOaUnitState_UpdateHasChanged( loc_this, loc_file_part );
	    }

	    // Retrieves the value of the angular unit preference
	    public unsafe LcOaUnit.Angular GetAngular ()
	    {

		    nwiRuntimeChecks(false);

		    // The native integer is cast to the enum without a check, so 0 gives eDEGREES and 1
		    // gives eRADIANS.
		    return (LcOaUnit.Angular) PelvoTorC.LcOaUnitState_GetAngular( NativePtr );
	    }
		
	    // Retrieves the value of the linear unit preference
	    public unsafe LcOaUnit.Linear GetLinear()
	    {

		    nwiRuntimeChecks(false);

		    // As with GetAngular, the integer maps by ordinal, so 0 gives eMETRES.
		    return (LcOaUnit.Linear) PelvoTorC.LcOaUnitState_GetLinear( NativePtr );
	    }
		
	    // Retrieves the value of the angular format preference
	    public unsafe LcOaUnit.AngularDisplayFormat GetAngularFormat()
	    {

		    nwiRuntimeChecks(false);
		    // 0 maps to eFORMAT_ANGULAR_DECIMAL and 1 to eFORMAT_DEGREES_MINUTES_SECONDS.
		    return (LcOaUnit.AngularDisplayFormat) PelvoTorC.LcOaUnitState_GetAngularFormat( NativePtr );
	    }
		
	    // Retrieves the value of the linear format preference
	    public unsafe LcOaUnit.LinearDisplayFormat GetLinearFormat()
	    {

		    nwiRuntimeChecks(false);
		    // Ordinal 1, for example, gives eFORMAT_FEET_INCHES.
		    return (LcOaUnit.LinearDisplayFormat) PelvoTorC.LcOaUnitState_GetLinearFormat( NativePtr );
	    }
		

	    public unsafe LcOaUnit.Linear LinearFile()
		{
		nwiRuntimeChecks(false);
		// Returns a linear unit from the native state through its own native call, separate from
		// the one GetLinear makes.
		return (LcOaUnit.Linear) PelvoTorC.LcOaUnitState_LinearFile(NativePtr); 
		}

	    public static unsafe LcOaUnitState nwiCreator( IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type,
		                                               IObjectManager manager )
	    {
		    global::LcOaUnitState* nTypedPtr = (global::LcOaUnitState*) (IntPtr) ptr_in;
		    if (nTypedPtr == null)
			    return null;

		    switch (ptr_type) {
			    case NWInit.EPtrType.eDOES_NOT_OWN: break;
			    case NWInit.EPtrType.eREF: break;
			    default: manager = null; break;
		    }

		    // Type lookup works as in the other wrappers: the marshalled name first, then the
		    // plain name after the first two bytes of ptr_name, and null if neither has a factory.
		    string typevDesc = "PelvoTor.clr." + PelvoTorC.MarshalString((void*)nTypedPtr, (sbyte*)ptr_name + 2);
		    string typevName = "PelvoTor.clr." + new string((sbyte*)ptr_name + 2);
		    NWInit initEntry;
		    initEntry.m_nwi_ptr = nTypedPtr;
		    initEntry.m_nwi_ptr_type = ptr_type;
		    initEntry.m_nwi_manager = manager;
		    NWBase outObj = FactoryDict.Factory(typevDesc, initEntry);
		    if (outObj == null) {
			    outObj = FactoryDict.Factory(typevName, initEntry);
			    if (outObj == null)
				    return null;
		    }
		    return (LcOaUnitState) outObj;
	    }

	    //=== NWObject overrides ===
	    [return: MarshalAs(UnmanagedType.U1)]
	    public override bool Equals(object obj)  { return false; }

	    //=== NWBase overrides ===
	    public override void nwAssign(object obj) { }
	    public override object nwCopy() { return null; }
	    public override string /*NWName*/ nwType() { return "LcOaUnitState"; }

	    //=== Internal Use ONLY: facilities ===
	    protected unsafe global::LcOaUnitState *  nwiXPtr() { return (global::LcOaUnitState *)m_nwi_ptr; }
	    protected unsafe global::LcOaUnitState *  NativePtr { get { return nwiXPtr(); } }

	    //=== IDisposable ===
	    private void IDisposable_protected() {  wrapper_cleanup((false)); }
	    private void IDisposable_private() {
		    if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
			    throw new LorravexException("Internal error: !LcOaUnitState should be supressed for eDOES_NOT_OWN");
		    wrapper_cleanup((true));
	    }
	    /// <summary>
	    /// Each path runs this class's cleanup and then, through finally, the base Dispose even if
	    /// that cleanup throws; the false path rejects non-owning pointers before cleanup.
	    /// </summary>
	    protected override void  Dispose([MarshalAs(UnmanagedType.U1)] bool protecting_)
	    { if (protecting_) { try { IDisposable_protected(); } finally { base.Dispose(true); } }
	      else			   { try { IDisposable_private();   } finally { base.Dispose(false); } } }
	    //=== End === IDisposable ===

	}
}
