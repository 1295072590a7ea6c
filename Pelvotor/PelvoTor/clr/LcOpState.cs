using static NativeMethods;
namespace PelvoTor.clr {
using System;
using System.Security.Permissions;
using LcUMemory;


[PermissionSet(SecurityAction.Assert, Unrestricted=true)]
public partial class LcOpState : LcOpPluginEnum
{
	//## begin LcOpState.docs preserve=yes
	//## end LcOpState.docs

	//## begin LcOpState%3CEABCE601DB.initialPublicDeclarations preserve=yes
	//## end LcOpState%3CEABCE601DB.initialPublicDeclarations

	//## begin LcOpState%3D5BB4CD00D2.autoPublicDeclarations preserve=no
	public		enum	Access
	{
		/// <summary>
		/// Numeric values must match the native access codes; eACCESS_NOTIFY is zero.
		/// </summary>
		eACCESS_NOTIFY_WRITE_UNLOCK	= (int) 4,	// 0x00000004
		eACCESS_NOTIFY_WRITE_LOCK	= (int) 3,	// 0x00000003
		eACCESS_WRITE	= (int) 2,	// 0x00000002
		eACCESS_READ	= (int) 1,	// 0x00000001
		eACCESS_NOTIFY	= (int) 0	// 0x00000000
	}
	public		enum	ProgressEnd
	{
		/// <summary>
		/// Values must match the native progress end codes.
		/// </summary>
		eEND_SET	= (int) 2,	// 0x00000002
		eEND_MESSAGE	= (int) 1,	// 0x00000001
		eEND_EXPLICIT	= (int) 0	// 0x00000000
	}
	//## end LcOpState%3D5BB4CD00D2.autoPublicDeclarations

	//## Other Methods (stocked)
	public LcOpState(System.ValueType init) : base(init) {
		//## begin LcOpState.nwiConstructor preserve=yes
		//## end LcOpState.nwiConstructor
	}

	/// <summary>
	/// Called through FactoryDict.Factory; the wrapper builds on LcOpPluginEnum.
	/// </summary>
	public static NWBase nwiFactory(System.ValueType init) {
		//## begin LcOpState.nwiFactory preserve=yes
		return new LcOpState(init);
		//## end LcOpState.nwiFactory
	}

	/// <summary>
	/// Ends progress reporting on the native state object.
	/// </summary>
	public void EndProgress() {
		nwiRuntimeChecks(false);
		unsafe {
		//## begin LcOpState.EndProgress preserve=yes
		LcOpState_EndProgress((global::LcOpState*)NativePtr );
		//## end LcOpState.EndProgress
		}
		// Keeps the wrapper alive until the native call has returned.
		GC.KeepAlive(this);
	}

	/// <summary>
	/// Always false.
	/// </summary>
	override public bool Equals(object obj) {
		return false;	//## LcOpState.Equals preserve=no
	}
	override public void nwAssign(object obj) {
		//## LcOpState.nwAssign preserve=no
	}
	override public object nwCopy() {
		return null;	//## LcOpState.nwCopy preserve=no
	}
	override public string nwType() {
		return "LcOpState";
		//## LcOpState.nwType preserve=no
	}
	// "nwiXPtr - PtrDecl - Alloc {0} {1} {2}"

	unsafe protected global::LcOpState* nwiXPtr() { return (global::LcOpState*)m_nwi_ptr; }
	unsafe protected global::LcOpState* NativePtr { get { return nwiXPtr(); } }

	// "nwiXfree - PtrDecl - Destruct {0} {1} {2}"
	private void C_nwiXfreeForOWN() {
		wrapper_cleanup(false);
	}
	private void C_nwiXfreeForNotOWN() {
		if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type) {
			// Finalising a non-owning state wrapper is an internal error.
			throw new LorravexException("Internal error: !LcOpState should be supressed for eDOES_NOT_OWN");
		}
		wrapper_cleanup(true);
	}

	/* Dispose can be called after the AppDomain is unloaded *
	 * or from a finaliser, so beware of accessing various   *
	 * VM or OS services.  Be careful about which branch     *
	 * contains the comments inserted (into the bodies or    *
	 * the preambles).                                      */

	protected override void Dispose(bool disposing) {
		// Cleans up this level, then base.Dispose continues the cleanup in LcOpPluginEnum.
		if (disposing) {
			try	{ C_nwiXfreeForOWN(); /* code for OWN redirector used */ }
			finally	{ base.Dispose(true); }
			return;
		}
		try	{ C_nwiXfreeForNotOWN(); /* code for NOT_OWN redirector used */ }
		finally	{ base.Dispose(false); }
	}
	//## begin LcOpState%3CEABCE601DB.finalPublicDeclarations preserve=yes
	//## end LcOpState%3CEABCE601DB.finalPublicDeclarations
} // end of LcOpState
} // end of namespace PelvoTor.clr
