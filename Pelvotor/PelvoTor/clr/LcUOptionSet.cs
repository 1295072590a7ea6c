/*
 * Exposes a native LcUOptionSet to managed code, with nested enums holding the native flag and
 * status values. Each option-access method first calls nwiRuntimeChecks(false). It then passes
 * NativePtr and its arguments to one Module1 function and converts the result: nonzero ints become
 * true, and merge results are cast to MergeStatus. String arguments are copied into unmanaged ANSI
 * buffers that are freed right after the call, and wrapper arguments are reduced to their Handle
 * pointer, or null. Overloads without a flag argument pass a fixed default, while GetChangeId and
 * GetMyName read native fields directly at fixed byte offsets.
 */
namespace PelvoTor.clr {
using System;
using System.Runtime.InteropServices;
public partial class LcUOptionSet : NWBase {
	/// <summary>
	/// Bit flags: eCOPY_ALL is 0 and each other value up to eCOPY_NOT_DATA has its own bit, so they
	/// can be ORed, e.g. eCOPY_LOCKED|eCOPY_DATA = 0x104.
	/// </summary>
	public enum CopyFlag : int {
		eCOPY_ALL=0x0,
		eCOPY_DEFAULT=0x1,
		eCOPY_NOT_DEFAULT=0x2,
		eCOPY_LOCKED=0x4,
		eCOPY_NOT_LOCKED=0x8,
		eCOPY_SUB_OPTIONS=0x10,
		eCOPY_NOT_SUB_OPTIONS=0x20,
		eCOPY_COMPOSITE=0x40,
		eCOPY_NOT_COMPOSITE=0x80,
		eCOPY_DATA=0x100,
		eCOPY_NOT_DATA=0x200,
		/// <summary>
		/// eLocalOnly is an alias with the same value 0x20 as eCOPY_NOT_SUB_OPTIONS, not a separate
		/// bit.
		/// </summary>
		eLocalOnly=eCOPY_NOT_SUB_OPTIONS,
		eIncludeLock=0x400,
	}
	
	/// <summary>
	/// Values are declared out of order: the eFLAG_* values fill 0x1 to 0x8, the rest run from 0x10
	/// up, and Default and eNONE are both 0.
	/// </summary>
	public enum Flag : int {
		Default=0x0,
		InUI=0x10,
		eNONE=Default,
		eGROUPED=0x20,
		eLOCKED=0x40,
		lcOWNCONTROL=0x80,
		LcUOPTIONSET_APPLICATION_SETBOX_ATTRIBUTE=0x100,
		LcUOPTIONSET_APPLICATION_EQUALWIDTH_ATTRIBUTE=0x200,
		LcUOPTIONSET_APPLICATION_NOSORT_ATTRIBUTE=0x400,
		eFLAG_RESTART_NEEDED=0x8,
		eFLAG_LOCAL_NAME=0x4,
		eFLAG_COMPOSITE=0x2,
		eFLAG_CACHE=0x1,
	}
	
	/// <summary>
	/// eMERGE_KEEP_DEFAULT and eMERGE_KEEP_LOCK are both 0, so they can't be tested with &amp;;
	/// keeping means the matching copy bit is clear.
	/// </summary>
	public enum MergeFlag : int {
		eMERGE_KEEP_DEFAULT=0x0,
		eMERGE_UPDATE_DEFAULT=0x1,
		eMERGE_COPY_DEFAULT=0x2,
		eMERGE_KEEP_LOCK=0x0,
		eMERGE_COPY_LOCK=0x4,
		eMERGE_APPLY_DEST_UNLOCKED=0x8,
		eMERGE_APPLY_SRC_LOCKED=0x10,
		/// <summary>
		/// eMERGE_COPY = 0x2|0x4 = 0x6, the default passed by the flagless SetValue, SetValues and
		/// Unite overloads.
		/// </summary>
		eMERGE_COPY=(eMERGE_COPY_DEFAULT | eMERGE_COPY_LOCK),
	}
	
