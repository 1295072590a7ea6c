/*
 * Wraps the native application object for two API versions at once. Each explicit v0600 and v0000
 * member forwards to the same shared code, so both versions reach the same native documents vector
 * and creator, and each get a new GlobalOptions. Native calls go through Module1 with NativePtr
 * after nwiRuntimeChecks, and GC.KeepAlive holds the wrapper reachable until the call returns. The
 * parameterless constructor allocates and owns its native object, while Application, EditDocuments
 * and GetInstanceCreator return wrappers marked eDOES_NOT_OWN. GlobalOptions reads options into a
 * new LcUData and writes them through a switch on the data's type.
 */
using System;
using System.Runtime.InteropServices;

#pragma warning disable 1591

namespace PelvoTor.clr
{
// helper class to select overloaded api::ix::IApplication >= 0600 or < 0600.

// interface >= 0600
public class LcOwApplication : NWBase, api.v0600.IApplication, api.v0000.IApplication
{
	[return:MarshalAs(UnmanagedType.U1)]
	bool PelvoTor.api.v0600.IApplication.LoadResString ( string name, out string ret_string )
	{
		// FindString is asked only after HasString confirms the name; an unknown name gives a null
		// string, and the return reports whether one was found.
		ret_string = LcUResource.HasString ( name ) ? LcUResource.FindString ( name ) : null;
		return ret_string != null;
	}

	PelvoTor.api.v0600.IDocumentsColl PelvoTor.api.v0600.IApplication.Documents
	{
		get
		{
			// Each read makes a new non-owning wrapper over the native documents vector.
			return EditDocuments();
		}
	}

	PelvoTor.api.v0600.ICreator PelvoTor.api.v0600.IApplication.Creator
	{
		get
		{
			return GetInstanceCreator();
		}
	}

	PelvoTor.api.v0600.IGlobalOptions PelvoTor.api.v0600.IApplication.GlobalOptions
	{
		get
		{
			// GlobalOptions has no fields, so a new instance per read behaves the same as any
			// other.
			return new GlobalOptions();
		}
	}

// interface < 0600
	[return:MarshalAs(UnmanagedType.U1)]
	bool PelvoTor.api.v0000.IApplication.LoadResString ( string name, out string ret_string )
	{
		ret_string = LcUResource.HasString ( name ) ? LcUResource.FindString ( name ) : null;
		return ret_string != null;
	}

	PelvoTor.api.v0000.IDocumentsColl PelvoTor.api.v0000.IApplication.Documents
	{
		get
		{
			return EditDocuments();
		}
	}

	PelvoTor.api.v0000.ICreator PelvoTor.api.v0000.IApplication.Creator
	{
		get
		{
			return GetInstanceCreator();
		}
	}

