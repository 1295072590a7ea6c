namespace PelvoTor.clr {
using System;
using System.Security.Permissions;
using LcUMemory;


/// <summary>
/// This class is not partial, unlike the other wrappers here.
/// </summary>
[PermissionSet(SecurityAction.Assert, Unrestricted=true)]
public class LcOpStateEvent : NWBase
{
	//## begin LcOpStateEvent.docs preserve=yes
	//## end LcOpStateEvent.docs

	//## begin LcOpStateEvent%3E53E39701BC.initialPublicDeclarations preserve=yes
	//## end LcOpStateEvent%3E53E39701BC.initialPublicDeclarations

	//## Other Methods (stocked)
	public LcOpStateEvent(System.ValueType init) : base(init) {
		//## begin LcOpStateEvent.nwiConstructor preserve=yes
		//## end LcOpStateEvent.nwiConstructor
	}

	/// <summary>
	/// Called through FactoryDict.Factory when a native event pointer is wrapped.
	/// </summary>
	public static NWBase nwiFactory(System.ValueType init) {
		//## begin LcOpStateEvent.nwiFactory preserve=yes
		return new LcOpStateEvent(init);
		//## end LcOpStateEvent.nwiFactory
	}

	/// <summary>
	/// Reads the native name as a null-terminated UTF-16 string; the characters are copied into a
	/// new managed string.
	/// </summary>
	public string GetName() {
		nwiRuntimeChecks(false);
		unsafe {
		//## begin LcOpStateEvent.GetName preserve=yes
		string name = new string((char*)((global::LcOpStateEvent*)NativePtr)->name);
		GC.KeepAlive(this);
		return name;
		//## end LcOpStateEvent.GetName
		}
	}

	/// <summary>
	/// Returns null for a null pointer or an unregistered name.
	/// </summary>
	unsafe public static LcOpStateEvent nwiCreator( IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager) {
		//## begin LcOpStateEvent.nwiCreator preserve=yes
		global::LcOpStateEvent*	nwi_ptr	= (global::LcOpStateEvent*)ptr_in.ToPointer();
		NWBase result;
		if (nwi_ptr == null) {
			return null;
		}
		switch (ptr_type) {
			case NWInit.EPtrType.eDOES_NOT_OWN :
			case NWInit.EPtrType.eREF :
				break;

			default :
				manager	= null;
				break;
		}
		// Only the declared name is looked up; there is no dynamic type name lookup for events.
		string longname = "PelvoTor.clr." + new string(ptr_name + 2);

		NWInit init;
		init.m_nwi_ptr      = nwi_ptr;
		init.m_nwi_ptr_type = ptr_type;
		init.m_nwi_manager  = manager;
		
		// Starts null so that the single factory lookup below always runs.
		result = null;
		if (result == null) {
			result = FactoryDict.Factory(longname, init);
			if (result == null) {
				return null;
			}
		}
		return (LcOpStateEvent)result;
		//## end LcOpStateEvent.nwiCreator
	}

	/// <summary>
	/// Always false.
	/// </summary>
	override public bool Equals(object obj) {
		return false;	//## LcOpStateEvent.Equals preserve=no
	}
	override public void nwAssign(object obj) {
		//## LcOpStateEvent.nwAssign preserve=no
	}
	override public object nwCopy() {
		return null;	//## LcOpStateEvent.nwCopy preserve=no
	}
	override public string nwType() {
		return "LcOpStateEvent";
		//## LcOpStateEvent.nwType preserve=no
	}
	// "nwiXPtr - PtrDecl - Alloc {0} {1} {2}"

	unsafe protected global::LcOpStateEvent* nwiXPtr() { return (global::LcOpStateEvent*)m_nwi_ptr; }
	unsafe protected global::LcOpStateEvent* NativePtr { get { return nwiXPtr(); } }

	// "nwiXfree - PtrDecl - Destruct {0} {1} {2}"
	private void C_nwiXfreeForOWN() {
		wrapper_cleanup(false);
	}
	private void C_nwiXfreeForNotOWN() {
		if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type) {
			// Finalising a non-owning event wrapper is an internal error.
			throw new LorravexException("Internal error: !LcOpStateEvent should be supressed for eDOES_NOT_OWN");
		}
		wrapper_cleanup(true);
	}

	/* Dispose can be called after the AppDomain is unloaded *
	 * or from a finaliser, so beware of accessing various   *
	 * VM or OS services.  Be careful about which branch     *
	 * contains the comments inserted (into the bodies or    *
	 * the preambles).                                      */

	protected override void Dispose(bool disposing) {
		// Owned or not-owned cleanup runs according to disposing, and base.Dispose always runs
		// afterwards.
		if (disposing) {
			try	{ C_nwiXfreeForOWN(); /* code for OWN redirector used */ }
			finally	{ base.Dispose(true); }
			return;
		}
		try	{ C_nwiXfreeForNotOWN(); /* code for NOT_OWN redirector used */ }
		finally	{ base.Dispose(false); }
	}
	//## begin LcOpStateEvent%3E53E39701BC.finalPublicDeclarations preserve=yes
	//## end LcOpStateEvent%3E53E39701BC.finalPublicDeclarations
} // end of LcOpStateEvent
} // end of namespace PelvoTor.clr