	/// <summary>
	/// eSTATUS_OK and eOk are 0 and every other value is a distinct bit, so one status can combine
	/// several failures.
	/// </summary>
	public enum MergeStatus : int {
		eSTATUS_OK=0x0,
		eOk=eSTATUS_OK,
		eSTATUS_FAIL_SET=0x1,
		eSTATUS_FAIL_INSERT=0x2,
		eSTATUS_FAIL_REPLACE=0x4,
		eSTATUS_FAIL_ARRAY_INSERT=0x8,
		eSTATUS_FAIL_ARRAY_REMOVE=0x10,
		eSTATUS_FAIL_STRUCTURE=0x20,
	}
	
	/// <summary>
	/// Separate bit set from Flag: eGROUPED and eLOCKED here are 0x100 and 0x200, not Flag's 0x20
	/// and 0x40, so the two enums must not be mixed.
	/// </summary>
	public enum MyFlag : int {
		CanUserModify=0x80,
		eFLAG_ORDERED=0x1,
		eFLAG_ARRAY=0x2,
		eFLAG_CUSTOM_OPTION=0x4,
		eFLAG_NO_SERIALIZE=0x8,
		eFLAG_ARRAY_FIXED=0x10,
		eFLAG_NO_CACHE=0x20,
		eFLAG_NO_GC=0x40,
		eARRAY=eFLAG_ARRAY,
		eGROUPED=0x100,
		eLOCKED=0x200,
		lcVALUES_ONLY=0x400,
		lcNO_BUILTIN_TOOLBAR=0x800,
		ADVANCED_OPTION=0x1000,
	}
	
	/// <summary>
	/// Seven names share 0, three share 1 and two share -1, so turning a value back into a name may
	/// yield any of its aliases.
	/// </summary>
	public enum Profile : int {
		ePROFILE_NORMAL=0x0,
		Default=ePROFILE_NORMAL,
		Global=ePROFILE_NORMAL,
		eANY=ePROFILE_NORMAL,
		eDefault=ePROFILE_NORMAL,
		eGlobal=ePROFILE_NORMAL,
		LcUOPTIONSET_PROFILE_CONSOLIDATED_INDEPENDENT=ePROFILE_NORMAL,
		eNone=-1,
		NONE=eNone,
		ePROFILE_HIDDEN=0x1,
		eINTERMEDIATE=ePROFILE_HIDDEN,
		ePersonal=ePROFILE_HIDDEN,
	}
	
	public enum ReadFlag : int {
		eREAD_ALL=0x0,
		eREAD_IGNORE_TYPE_NONE=0x1,
	}
	
	/// <summary>
	/// LcUOPTIONSET_USER_LOCKED equals eFLAG_LOCKED (0x10), and eLOCK_LEVEL equals
	/// lcLOCKED_BY_ADMIN (0x40).
	/// </summary>
	public enum UserFlag : int {
		eFLAG_LOCKED=0x10,
		eFLAG_DEFAULT=0x20,
		LcUOPTIONSET_USER_LOCKED=eFLAG_LOCKED,
		lcLOCKED_BY_ADMIN=0x40,
		eLOCK_LEVEL=lcLOCKED_BY_ADMIN,
	}
	
	/// <summary>
	/// eWRITE_DEFAULT_AS_NONE (0x1) is the default used by the one-argument WriteRegistry and
	/// WriteRegistryFromRoot overloads.
	/// </summary>
	public enum WriteFlag : int {
		eWRITE_ALL=0x0,
		eWRITE_DEFAULT_AS_NONE=0x1,
		eWRITE_IGNORE_DEFAULT=0x2,
	}
	
	public LcUOptionSet(ValueType init) : base(init) {
	}
	
	public static NWBase nwiFactory(ValueType init) {
		return new LcUOptionSet(init);
	}

	public unsafe uint GetChangeId() {
		this.nwiRuntimeChecks(false);
		// Reads the 32-bit int at byte offset 16 of the native object and reinterprets it as uint
		// in the default unchecked context, e.g. -1 comes back as 4294967295.
		return (uint)(*(int*)((byte*)this.NativePtr+16));
	}

