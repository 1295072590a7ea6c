namespace PelvoTor.clr {
using System;
using System.Security.Permissions;
using LcUMemory;


[PermissionSet(SecurityAction.Assert, Unrestricted=true)]
public partial class LcOaClipPlaneSet : NWBase
{
	//## begin LcOaClipPlaneSet.docs preserve=yes
	//## end LcOaClipPlaneSet.docs

	//## begin LcOaClipPlaneSet%3CBDBFC600E9.nwiSpecial preserve=yes
	public LcOaClipPlaneSet() : base((System.ValueType)null)
	{
		// Tracks whether the native set was attached, so a failed nwiInit does not leave a
		// half-built wrapper.
		bool initialised = false;
		try
		{
			unsafe
			{
				// The wrapper owns a freshly allocated native clip plane set.
				nwiInit(nwiNew(), NWInit.EPtrType.eOWN, null);
			}
			initialised = true;
		}
		finally
		{
			if (!initialised) {
				base.Dispose(true);
			}
		}
	}
	//## end LcOaClipPlaneSet%3CBDBFC600E9.nwiSpecial

	//## begin LcOaClipPlaneSet%3D5BB4920122.initialPublicDeclarations preserve=yes
	//## end LcOaClipPlaneSet%3D5BB4920122.initialPublicDeclarations

	//## Other Methods (stocked)
	public LcOaClipPlaneSet(System.ValueType init) : base(init) {
		//## begin LcOaClipPlaneSet.nwiConstructor preserve=yes
		//## end LcOaClipPlaneSet.nwiConstructor
	}

	/// <summary>
	/// Called through FactoryDict.Factory when nwiCreator resolves a native pointer to this
	/// wrapper.
	/// </summary>
	public static NWBase nwiFactory(System.ValueType init) {
		//## begin LcOaClipPlaneSet.nwiFactory preserve=yes
		return new LcOaClipPlaneSet(init);
		//## end LcOaClipPlaneSet.nwiFactory
	}

	/// <summary>
	/// Creator under the name the newer Api.Interop callers use; an Owned pointer belongs to the
	/// wrapper, any other does not.
	/// </summary>
	public static unsafe LcOaClipPlaneSet InternalCreator(System.IntPtr ptr_in, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, Autodesk.Pelvotor.Api.NativeHandle parent) {
		if (ptr_in == System.IntPtr.Zero) {
			return null;
		}
		return new LcOaClipPlaneSet(new NWInit(ptr_in.ToPointer(), ownership == Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.Owned ? NWInit.EPtrType.eOWN : NWInit.EPtrType.eDOES_NOT_OWN, null));
	}

	/// <summary>
	/// True when the wrapper holds no native object.
	/// </summary>
	public unsafe bool IsDisposed {
		get { return m_nwi_ptr == null; }
	}


	/// <summary>
	/// Reports the native planes count; for example, 3 stored planes gives a Size of 3.
	/// </summary>
	public int Size() {
		nwiRuntimeChecks(false);
		unsafe {
		//## begin LcOaClipPlaneSet.Size preserve=yes
		return (((global::LcOaClipPlaneSet*)NativePtr)->planes.Size());
    		//## end LcOaClipPlaneSet.Size
		}
	}

	/// <summary>
	/// Reads the native current field as the linked flag; any non-zero value means linked.
	/// </summary>
	public bool IsLinked() {
		nwiRuntimeChecks(false);
		unsafe {
		//## begin LcOaClipPlaneSet.IsLinked preserve=yes
		return (((global::LcOaClipPlaneSet*)NativePtr)->current != 0);
 		//## end LcOaClipPlaneSet.IsLinked
		}
	}

	/// <summary>
	/// current_plane is unsigned natively; values above int.MaxValue come back negative.
	/// </summary>
	public int GetCurrentPlanePos() {
		nwiRuntimeChecks(false);
		unsafe {
		//## begin LcOaClipPlaneSet.GetCurrentPlanePos preserve=yes
		return (int)(((global::LcOaClipPlaneSet*)NativePtr)->current_plane);
		//## end LcOaClipPlaneSet.GetCurrentPlanePos
		}
	}

	/// <summary>
	/// Keeps the wrapper reachable until the native Clear call returns.
	/// </summary>
	public void Clear() {
		nwiRuntimeChecks(false);
		unsafe {
		//## begin LcOaClipPlaneSet.Clear preserve=yes
		LcOaClipPlaneSet_Clear((global::LcOaClipPlaneSet*)NativePtr );
		//## end LcOaClipPlaneSet.Clear
		}
		GC.KeepAlive(this);
	}

	/// <summary>
	/// Passes the index straight to native code with no range check here; returns true when the
	/// native call reports non-zero.
	/// </summary>
	public bool Erase(int i) {
		nwiRuntimeChecks(false);
		unsafe {
		//## begin LcOaClipPlaneSet.Erase preserve=yes
		return (LcOaClipPlaneSet_Erase(NativePtr, i) != 0);
		//## end LcOaClipPlaneSet.Erase
		}
	}

	/// <summary>
	/// The linked flag is stored in the native current field as 1 or 0.
	/// </summary>
	public void SetLinked(bool b) {
		nwiRuntimeChecks(false);
		unsafe {
		//## begin LcOaClipPlaneSet.SetLinked preserve=yes
		((global::LcOaClipPlaneSet*)NativePtr)->current = b ? 1 : 0 ;
 		//## end LcOaClipPlaneSet.SetLinked
		}
		GC.KeepAlive(this);
	}

	/// <summary>
	/// A negative p wraps to a large unsigned value; for example, -1 becomes 4294967295.
	/// </summary>
	public void SetCurrentPlanePos(int p) {
		nwiRuntimeChecks(false);
		unsafe {
		//## begin LcOaClipPlaneSet.SetCurrentPlanePos preserve=yes
		global::LcOaClipPlaneSet* nwi_ptr = (global::LcOaClipPlaneSet*)NativePtr;
		((global::LcOaClipPlaneSet*)nwi_ptr)->current_plane = unchecked((uint) p);
		// Stores the field first and then also calls the native setter, so both the raw field and
		// any native state the setter maintains are updated.
		LcOaClipPlaneSet_SetCurrentPlane(nwi_ptr, unchecked((uint) p));
		//## end LcOaClipPlaneSet.SetCurrentPlanePos
		}
		GC.KeepAlive(this);
	}

	/// <summary>
	/// Static setting that applies globally rather than to this instance, so it needs no runtime
	/// checks or keep-alive.
	/// </summary>
	public static void StepEnabled(bool enabled) {
		unsafe {
		//## begin LcOaClipPlaneSet.StepEnabled preserve=yes
		LcOaClipPlaneSet_StepEnabled_1((enabled ? 1 : 0) );
 		//## end LcOaClipPlaneSet.StepEnabled
		}
	}

	/// <summary>
	/// Global flag; any non-zero native value reads as true.
	/// </summary>
	public static bool StepEnabled() {
		unsafe {
		//## begin LcOaClipPlaneSet.StepEnabled preserve=yes
		return (LcOaClipPlaneSet_StepEnabled() != 0);
 		//## end LcOaClipPlaneSet.StepEnabled
		}
	}

	/// <summary>
	/// Global step size, shared by all sets.
	/// </summary>
	public static void StepSize(double step) {
		unsafe {
		//## begin LcOaClipPlaneSet.StepSize preserve=yes
		LcOaClipPlaneSet_StepSize_1(step);
 		//## end LcOaClipPlaneSet.StepSize
		}
	}

	/// <summary>
	/// Returns the global step size from native code.
	/// </summary>
	public static double StepSize() {
		unsafe {
		//## begin LcOaClipPlaneSet.StepSize preserve=yes
		return LcOaClipPlaneSet_StepSize();
 		//## end LcOaClipPlaneSet.StepSize
		}
	}

	/// <summary>
	/// Returns null for a null pointer or an unregistered name. The manager is kept only for
	/// eDOES_NOT_OWN and eREF pointers.
	/// </summary>
	unsafe public static LcOaClipPlaneSet nwiCreator( IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager) {
		//## begin LcOaClipPlaneSet.nwiCreator preserve=yes
		global::LcOaClipPlaneSet*	nwi_ptr	= (global::LcOaClipPlaneSet*)ptr_in.ToPointer();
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
		// Tries the dynamic native type name first, then the declared name; both skip the first
		// two characters of the native name.
		string shortname = new string(LcOaClipPlaneSet_docs_GetNWTypeName(nwi_ptr, ptr_name + 2));
		string longname = "PelvoTor.clr." + shortname;
		string otherlongname = "PelvoTor.clr." + new string(ptr_name + 2);

		NWInit init;
		init.m_nwi_ptr      = nwi_ptr;
		init.m_nwi_ptr_type = ptr_type;
		init.m_nwi_manager  = manager;
		
		result = FactoryDict.Factory(longname, init);
		if (result == null) {
			result = FactoryDict.Factory(otherlongname, init);
			if (result == null) {
				return null;
			}
		}
		return (LcOaClipPlaneSet)result;
		//## end LcOaClipPlaneSet.nwiCreator
	}

	/// <summary>
	/// Always false; wrappers have no value equality.
	/// </summary>
	override public bool Equals(object obj) {
		return false;	//## LcOaClipPlaneSet.Equals preserve=no
	}
	override public void nwAssign(object obj) {
		//## LcOaClipPlaneSet.nwAssign preserve=no
	}
	override public object nwCopy() {
		return null;	//## LcOaClipPlaneSet.nwCopy preserve=no
	}
	override public string nwType() {
		return "LcOaClipPlaneSet";
		//## LcOaClipPlaneSet.nwType preserve=no
	}
	// "nwiXPtr - PtrDecl - Alloc {0} {1} {2}"

	unsafe protected global::LcOaClipPlaneSet* nwiXPtr() { return (global::LcOaClipPlaneSet*)m_nwi_ptr; }
	unsafe protected global::LcOaClipPlaneSet* NativePtr { get { return nwiXPtr(); } }

	// "nwiXfree - PtrDecl - Destruct {0} {1} {2}"
	private void C_nwiXfreeForOWN() {
		wrapper_cleanup(false);
	}
	private void C_nwiXfreeForNotOWN() {
		if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type) {
			// Finalising a non-owning wrapper is treated as an internal error.
			throw new LorravexException("Internal error: !LcOaClipPlaneSet should be supressed for eDOES_NOT_OWN");
		}
		wrapper_cleanup(true);
	}

	/* Dispose can be called after the AppDomain is unloaded *
	 * or from a finaliser, so beware of accessing various   *
	 * VM or OS services.  Be careful about which branch     *
	 * contains the comments inserted (into the bodies or    *
	 * the preambles).                                      */

	protected override void Dispose(bool disposing) {
		// The disposing flag picks the owned or not-owned cleanup path; base.Dispose always runs
		// afterwards.
		if (disposing) {
			try	{ C_nwiXfreeForOWN(); /* code for OWN redirector used */ }
			finally	{ base.Dispose(true); }
			return;
		}
		try	{ C_nwiXfreeForNotOWN(); /* code for NOT_OWN redirector used */ }
		finally	{ base.Dispose(false); }
	}
	//## begin LcOaClipPlaneSet%3D5BB4920122.finalPublicDeclarations preserve=yes
	//## end LcOaClipPlaneSet%3D5BB4920122.finalPublicDeclarations
} // end of LcOaClipPlaneSet
} // end of namespace PelvoTor.clr
