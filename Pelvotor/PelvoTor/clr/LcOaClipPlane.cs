namespace PelvoTor.clr {
using System;
using System.Security.Permissions;
using LcUMemory;


[PermissionSet(SecurityAction.Assert, Unrestricted=true)]
public partial class LcOaClipPlane : NWBase
{
	//## begin LcOaClipPlane.docs preserve=yes
	//## end LcOaClipPlane.docs

	//## begin LcOaClipPlane%3CBDED9600E4.nwiSpecial preserve=yes
	public LcOaClipPlane() : base((System.ValueType)null)
	{
		// Tracks whether the native object was attached, so the finally block can release a
		// half-built wrapper if nwiInit throws.
		bool initialised = false;
		try
		{
			unsafe
			{
				// The wrapper takes ownership (eOWN) of a freshly allocated native clip plane, so
				// disposing this object frees it.
				nwiInit(nwiNew(), NWInit.EPtrType.eOWN, null);
			}
			initialised = true;
		}
		finally
		{
			if (!initialised) {
				// Only reached when initialisation failed; a successful constructor leaves cleanup
				// to Dispose.
				base.Dispose(true);
			}
		}
	}
	//## end LcOaClipPlane%3CBDED9600E4.nwiSpecial

	//## begin LcOaClipPlane%3D5BB4CD0084.initialPublicDeclarations preserve=yes
	//## end LcOaClipPlane%3D5BB4CD0084.initialPublicDeclarations

	//## begin LcOaClipPlane%3D387C920219.autoPublicDeclarations preserve=no
	public		enum	Alignment
	{
		/// <summary>
		/// Numeric values must match the native alignment codes, because GetAlignment and
		/// SetAlignment cast straight between the two.
		/// </summary>
		eALIGN_BOTTOM	= (int) 7,	// 0x00000007
		eALIGN_TOP		= (int) 6,	// 0x00000006
		eALIGN_RIGHT	= (int) 5,	// 0x00000005
		eALIGN_LEFT	= (int) 4,	// 0x00000004
		eALIGN_FRONT	= (int) 3,	// 0x00000003
		eALIGN_BACK	= (int) 2,	// 0x00000002
		eALIGN_VIEW	= (int) 1,	// 0x00000001
		eALIGN_NONE	= (int) 0	// 0x00000000
	}
	//## end LcOaClipPlane%3D387C920219.autoPublicDeclarations

	//## Other Methods (stocked)
	public LcOaClipPlane(System.ValueType init) : base(init) {
		//## begin LcOaClipPlane.nwiConstructor preserve=yes
		//## end LcOaClipPlane.nwiConstructor
	}

	/// <summary>
	/// Registered by type name and called through FactoryDict.Factory when nwiCreator resolves a
	/// native pointer to this wrapper.
	/// </summary>
	public static NWBase nwiFactory(System.ValueType init) {
		//## begin LcOaClipPlane.nwiFactory preserve=yes
		return new LcOaClipPlane(init);
		//## end LcOaClipPlane.nwiFactory
	}

	/// <summary>
	/// Reads the first int of the native object as the enable flag; any non-zero value counts as
	/// enabled.
	/// </summary>
	public bool GetEnable() {
		nwiRuntimeChecks(false);
		unsafe {
		//## begin LcOaClipPlane.GetEnable preserve=yes
		return *(int*)NativePtr != 0;
		//## end LcOaClipPlane.GetEnable
		}
	}

	/// <summary>
	/// Writes 1 or 0 into the first int of the native object, the same field that GetEnable reads.
	/// </summary>
	public void SetEnable(bool value) {
		nwiRuntimeChecks(false);
		unsafe {
		//## begin LcOaClipPlane.SetEnable preserve=yes
		*(int*)NativePtr = value ? 1 : 0;
		//## end LcOaClipPlane.SetEnable
		}
		// Keeps the wrapper reachable until the native write ends, so a finaliser cannot free the
		// native object while it is in use.
		GC.KeepAlive(this);
	}

	/// <summary>
	/// The cast is unchecked, so a native value outside the enum range comes back as an unnamed
	/// Alignment value.
	/// </summary>
	public LcOaClipPlane.Alignment GetAlignment() {
		nwiRuntimeChecks(false);
		unsafe {
		//## begin LcOaClipPlane.GetAlignment preserve=yes
		return (LcOaClipPlane.Alignment)((global::LcOaClipPlane*)NativePtr)->alignment;
		//## end LcOaClipPlane.GetAlignment
		}
	}

	public void SetAlignment(LcOaClipPlane.Alignment value) {
		nwiRuntimeChecks(false);
		unsafe {
		//## begin LcOaClipPlane.SetAlignment preserve=yes
		((global::LcOaClipPlane*)NativePtr)->alignment = (int)value;
		//## end LcOaClipPlane.SetAlignment
		}
		GC.KeepAlive(this);
	}

	public double GetBaseDistance() {
		nwiRuntimeChecks(false);
		unsafe {
		//## begin LcOaClipPlane.GetBaseDistance preserve=yes
		return ((global::LcOaClipPlane*)NativePtr)->base_dist;
		//## end LcOaClipPlane.GetBaseDistance
		}
	}

	public void SetBaseDistance(double value) {
		nwiRuntimeChecks(false);
		unsafe {
		//## begin LcOaClipPlane.SetBaseDistance preserve=yes
		((global::LcOaClipPlane*)NativePtr)->base_dist = value;
		//## end LcOaClipPlane.SetBaseDistance
		}
		GC.KeepAlive(this);
	}

	/// <summary>
	/// Goes through the native function instead of writing a field, so any native side effects of
	/// setting the distance still apply.
	/// </summary>
	public void SetPlaneDistance(double dist) {
		nwiRuntimeChecks(false);
		unsafe {
		//## begin LcOaClipPlane.SetPlaneDistance preserve=yes
		LcOaClipPlane_SetPlaneDistance((global::LcOaClipPlane*) NativePtr, dist);
		//## end LcOaClipPlane.SetPlaneDistance
		}
		GC.KeepAlive(this);
	}

	/// <summary>
	/// Returns null for a null pointer or when no factory is registered under either name. The
	/// manager is kept only for eDOES_NOT_OWN and eREF pointers; for any other pointer type it is
	/// cleared.
	/// </summary>
	unsafe public static LcOaClipPlane nwiCreator( IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager) {
		//## begin LcOaClipPlane.nwiCreator preserve=yes
		global::LcOaClipPlane*	nwi_ptr	= (global::LcOaClipPlane*)ptr_in.ToPointer();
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
		// ptr_name + 2 skips the first two characters of the native name. The dynamic type name is
		// tried first so that a derived native object gets its most specific wrapper.
		string shortname = new string(LcOaClipPlane_docs_GetNWTypeName(nwi_ptr, ptr_name + 2));
		string longname = "PelvoTor.clr." + shortname;
		string otherlongname = "PelvoTor.clr." + new string(ptr_name + 2);

		NWInit init;
		init.m_nwi_ptr      = nwi_ptr;
		init.m_nwi_ptr_type = ptr_type;
		init.m_nwi_manager  = manager;
		
		// If the dynamic name has no factory, falls back to the declared name given by ptr_name.
		result = FactoryDict.Factory(longname, init);
		if (result == null) {
			result = FactoryDict.Factory(otherlongname, init);
			if (result == null) {
				return null;
			}
		}
		return (LcOaClipPlane)result;
		//## end LcOaClipPlane.nwiCreator
	}

	/// <summary>
	/// Always false, so two wrappers never compare equal, even over the same native object.
	/// </summary>
	override public bool Equals(object obj) {
		return false;	//## LcOaClipPlane.Equals preserve=no
	}
	override public void nwAssign(object obj) {
		//## LcOaClipPlane.nwAssign preserve=no
	}
	override public object nwCopy() {
		return null;	//## LcOaClipPlane.nwCopy preserve=no
	}
	override public string nwType() {
		return "LcOaClipPlane";
		//## LcOaClipPlane.nwType preserve=no
	}
	// "nwiXPtr - PtrDecl - Alloc {0} {1} {2}"

	unsafe protected global::LcOaClipPlane* nwiXPtr() { return (global::LcOaClipPlane*)m_nwi_ptr; }
	unsafe protected global::LcOaClipPlane* NativePtr { get { return nwiXPtr(); } }

	// "nwiXfree - PtrDecl - Destruct {0} {1} {2}"
	private void C_nwiXfreeForOWN() {
		wrapper_cleanup(false);
	}
	private void C_nwiXfreeForNotOWN() {
		if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type) {
			// A finaliser must never reach a non-owning wrapper; getting here with eDOES_NOT_OWN
			// is treated as an internal error.
			throw new LorravexException("Internal error: !LcOaClipPlane should be supressed for eDOES_NOT_OWN");
		}
		wrapper_cleanup(true);
	}

	/* Dispose can be called after the AppDomain is unloaded *
	 * or from a finaliser, so beware of accessing various   *
	 * VM or OS services.  Be careful about which branch     *
	 * contains the comments inserted (into the bodies or    *
	 * the preambles).                                      */

	protected override void Dispose(bool disposing) {
		// An explicit Dispose takes the owned-cleanup path; finalisation takes the not-owned path.
		// In both cases base.Dispose still runs if cleanup throws.
		if (disposing) {
			try	{ C_nwiXfreeForOWN(); /* code for OWN redirector used */ }
			finally	{ base.Dispose(true); }
			return;
		}
		try	{ C_nwiXfreeForNotOWN(); /* code for NOT_OWN redirector used */ }
		finally	{ base.Dispose(false); }
	}
	//## begin LcOaClipPlane%3D5BB4CD0084.finalPublicDeclarations preserve=yes
	//## end LcOaClipPlane%3D5BB4CD0084.finalPublicDeclarations
} // end of LcOaClipPlane
} // end of namespace PelvoTor.clr