	public unsafe string GetMyName() {
		this.nwiRuntimeChecks(false);
		// Reads a pointer stored at byte offset 12 and copies the NUL-terminated bytes it points
		// to into a new managed string.
		return new string(*(sbyte**)((byte*)this.NativePtr+12));
	}

	/// <summary>
	/// Passes this set, index, from and from_index to dtc with eMERGE_COPY. The int result is cast
	/// straight to MergeStatus, so bits can combine, e.g. 0x6 is
	/// eSTATUS_FAIL_INSERT|eSTATUS_FAIL_REPLACE.
	/// </summary>
	public unsafe LcUOptionSet.MergeStatus SetValue(int index, LcUOptionSet from, int from_index) {
		this.nwiRuntimeChecks(false);
		global::LcUOptionSet* tmp_this = this.NativePtr;
		// A null from passes a null native pointer to dtc instead of throwing here.
		global::LcUOptionSet* tmp_from = (from != null) ? (global::LcUOptionSet*)from.Handle.ToPointer() : null;
		return (LcUOptionSet.MergeStatus)(Module1.dtc((global::LcUOptionSet*)(tmp_this) , index, (global::LcUOptionSet*)(tmp_from) , from_index, (UInt32)(LcUOptionSet.MergeFlag)(LcUOptionSet.MergeFlag.eMERGE_COPY) ));
	}

	/// <summary>
	/// Same as the overload above, but with caller-chosen merge flags.
	/// </summary>
	public unsafe LcUOptionSet.MergeStatus SetValue(int index, LcUOptionSet from, int from_index, LcUOptionSet.MergeFlag flags) {
		this.nwiRuntimeChecks(false);
		global::LcUOptionSet* tmp_this = this.NativePtr;
		global::LcUOptionSet* tmp_from = (from != null) ? (global::LcUOptionSet*)from.Handle.ToPointer() : null;
		return (LcUOptionSet.MergeStatus)(Module1.dtc((global::LcUOptionSet*)(tmp_this) , index, (global::LcUOptionSet*)(tmp_from) , from_index, (UInt32)(LcUOptionSet.MergeFlag)flags ));
	}

	/// <summary>
	/// index is passed to dtd as given; a nonzero result becomes true. ArrayRemove below follows
	/// the same pattern with dte.
	/// </summary>
	[return : MarshalAs(UnmanagedType.U1)]
	public unsafe bool ArrayInsert(int index) {
		this.nwiRuntimeChecks(false);
		return ( Module1.dtd((global::LcUOptionSet*)(this.NativePtr) , index)!=0 )?(true):(false);
	}

	[return : MarshalAs(UnmanagedType.U1)]
	public unsafe bool ArrayRemove(int index) {
		this.nwiRuntimeChecks(false);
		return ( Module1.dte((global::LcUOptionSet*)(this.NativePtr) , index)!=0 )?(true):(false);
	}

	/// <summary>
	/// Overloads rather than replaces object.GetType(); dtg's int is cast to LcUData.Type with no
	/// range check.
	/// </summary>
	public unsafe LcUData.Type GetType(int index) {
		this.nwiRuntimeChecks(false);
		return (LcUData.Type)(Module1.dtg((global::LcUOptionSet*)(this.NativePtr) , index));
	}

	public unsafe int FindOption(string name) {
		this.nwiRuntimeChecks(false);
		global::LcUOptionSet* tmp_this = this.NativePtr;
		// StringToHGlobalAnsi copies name into a NUL-terminated ANSI buffer, or yields a zero
		// pointer for null. The buffer is freed once dth returns, so dth must not keep the
		// pointer.
		sbyte* tmp_name = (sbyte*)Marshal.StringToHGlobalAnsi(name).ToPointer();
		int result__ = Module1.dth((global::LcUOptionSet*)(tmp_this) , (sbyte*)(tmp_name) );
		Marshal.FreeHGlobal((IntPtr)((void*)tmp_name));
		return result__;
	}