	PelvoTor.api.v0000.IGlobalOptions PelvoTor.api.v0000.IApplication.GlobalOptions
	{
		get
		{
			return new GlobalOptions();
		}
	}



public unsafe LcOwApplication()
			 : base((System.ValueType)null)
{
	try {

		global::LcOwApplication* inst = (global::LcOwApplication*) global::Module1.@new  (20);
		global::LcOwApplication* native_ptr;
		try {
			// A null allocation gives a null native pointer instead of calling ddo on it.
			native_ptr = inst != null ? global::Module1.ddo (inst) : null;
		} catch {
			// If ddo throws, the raw allocation is freed before rethrowing, so it is not left
			// behind.
			global::Module1.delete (inst);
			throw;
		}
		// eOWN makes this wrapper responsible for the native object, so its Dispose paths release
		// it.
		nwiInit(native_ptr, NWInit.EPtrType.eOWN, null); // setup calling interface etc. in NWBase

	} catch {
		// Any failure in allocation, construction or nwiInit releases the base part of the
		// half-built wrapper before rethrowing.
		base.Dispose (true);
		throw;
	}
}


/// <summary>
/// Wraps an existing native pointer; init carries the pointer, its ownership type and the manager.
/// </summary>
public LcOwApplication ( ValueType init ) : base(init)
{}


/// <summary>
/// Its signature matches nwiFactoryDelegate, so it can serve as the factory for this type.
/// </summary>
public static NWBase nwiFactory ( ValueType init )
{
		return new LcOwApplication (init);
}




/// Wrapper for Initialise
[return:MarshalAs(UnmanagedType.U1)] /// return type: Bool
public static bool Initialise ()
{
return global::Module1.ddm ();
}


/// Wrapper for Terminate
public static void Terminate ()
{
global::Module1.ddn ();
}


/// Wrapper for GetIdleId
public unsafe uint GetIdleId ()
{
nwiRuntimeChecks(false);
// Reads a uint straight from the native object's memory at byte offset 16, without a native call.
unchecked{ return  (*(uint*)((byte*)(NativePtr) + 16));} /* MemberProperty */
}



/// Wrapper for OnIdle
public unsafe void OnIdle ()
{
nwiRuntimeChecks(false);
global::Module1.ddq(NativePtr);
// Keeps the wrapper reachable until the native call returns, so finalization cannot run during it.
GC.KeepAlive(this);
}


/// Wrapper for OnActivateApp
public unsafe void OnActivateApp ([MarshalAs(UnmanagedType.U1)] bool active)
{
nwiRuntimeChecks(false);
global::Module1.ddr(NativePtr, active);
GC.KeepAlive(this);
}


/// Wrapper for Application: the application object of the process (not owned by the wrapper)
public static unsafe LcOwApplication Application ()
{
// Each call makes a new wrapper marked eDOES_NOT_OWN over the application object that Module1
// returns.
return new LcOwApplication (new NWInit (global::Module1.LcOwApplication_Application(), NWInit.EPtrType.eDOES_NOT_OWN, null));
}


/// Wrapper for EditDocuments: the application's documents (not owned by the wrapper)
public unsafe LcOwDocumentPtrVec EditDocuments ()
{
nwiRuntimeChecks(false);
return new LcOwDocumentPtrVec (new NWInit (global::Module1.LcOwApplication_EditDocuments(NativePtr), NWInit.EPtrType.eDOES_NOT_OWN, null));
}


/// Wrapper for GetInstanceCreator: the creator of API value objects (not owned by the wrapper)
public unsafe LcOwCreator GetInstanceCreator ()
{
nwiRuntimeChecks(false);
return new LcOwCreator (new NWInit (global::Module1.LcOwApplication_GetInstanceCreator(NativePtr), NWInit.EPtrType.eDOES_NOT_OWN, null));
}



/// <summary>
/// Builds the most specific registered wrapper for a native pointer. A null pointer gives null, and
/// any ownership type other than eDOES_NOT_OWN or eREF drops the manager.
/// </summary>
public static unsafe LcOwApplication nwiCreator ( IntPtr  ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager )
{

	NWBase result;
	string cts_name;
	string std_name;
	

global::LcOwApplication* ptr_arg = (global::LcOwApplication*)( ptr_in.ToPointer() );
if (ptr_arg == null)
	return null;

switch (ptr_type)
{
case NWInit.EPtrType.eDOES_NOT_OWN:
case NWInit.EPtrType.eREF:
	break;
default:
	manager = null;
	break;
}



// ptr_name is read from its third character. cxb's result for the object gives the first name
// tried, and ptr_name itself gives the fallback.
string lex_ptr_name = new string (global::Module1.cxb(ptr_arg, ptr_name + 2));
		
cts_name = "PelvoTor.clr.";
cts_name += lex_ptr_name;

std_name = "PelvoTor.clr.";
lex_ptr_name = new string (ptr_name + 2);
std_name += lex_ptr_name;

			NWInit init;
			init.m_nwi_ptr = (void*)ptr_arg;
			init.m_nwi_ptr_type = ptr_type;
			init.m_nwi_manager = manager;
			
			result = FactoryDict.Factory (cts_name, init);
			// If no factory answers to cts_name, std_name is tried; if neither gives a wrapper,
			// the result is null.
			if (result == null) {
				result = FactoryDict.Factory (std_name, init);
				if (result == null) return null;
			
			}
	// The cast throws InvalidCastException if the factory built some other NWBase type.
	return (LcOwApplication) result;
}



[return:MarshalAs(UnmanagedType.U1)]
public override bool Equals(object obj)
{
	return false;
}


public override void nwAssign(object obj)
{
	
}



public override object nwCopy()
{
	return null;
}



public override string nwType()
{
	return "LcOwApplication";
}


/// <summary>
/// Hides the base NativePtr with one typed to the native application, read from m_nwi_ptr on each
/// access.
/// </summary>
protected unsafe new global::LcOwApplication* NativePtr 
{ 
	get {
		return nwiXPtr();
		}
}

protected unsafe global::LcOwApplication* nwiXPtr()
{
	return (global::LcOwApplication*)m_nwi_ptr;
}

/* === private === */

private void Destroy() {
	wrapper_cleanup(false);
}

/// <summary>
/// On the finalizer path a wrapper that does not own its native object must never get here, so it
/// throws instead of releasing that object.
/// </summary>
private void FinalRelease() {
	if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
		throw new LorravexException ("Internal error: !LcOwApplication should be supressed for eDOES_NOT_OWN");
	wrapper_cleanup(true);
}


/// <summary>
/// managed is true for explicit disposal and false for the finalizer path; base.Dispose sits in
/// finally so the base part is released even if cleanup throws.
/// </summary>
protected override void Dispose([MarshalAs(UnmanagedType.U1)]bool managed)
{
	if (managed) {
		try { Destroy (); } finally {
		base.Dispose (true); }
	} else {
		try { FinalRelease (); } finally {
		base.Dispose (false); }
	}
}


}


/// <summary>
/// Reads and writes global options through LcUOption for both API versions. Data is cast to
/// LcUData, so any other IData implementation fails with InvalidCastException.
/// </summary>
public class GlobalOptions : api.v0000.IGlobalOptions, api.v0600.IGlobalOptions
{
	// Sets the option at path to data's value through the option setter of data's type; false
	// when data holds no kind of value an option is set from.
	private static bool SetData(string path, LcUData data)
	{
		switch (data.GetType()) {
		case LcUData.Type.eTYPE_FLOAT:			return LcUOption.SetFloat (path, data.GetSafeFloat ());
		case LcUData.Type.eTYPE_LINEAR_FLOAT:	return LcUOption.SetLinearFloat (path, data.GetSafeLinearFloat ());
		case LcUData.Type.eTYPE_ANGULAR_FLOAT:	return LcUOption.SetAngularFloat (path, data.GetSafeAngularFloat ());
		case LcUData.Type.eTYPE_INT32:			return LcUOption.SetInt32 (path, data.GetSafeInt32 ());
		case LcUData.Type.eTYPE_BOOLEAN:		return LcUOption.SetBoolean (path, data.GetSafeBoolean ());
		case LcUData.Type.eTYPE_TIME:			return LcUOption.SetTime (path, data.GetSafeTime ());
		// eTYPE_NONE, eTYPE_WIDESTRING and eTYPE_NAME land here, so data of those types makes both
		// setters fail.
		default:								return false;
		}
	}

