namespace PelvoTor.clr {
using System;
using System.Security.Permissions;
using LcUMemory;


[PermissionSet(SecurityAction.Assert, Unrestricted=true)]
public partial class LcOaViewer : NWBase
{
	//## begin LcOaViewer.docs preserve=yes
	//## end LcOaViewer.docs

	//## begin LcOaViewer%3E3501E20321.initialPublicDeclarations preserve=yes
	//## end LcOaViewer%3E3501E20321.initialPublicDeclarations

	//## Other Methods (stocked)
	public LcOaViewer(System.ValueType init) : base(init) {
		//## begin LcOaViewer.nwiConstructor preserve=yes
		//## end LcOaViewer.nwiConstructor
	}

	/// <summary>
	/// Called through FactoryDict.Factory when a native viewer pointer is wrapped.
	/// </summary>
	public static NWBase nwiFactory(System.ValueType init) {
		//## begin LcOaViewer.nwiFactory preserve=yes
		return new LcOaViewer(init);
		//## end LcOaViewer.nwiFactory
	}

	/// <summary>
	/// Creator under the name the newer Api.Interop callers use; an Owned pointer belongs to the
	/// wrapper, any other does not.
	/// </summary>
	public static unsafe LcOaViewer InternalCreator(System.IntPtr ptr_in, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, Autodesk.Pelvotor.Api.NativeHandle parent) {
		if (ptr_in == System.IntPtr.Zero) {
			return null;
		}
		return new LcOaViewer(new NWInit(ptr_in.ToPointer(), ownership == Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.Owned ? NWInit.EPtrType.eOWN : NWInit.EPtrType.eDOES_NOT_OWN, null));
	}


	/// <summary>
	/// The viewer is only ever wrapped from an existing native pointer; this type has no
	/// parameterless constructor.
	/// </summary>
	unsafe public static LcOaViewer nwiCreator( IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager) {
		//## begin LcOaViewer.nwiCreator preserve=yes
		global::LcOaViewer*	nwi_ptr	= (global::LcOaViewer*)ptr_in.ToPointer();
		NWBase result;
		if (nwi_ptr == null) {
			return null;
		}
		// Only borrowed pointers (eDOES_NOT_OWN and eREF) keep the object manager.
		switch (ptr_type) {
			case NWInit.EPtrType.eDOES_NOT_OWN :
			case NWInit.EPtrType.eREF :
				break;

			default :
				manager	= null;
				break;
		}
		// The dynamic native type name is tried first so that the most derived wrapper is chosen.
		string shortname = new string(LcOaViewer_docs_GetNWTypeName(nwi_ptr, ptr_name + 2));
		string longname = "PelvoTor.clr." + shortname;
		string otherlongname = "PelvoTor.clr." + new string(ptr_name + 2);

		NWInit init;
		init.m_nwi_ptr      = nwi_ptr;
		init.m_nwi_ptr_type = ptr_type;
		init.m_nwi_manager  = manager;
		
		// Falls back to the declared name; returns null if neither name is registered.
		result = FactoryDict.Factory(longname, init);
		if (result == null) {
			result = FactoryDict.Factory(otherlongname, init);
			if (result == null) {
				return null;
			}
		}
		return (LcOaViewer)result;
		//## end LcOaViewer.nwiCreator
	}

	/// <summary>
	/// Always false, so two wrappers never compare equal.
	/// </summary>
	override public bool Equals(object obj) {
		return false;	//## LcOaViewer.Equals preserve=no
	}
	override public void nwAssign(object obj) {
		//## LcOaViewer.nwAssign preserve=no
	}
	override public object nwCopy() {
		return null;	//## LcOaViewer.nwCopy preserve=no
	}
	override public string nwType() {
		return "LcOaViewer";
		//## LcOaViewer.nwType preserve=no
	}
	// "nwiXPtr - PtrDecl - Alloc {0} {1} {2}"

	unsafe protected global::LcOaViewer* nwiXPtr() { return (global::LcOaViewer*)m_nwi_ptr; }
	unsafe protected global::LcOaViewer* NativePtr { get { return nwiXPtr(); } }

	// "nwiXfree - PtrDecl - Destruct {0} {1} {2}"
	private void C_nwiXfreeForOWN() {
		wrapper_cleanup(false);
	}
	private void C_nwiXfreeForNotOWN() {
		if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type) {
			// A finaliser reaching a non-owning viewer wrapper is an internal error.
			throw new LorravexException("Internal error: !LcOaViewer should be supressed for eDOES_NOT_OWN");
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
	//## begin LcOaViewer%3E3501E20321.finalPublicDeclarations preserve=yes
	//## end LcOaViewer%3E3501E20321.finalPublicDeclarations
} // end of LcOaViewer
} // end of namespace PelvoTor.clr