	/// <summary>
	/// Path overload: path is marshalled the same way, data goes over as its native handle or null,
	/// and dtk's nonzero result becomes true.
	/// </summary>
	[return : MarshalAs(UnmanagedType.U1)]
	public unsafe bool GetDataValue(string path, LcUData data) {
		this.nwiRuntimeChecks(false);
		global::LcUOptionSet* tmp_this = this.NativePtr;
		sbyte* tmp_path = (sbyte*)Marshal.StringToHGlobalAnsi(path).ToPointer();
		global::LcUData* tmp_data = (data != null) ? (global::LcUData*)data.Handle.ToPointer() : null;
		int result__ = Module1.dtk((global::LcUOptionSet*)(tmp_this) , (sbyte*)(tmp_path) , (global::LcUData*)(tmp_data) );
		Marshal.FreeHGlobal((IntPtr)((void*)tmp_path));
		return ( result__!=0 )?(true):(false);
	}

	[return : MarshalAs(UnmanagedType.U1)]
	public unsafe bool GetDataValue(int index, LcUData data) {
		this.nwiRuntimeChecks(false);
		global::LcUOptionSet* tmp_this = this.NativePtr;
		global::LcUData* tmp_data = (data != null) ? (global::LcUData*)data.Handle.ToPointer() : null;
		return ( Module1.dtk((global::LcUOptionSet*)(tmp_this) , index, (global::LcUData*)(tmp_data) )!=0 )?(true):(false);
	}

	/// <summary>
	/// Hands both native pointers to dtl with the default eMERGE_COPY and returns its status mask;
	/// the overload below takes explicit flags.
	/// </summary>
	public unsafe LcUOptionSet.MergeStatus SetValues(LcUOptionSet from) {
		this.nwiRuntimeChecks(false);
		global::LcUOptionSet* tmp_this = this.NativePtr;
		global::LcUOptionSet* tmp_from = (from != null) ? (global::LcUOptionSet*)from.Handle.ToPointer() : null;
		return (LcUOptionSet.MergeStatus)(Module1.dtl((global::LcUOptionSet*)(tmp_this) , (global::LcUOptionSet*)(tmp_from) , (UInt32)(LcUOptionSet.MergeFlag)(LcUOptionSet.MergeFlag.eMERGE_COPY) ));
	}

	public unsafe LcUOptionSet.MergeStatus SetValues(LcUOptionSet from, LcUOptionSet.MergeFlag flags) {
		this.nwiRuntimeChecks(false);
		global::LcUOptionSet* tmp_this = this.NativePtr;
		global::LcUOptionSet* tmp_from = (from != null) ? (global::LcUOptionSet*)from.Handle.ToPointer() : null;
		return (LcUOptionSet.MergeStatus)(Module1.dtl((global::LcUOptionSet*)(tmp_this) , (global::LcUOptionSet*)(tmp_from) , (UInt32)(LcUOptionSet.MergeFlag)flags ));
	}

	/// <summary>
	/// Same shape as SetValues but calls dtm, again defaulting to eMERGE_COPY.
	/// </summary>
	public unsafe LcUOptionSet.MergeStatus Unite(LcUOptionSet from) {
		this.nwiRuntimeChecks(false);
		global::LcUOptionSet* tmp_this = this.NativePtr;
		global::LcUOptionSet* tmp_from = (from != null) ? (global::LcUOptionSet*)from.Handle.ToPointer() : null;
		return (LcUOptionSet.MergeStatus)(Module1.dtm((global::LcUOptionSet*)(tmp_this) , (global::LcUOptionSet*)(tmp_from) , (UInt32)(LcUOptionSet.MergeFlag)(LcUOptionSet.MergeFlag.eMERGE_COPY) ));
	}

	public unsafe LcUOptionSet.MergeStatus Unite(LcUOptionSet from, LcUOptionSet.MergeFlag flags) {
		this.nwiRuntimeChecks(false);
		global::LcUOptionSet* tmp_this = this.NativePtr;
		global::LcUOptionSet* tmp_from = (from != null) ? (global::LcUOptionSet*)from.Handle.ToPointer() : null;
		return (LcUOptionSet.MergeStatus)(Module1.dtm((global::LcUOptionSet*)(tmp_this) , (global::LcUOptionSet*)(tmp_from) , (UInt32)(LcUOptionSet.MergeFlag)flags ));
	}

