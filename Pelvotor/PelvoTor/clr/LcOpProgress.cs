namespace PelvoTor.clr {
using System;
using System.Security.Permissions;
using LcUMemory;


[PermissionSet(SecurityAction.Assert, Unrestricted=true)]
public partial class LcOpProgress : NWBase
{
	//## begin LcOpProgress.docs preserve=yes
	//## end LcOpProgress.docs

	//## begin LcOpProgress%3E385C950325.initialPublicDeclarations preserve=yes
	//## end LcOpProgress%3E385C950325.initialPublicDeclarations

	//## Other Methods (stocked)
	public LcOpProgress(System.ValueType init) : base(init) {
		//## begin LcOpProgress.nwiConstructor preserve=yes
		//## end LcOpProgress.nwiConstructor
	}

	/// <summary>
	/// Called through FactoryDict.Factory when a native progress pointer is wrapped.
	/// </summary>
	public static NWBase nwiFactory(System.ValueType init) {
		//## begin LcOpProgress.nwiFactory preserve=yes
		return new LcOpProgress(init);
		//## end LcOpProgress.nwiFactory
	}

	/// <summary>
	/// Progress wrappers exist only over native pointers. Null pointers and unregistered names
	/// yield null.
	/// </summary>
	unsafe public static LcOpProgress nwiCreator( IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager) {
		//## begin LcOpProgress.nwiCreator preserve=yes
		global::LcOpProgress*	nwi_ptr	= (global::LcOpProgress*)ptr_in.ToPointer();
		NWBase result;
		if (nwi_ptr == null) {
			return null;
		}
		// Only eDOES_NOT_OWN and eREF pointers keep the object manager.
		switch (ptr_type) {
			case NWInit.EPtrType.eDOES_NOT_OWN :
			case NWInit.EPtrType.eREF :
				break;

			default :
				manager	= null;
				break;
		}
		// The dynamic native type name is tried first, then the declared name.
		string shortname = new string(Module1.cxb(nwi_ptr, ptr_name + 2));
		string longname = "PelvoTor.clr." + shortname;
		string otherlongname = "PelvoTor.clr." + new string(ptr_name + 2);

		NWInit init;
		init.m_nwi_ptr      = nwi_ptr;
		init.m_nwi_ptr_type = ptr_type;
		init.m_nwi_manager  = manager;
		
		// Returns null when neither name has a registered factory.
		result = FactoryDict.Factory(longname, init);
		if (result == null) {
			result = FactoryDict.Factory(otherlongname, init);
			if (result == null) {
				return null;
			}
		}
		return (LcOpProgress)result;
		//## end LcOpProgress.nwiCreator
	}

	/// <summary>
	/// Always false.
	/// </summary>
	override public bool Equals(object obj) {
		return false;	//## LcOpProgress.Equals preserve=no
	}
	override public void nwAssign(object obj) {
		//## LcOpProgress.nwAssign preserve=no
	}
	override public object nwCopy() {
		return null;	//## LcOpProgress.nwCopy preserve=no
	}
	override public string nwType() {
		return "LcOpProgress";
		//## LcOpProgress.nwType preserve=no
	}
	// "nwiXPtr - PtrDecl - Alloc {0} {1} {2}"

	unsafe protected global::LcOpProgress* nwiXPtr() { return (global::LcOpProgress*)m_nwi_ptr; }
	unsafe protected global::LcOpProgress* NativePtr { get { return nwiXPtr(); } }

	// "nwiXfree - PtrDecl - Destruct {0} {1} {2}"
	private void C_nwiXfreeForOWN() {
		wrapper_cleanup(false);
	}
	private void C_nwiXfreeForNotOWN() {
		if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type) {
			// A finaliser reaching a non-owning progress wrapper is an internal error.
			throw new LorravexException("Internal error: !LcOpProgress should be supressed for eDOES_NOT_OWN");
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
	//## begin LcOpProgress%3E385C950325.finalPublicDeclarations preserve=yes
	//## end LcOpProgress%3E385C950325.finalPublicDeclarations
} // end of LcOpProgress
} // end of namespace PelvoTor.clr