	public virtual api.v0000.IData GetOption(string path)
	{
		api.v0000.IData io_data = new LcUData ();
		
		// A failed read throws instead of returning empty data; TryGetOption is the form that does
		// not throw.
		if ( !LcUOption.TryGetData (path, (LcUData) io_data) ) {
			throw new LorravexException ("GetOption Failed");
		
		}
		
		return io_data;
	}

	
	public virtual void SetOption(string path, api.v0000.IData data)
	{
		// Unlike TrySetOption, no LcUOptionLock is taken around this write.
		if ( !SetData (path, (LcUData) data)) {
				throw new LorravexException ("SetOption Failed");
		}
	}
	

	[return:MarshalAs(UnmanagedType.U1)]
	public virtual bool TryGetOption(string path, out api.v0000.IData data, out string hint)
	{
		// hint is always empty, and data is set to the new LcUData even when the read fails.
		hint = "";
		
		LcUData io_data = new LcUData ();
		data = io_data;
		
		return LcUOption.TryGetData (path, (LcUData) io_data);
	}
	
	
	[return:MarshalAs(UnmanagedType.U1)]
	public virtual bool TrySetOption(string path, api.v0000.IData data, out string hint)
	{

		// The option lock is held only while the option is written, and is released even if the
		// write throws.
		LcUOptionLock lock_obj = new LcUOptionLock ();

		try {
			hint = "";
			return SetData (path, (LcUData) data);

		} finally {
			lock_obj.Dispose();	
		}
	}



	// >= 0600
	public virtual api.v0600.IData v0600_GetOption(string path)
	{
		api.v0600.IData io_data = new LcUData ();
		
		if ( !LcUOption.TryGetData (path, (LcUData) io_data) ) {
			throw new LorravexException ("GetOption Failed");
		
		}
		
		return io_data;
	}
	
	api.v0600.IData api.v0600.IGlobalOptions.GetOption(string path)
	{
		return v0600_GetOption(path);
	}

	
	/// <summary>
	/// Like SetOption, this takes no LcUOptionLock.
	/// </summary>
	public virtual void v0600_SetOption(string path, api.v0600.IData data)
	{
		if ( !SetData (path, (LcUData) data)) {
				throw new LorravexException ("SetOption Failed");
		}
	}
	
	void api.v0600.IGlobalOptions.SetOption(string path, api.v0600.IData data)
	{
		v0600_SetOption(path, data);
	}
	

	[return:MarshalAs(UnmanagedType.U1)]
	bool api.v0600.IGlobalOptions.TryGetOption(string path, out api.v0600.IData data, out string hint)
	{
		// hint is always empty, and data is set to the new LcUData even when the read fails.
		hint = "";
		
		LcUData io_data = new LcUData ();
		data = io_data;
		
		return LcUOption.TryGetData (path, (LcUData) io_data);
	}
	
	
	[return:MarshalAs(UnmanagedType.U1)]
	bool api.v0600.IGlobalOptions.TrySetOption(string path, api.v0600.IData data, out string hint)
	{

		LcUOptionLock lock_obj = new LcUOptionLock ();

		try {
			// hint is cleared first; the option setters give no hint.
			hint = "";
			
			return SetData (path, (LcUData) data);

		} finally {
			lock_obj.Dispose();	
		}
	}
}

} // PelvoTor.clr

#pragma warning restore 1591