	[return : MarshalAs(UnmanagedType.U1)]
	public unsafe bool IsEqualValues(LcUOptionSet p) {
		this.nwiRuntimeChecks(false);
		global::LcUOptionSet* tmp_this = this.NativePtr;
		global::LcUOptionSet* tmp_p = (p != null) ? (global::LcUOptionSet*)p.Handle.ToPointer() : null;
		return ( Module1.dto((global::LcUOptionSet*)(tmp_this) , (global::LcUOptionSet*)(tmp_p) )!=0 )?(true):(false);
	}

	[return : MarshalAs(UnmanagedType.U1)]
	public unsafe bool WriteRegistry(string section) {
		this.nwiRuntimeChecks(false);
		global::LcUOptionSet* tmp_this = this.NativePtr;
		sbyte* tmp_section = (sbyte*)Marshal.StringToHGlobalAnsi(section).ToPointer();
		// section is freed after dtp returns; this overload writes with eWRITE_DEFAULT_AS_NONE.
		int result__ = Module1.dtp((global::LcUOptionSet*)(tmp_this) , (sbyte*)(tmp_section) , (global::LcUOptionSet.WriteFlag)(LcUOptionSet.WriteFlag.eWRITE_DEFAULT_AS_NONE) );
		Marshal.FreeHGlobal((IntPtr)((void*)tmp_section));
		return ( result__!=0 )?(true):(false);
	}

	[return : MarshalAs(UnmanagedType.U1)]
	public unsafe bool WriteRegistry(string section, LcUOptionSet.WriteFlag write_flag) {
		this.nwiRuntimeChecks(false);
		global::LcUOptionSet* tmp_this = this.NativePtr;
		sbyte* tmp_section = (sbyte*)Marshal.StringToHGlobalAnsi(section).ToPointer();
		int result__ = Module1.dtp((global::LcUOptionSet*)(tmp_this) , (sbyte*)(tmp_section) , (global::LcUOptionSet.WriteFlag)write_flag );
		Marshal.FreeHGlobal((IntPtr)((void*)tmp_section));
		return ( result__!=0 )?(true):(false);
	}

	/// <summary>
	/// Same pattern as WriteRegistry, but it calls dtq with root_section.
	/// </summary>
	[return : MarshalAs(UnmanagedType.U1)]
	public unsafe bool WriteRegistryFromRoot(string root_section) {
		this.nwiRuntimeChecks(false);
		global::LcUOptionSet* tmp_this = this.NativePtr;
		sbyte* tmp_root_section = (sbyte*)Marshal.StringToHGlobalAnsi(root_section).ToPointer();
		int result__ = Module1.dtq((global::LcUOptionSet*)(tmp_this) , (sbyte*)(tmp_root_section) , (global::LcUOptionSet.WriteFlag)(LcUOptionSet.WriteFlag.eWRITE_DEFAULT_AS_NONE) );
		Marshal.FreeHGlobal((IntPtr)((void*)tmp_root_section));
		return ( result__!=0 )?(true):(false);
	}

	[return : MarshalAs(UnmanagedType.U1)]
	public unsafe bool WriteRegistryFromRoot(string root_section, LcUOptionSet.WriteFlag write_flag) {
		this.nwiRuntimeChecks(false);
		global::LcUOptionSet* tmp_this = this.NativePtr;
		sbyte* tmp_root_section = (sbyte*)Marshal.StringToHGlobalAnsi(root_section).ToPointer();
		int result__ = Module1.dtq((global::LcUOptionSet*)(tmp_this) , (sbyte*)(tmp_root_section) , (global::LcUOptionSet.WriteFlag)write_flag );
		Marshal.FreeHGlobal((IntPtr)((void*)tmp_root_section));
		return ( result__!=0 )?(true):(false);
	}

	public unsafe void SetDefaultOnAll([MarshalAs(UnmanagedType.U1)] bool b) {
		this.nwiRuntimeChecks(false);
		global::LcUOptionSet* tmp_this = this.NativePtr;
		// b is passed to dts as 1 or 0.
		Module1.dts((global::LcUOptionSet*)(tmp_this) , (b)?(1):(0) );
		// Keeps the wrapper reachable until dts has returned, so finalization can't clean up the
		// native object during the call.
		GC.KeepAlive(this);
	}

	public unsafe void ReapplyNameOverrides() {
		this.nwiRuntimeChecks(false);
		global::LcUOptionSet* tmp_this = this.NativePtr;
		Module1.dtt((global::LcUOptionSet*)(tmp_this) );
		GC.KeepAlive(this);
	}

	/// <summary>
	/// dtu receives the path and ret's native pointer, and nothing is returned; TryGetData instead
	/// reports duc's result as a bool.
	/// </summary>
	public unsafe void GetData(string path, LcUData ret) {
		this.nwiRuntimeChecks(false);
		global::LcUOptionSet* tmp_this = this.NativePtr;
		sbyte* tmp_path = (sbyte*)Marshal.StringToHGlobalAnsi(path).ToPointer();
		global::LcUData* tmp_ret = (ret != null) ? (global::LcUData*)ret.Handle.ToPointer() : null;
		Module1.dtu((global::LcUOptionSet*)(tmp_this) , (sbyte*)(tmp_path) , (global::LcUData*)(tmp_ret) );
		Marshal.FreeHGlobal((IntPtr)((void*)tmp_path));
		GC.KeepAlive(this);
	}

	/// <summary>
	/// GetInt32 through GetTime return the native value directly with no success flag; only
	/// TryGetData, GetDataValue and the setters report success as bool.
	/// </summary>
	public unsafe int GetInt32(string path) {
		this.nwiRuntimeChecks(false);
		global::LcUOptionSet* tmp_this = this.NativePtr;
		sbyte* tmp_path = (sbyte*)Marshal.StringToHGlobalAnsi(path).ToPointer();
		int result__ = Module1.dtv((global::LcUOptionSet*)(tmp_this) , (sbyte*)(tmp_path) );
		Marshal.FreeHGlobal((IntPtr)((void*)tmp_path));
		return result__;
	}

	public unsafe double GetFloat(string path) {
		this.nwiRuntimeChecks(false);
		global::LcUOptionSet* tmp_this = this.NativePtr;
		sbyte* tmp_path = (sbyte*)Marshal.StringToHGlobalAnsi(path).ToPointer();
		double result__ = Module1.dtw((global::LcUOptionSet*)(tmp_this) , (sbyte*)(tmp_path) );
		Marshal.FreeHGlobal((IntPtr)((void*)tmp_path));
		return result__;
	}

	public unsafe double GetLinearFloat(string path) {
		this.nwiRuntimeChecks(false);
		global::LcUOptionSet* tmp_this = this.NativePtr;
		sbyte* tmp_path = (sbyte*)Marshal.StringToHGlobalAnsi(path).ToPointer();
		double result__ = Module1.dtx((global::LcUOptionSet*)(tmp_this) , (sbyte*)(tmp_path) );
		Marshal.FreeHGlobal((IntPtr)((void*)tmp_path));
		return result__;
	}

	public unsafe double GetAngularFloat(string path) {
		this.nwiRuntimeChecks(false);
		global::LcUOptionSet* tmp_this = this.NativePtr;
		sbyte* tmp_path = (sbyte*)Marshal.StringToHGlobalAnsi(path).ToPointer();
		double result__ = Module1.dty((global::LcUOptionSet*)(tmp_this) , (sbyte*)(tmp_path) );
		Marshal.FreeHGlobal((IntPtr)((void*)tmp_path));
		return result__;
	}

	[return : MarshalAs(UnmanagedType.U1)]
	public unsafe bool GetBoolean(string path) {
		this.nwiRuntimeChecks(false);
		global::LcUOptionSet* tmp_this = this.NativePtr;
		sbyte* tmp_path = (sbyte*)Marshal.StringToHGlobalAnsi(path).ToPointer();
		int result__ = Module1.dtz((global::LcUOptionSet*)(tmp_this) , (sbyte*)(tmp_path) );
		Marshal.FreeHGlobal((IntPtr)((void*)tmp_path));
		return ( result__!=0 )?(true):(false);
	}

	public unsafe long GetTime(string path) {
		this.nwiRuntimeChecks(false);
		global::LcUOptionSet* tmp_this = this.NativePtr;
		sbyte* tmp_path = (sbyte*)Marshal.StringToHGlobalAnsi(path).ToPointer();
		Int64 result__ = Module1.dub((global::LcUOptionSet*)(tmp_this) , (sbyte*)(tmp_path) );
		Marshal.FreeHGlobal((IntPtr)((void*)tmp_path));
		return result__;
	}

	[return : MarshalAs(UnmanagedType.U1)]
	public unsafe bool TryGetData(string path, LcUData ret) {
		this.nwiRuntimeChecks(false);
		global::LcUOptionSet* tmp_this = this.NativePtr;
		sbyte* tmp_path = (sbyte*)Marshal.StringToHGlobalAnsi(path).ToPointer();
		global::LcUData* tmp_ret = (ret != null) ? (global::LcUData*)ret.Handle.ToPointer() : null;
		int result__ = Module1.duc((global::LcUOptionSet*)(tmp_this) , (sbyte*)(tmp_path) , (global::LcUData*)(tmp_ret) );
		Marshal.FreeHGlobal((IntPtr)((void*)tmp_path));
		return ( result__!=0 )?(true):(false);
	}

	/// <summary>
	/// Each typed setter marshals the path, passes the value to its own Module1 function and
	/// reports nonzero as true.
	/// </summary>
	[return : MarshalAs(UnmanagedType.U1)]
	public unsafe bool SetInt32(string path, int value) {
		this.nwiRuntimeChecks(false);
		global::LcUOptionSet* tmp_this = this.NativePtr;
		sbyte* tmp_path = (sbyte*)Marshal.StringToHGlobalAnsi(path).ToPointer();
		int result__ = Module1.dul((global::LcUOptionSet*)(tmp_this) , (sbyte*)(tmp_path) , value );
		Marshal.FreeHGlobal((IntPtr)((void*)tmp_path));
		return ( result__!=0 )?(true):(false);
	}

	[return : MarshalAs(UnmanagedType.U1)]
	public unsafe bool SetFloat(string path, double value) {
		this.nwiRuntimeChecks(false);
		global::LcUOptionSet* tmp_this = this.NativePtr;
		sbyte* tmp_path = (sbyte*)Marshal.StringToHGlobalAnsi(path).ToPointer();
		int result__ = Module1.dum((global::LcUOptionSet*)(tmp_this) , (sbyte*)(tmp_path) , value );
		Marshal.FreeHGlobal((IntPtr)((void*)tmp_path));
		return ( result__!=0 )?(true):(false);
	}

	[return : MarshalAs(UnmanagedType.U1)]
	public unsafe bool SetLinearFloat(string path, double value) {
		this.nwiRuntimeChecks(false);
		global::LcUOptionSet* tmp_this = this.NativePtr;
		sbyte* tmp_path = (sbyte*)Marshal.StringToHGlobalAnsi(path).ToPointer();
		int result__ = Module1.dun((global::LcUOptionSet*)(tmp_this) , (sbyte*)(tmp_path) , value );
		Marshal.FreeHGlobal((IntPtr)((void*)tmp_path));
		return ( result__!=0 )?(true):(false);
	}

	[return : MarshalAs(UnmanagedType.U1)]
	public unsafe bool SetAngularFloat(string path, double value) {
		this.nwiRuntimeChecks(false);
		global::LcUOptionSet* tmp_this = this.NativePtr;
		sbyte* tmp_path = (sbyte*)Marshal.StringToHGlobalAnsi(path).ToPointer();
		int result__ = Module1.duo((global::LcUOptionSet*)(tmp_this) , (sbyte*)(tmp_path) , value );
		Marshal.FreeHGlobal((IntPtr)((void*)tmp_path));
		return ( result__!=0 )?(true):(false);
	}

	[return : MarshalAs(UnmanagedType.U1)]
	public unsafe bool SetBoolean(string path, [MarshalAs(UnmanagedType.U1)] bool value) {
		this.nwiRuntimeChecks(false);
		global::LcUOptionSet* tmp_this = this.NativePtr;
		sbyte* tmp_path = (sbyte*)Marshal.StringToHGlobalAnsi(path).ToPointer();
		// The managed bool is mapped to 1 or 0 for dup.
		int result__ = Module1.dup((global::LcUOptionSet*)(tmp_this) , (sbyte*)(tmp_path) , (value)?(1):(0) );
		Marshal.FreeHGlobal((IntPtr)((void*)tmp_path));
		return ( result__!=0 )?(true):(false);
	}

	[return : MarshalAs(UnmanagedType.U1)]
	public unsafe bool SetTime(string path, long value) {
		this.nwiRuntimeChecks(false);
		global::LcUOptionSet* tmp_this = this.NativePtr;
		sbyte* tmp_path = (sbyte*)Marshal.StringToHGlobalAnsi(path).ToPointer();
		int result__ = Module1.dur((global::LcUOptionSet*)(tmp_this) , (sbyte*)(tmp_path) , value );
		Marshal.FreeHGlobal((IntPtr)((void*)tmp_path));
		return ( result__!=0 )?(true):(false);
	}

	[return : MarshalAs(UnmanagedType.U1)]
	public unsafe bool SetName(string path, LcUName value) {
		this.nwiRuntimeChecks(false);
		global::LcUOptionSet* tmp_this = this.NativePtr;
		sbyte* tmp_path = (sbyte*)Marshal.StringToHGlobalAnsi(path).ToPointer();
		global::LcUName* tmp_value = (value != null) ? (global::LcUName*)value.Handle.ToPointer() : null;
		int result__ = Module1.dus((global::LcUOptionSet*)(tmp_this) , (sbyte*)(tmp_path) , (global::LcUName*)(tmp_value) );
		Marshal.FreeHGlobal((IntPtr)((void*)tmp_path));
		return ( result__!=0 )?(true):(false);
	}

	/// <summary>
	/// Returns false even when obj is this instance; nwAssign does nothing and nwCopy returns null.
	/// </summary>
	[return : MarshalAs(UnmanagedType.U1)]
	public override bool Equals(object obj) {
		return false;
	}

	public override void nwAssign(object obj) {
	}

	public override object nwCopy() {
		return null;
	}

	public override string nwType() {
		return "LcUOptionSet";
	}

	/// <summary>
	/// Sets the pointer type to eREF first, then passes the native pointer to Module1.cur.
	/// </summary>
	protected override unsafe void nwiRef() {
		base.m_nwi_ptr_type = NWInit.EPtrType.eREF;
		Module1.cur((global::LcUOptionSet*)(this.nwiXPtr()) );
	}

	protected unsafe global::LcUOptionSet* nwiXPtr() {
		return (global::LcUOptionSet*)( base.m_nwi_ptr);
	}

	protected unsafe global::LcUOptionSet* NativePtr {
		get { return ((global::LcUOptionSet*)this.nwiXPtr()); }
	}
	
	private void __unmanaged_destructor__() {
		this.wrapper_cleanup(false);
	}
	
	private void __unmanaged_finalizer__() {
		// eDOES_NOT_OWN wrappers must have finalization suppressed; reaching here with one throws
		// LorravexException instead of cleaning up.
		if ( NWInit.EPtrType.eDOES_NOT_OWN == base.m_nwi_ptr_type ) {
			throw new LorravexException(
				"Internal error: !LcUOptionSet should be supressed for eDOES_NOT_OWN");
		}
		this.wrapper_cleanup(true);
	}
	
	protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
		// Explicit disposal calls wrapper_cleanup(false) and finalization calls
		// wrapper_cleanup(true); the finally blocks make base.Dispose run even if cleanup throws.
		if ( disposing ) {
			try {
				this.__unmanaged_destructor__();
			} finally {
				base.Dispose(true);
			}
		} else {
			try {
				this.__unmanaged_finalizer__();
			} finally {
				base.Dispose(false);
			}
		}
	}

}

}
