namespace PelvoTor.clr {
using System;
using System.Security.Permissions;
using LcUMemory;


[PermissionSet(SecurityAction.Assert, Unrestricted=true)]
public partial class LcOpPluginEnum : NWBase
{
	//## begin LcOpPluginEnum.docs preserve=yes
	//## end LcOpPluginEnum.docs

	//## begin LcOpPluginEnum%3E57F2A003AB.initialPublicDeclarations preserve=yes
	//## end LcOpPluginEnum%3E57F2A003AB.initialPublicDeclarations

	//## begin LcOpPluginEnum%3D5BB4CD0128.autoPublicDeclarations preserve=no
	public		enum	Caps
	{
		/// <summary>
		/// Many values repeat between groups (16, 4, 2 and 1 each appear several times). Each flag
		/// only has meaning within its own plugin type, so never test these flags across groups.
		/// </summary>
		eCAP_FORMAT_OPTIONS	= (int) 16,	// 0x00000010
		eCAP_NO_USER_PARAMS	= (int) 1073741824,	// 0x40000000
		eCAP_CUSTOM_OPTION	= (int) 536870912,	// 0x20000000
		eCAP_NO_DELAY	= (int) 268435456,	// 0x10000000
		eCAP_OPTIONAL_PLUGIN	= (int) 67108864,	// 0x04000000
		eCAP_IGNORE_LOAD_ERROR	= (int) 33554432,	// 0x02000000
		eCAP_REQUIRED_PLUGIN	= (int) 16777216,	// 0x01000000
		eCAP_HAS_SUB_OPTIONS	= (int) 262144,	// 0x00040000
		eCAP_HAS_OPTIONS	= (int) 131072,	// 0x00020000
		eCAP_OPTION_SET	= (int) 65536,	// 0x00010000
		/// <summary>
		/// The COMMENT, CLASH, PROPERTY2, PROPERTY and POLICY flag groups reuse the low bits; read
		/// them only for the matching PluginType.
		/// </summary>
		eCAP_COMMENT_BOUNDS	= (int) 4,	// 0x00000004
		eCAP_COMMENT_POSITION	= (int) 2,	// 0x00000002
		eCAP_COMMENT_IMAGELIST	= (int) 1,	// 0x00000001
		eCAP_CLASH_RESULT_TIMELINER	= (int) 32,	// 0x00000020
		eCAP_CLASH_IGNORE_TIMELINER	= (int) 16,	// 0x00000010
		eCAP_CLASH_RESULT	= (int) 8,	// 0x00000008
		eCAP_CLASH_IGNORE2	= (int) 4,	// 0x00000004
		eCAP_CLASH_IGNORE_SLOW	= (int) 2,	// 0x00000002
		eCAP_CLASH_IGNORE	= (int) 1,	// 0x00000001
		eCAP_PROPERTY2_REPLACE	= (int) 16,	// 0x00000010
		eCAP_PROPERTY2_PROPS	= (int) 8,	// 0x00000008
		eCAP_PROPERTY2_NAME	= (int) 4,	// 0x00000004
		eCAP_PROPERTY2_ADD	= (int) 2,	// 0x00000002
		eCAP_PROPERTY2_CLASS	= (int) 1,	// 0x00000001
		eCAP_PROPERTY_TEXT	= (int) 2,	// 0x00000002
		eCAP_PROPERTY_NAME	= (int) 1,	// 0x00000001
		eCAP_POLICY_PRIORITY	= (int) 4,	// 0x00000004
		eCAP_POLICY_LIGHTS	= (int) 2,	// 0x00000002
		eCAP_POLICY_BACKGROUND	= (int) 1,	// 0x00000001
		/// <summary>
		/// Export flags: for example, eCAP_EXPORT_TO_FILE | eCAP_EXPORT_DIALOG gives 0x280.
		/// </summary>
		eCAP_EXPORT_HELP	= (int) 1024,	// 0x00000400
		eCAP_EXPORT_DIALOG	= (int) 512,	// 0x00000200
		eCAP_EXPORT_TOOL	= (int) 256,	// 0x00000100
		eCAP_EXPORT_TO_FILE	= (int) 128,	// 0x00000080
		eCAP_EXPORT_IMPORT	= (int) 8,	// 0x00000008
		eCAP_EXPORT_CONTEXT_ITEM	= (int) 4,	// 0x00000004
		eCAP_EXPORT_EXPLICIT	= (int) 2,	// 0x00000002
		eCAP_EXPORT_PROGRESS	= (int) 1,	// 0x00000001
		/// <summary>
		/// Flags for scene plugins, from eCAP_LOAD (bit 0) up to eCAP_INITIAL_VIEW (bit 11).
		/// </summary>
		eCAP_INITIAL_VIEW	= (int) 2048,	// 0x00000800
		eCAP_SCENE_XREFS	= (int) 1024,	// 0x00000400
		eCAP_DONT_CACHE	= (int) 512,	// 0x00000200
		eCAP_CACHE_IN_FILE	= (int) 256,	// 0x00000100
		eCAP_EXTERNAL_CACHE	= (int) 128,	// 0x00000080
		eCAP_RENDER	= (int) 64,	// 0x00000040
		eCAP_BACKGROUND	= (int) 32,	// 0x00000020
		eCAP_RESOLVE_XREFS	= (int) 16,	// 0x00000010
		eCAP_SAVE_PROGRESS	= (int) 8,	// 0x00000008
		eCAP_LOAD_PROGRESS	= (int) 4,	// 0x00000004
		eCAP_SAVE	= (int) 2,	// 0x00000002
		eCAP_LOAD	= (int) 1	// 0x00000001
	}
	/// <summary>
	/// eEXPORT_OK is zero, so any non-zero status is a failure or a non-success outcome.
	/// </summary>
	public		enum	ExportStatus
	{
		eEXPORT_NA	= (int) 6,	// 0x00000006
		eEXPORT_CANCELED	= (int) 5,	// 0x00000005
		eEXPORT_UNIMPLEMENTED	= (int) 4,	// 0x00000004
		eEXPORT_FAIL	= (int) 3,	// 0x00000003
		eEXPORT_NO_ROOM	= (int) 2,	// 0x00000002
		eEXPORT_CANT_OPEN	= (int) 1,	// 0x00000001
		eEXPORT_OK	= (int) 0	// 0x00000000
	}
	public		enum	Part
	{
		ePART_NONE	= (int) 0,	// 0x00000000
		// The takeoff's watchers (013) name it so: no state part, only the events they add.
		eStatePartData	= ePART_NONE,
		/// <summary>
		/// ePART_ALL is not every bit; 0x3fff8f3f leaves out some bits, including ePART_EVENT,
		/// ePART_VIEWER and the undo bits 0x3000.
		/// </summary>
		ePART_ALL	= (int) 1073712959,	// 0x3fff8f3f
		ePART_SCENE_SET_ALL	= (int) 163840,	// 0x00028000
		ePART_SCENE_ALL	= (int) 315686912,	// 0x12d10000
		/// <summary>
		/// Built from the member flags, so it follows any change to them. Because
		/// ePART_FRAG_TRANSFORM already includes ePART_FRAG_TRANSFORM_PERM, the result is
		/// 0x07C00008.
		/// </summary>
		ePART_FRAG_ALL = (int) ePART_FRAG_TRANSFORM | (int) ePART_FRAG_TRANSFORM_PERM | (int) ePART_FRAG_APPEARANCE | (int) ePART_FRAG_APP_INDEX | (int) ePART_FRAG_GEOMETRY | (int) ePART_FRAG_FLAGS,
		/// <summary>
		/// 0x10000000 | 0x08000000 | 0x00200000 | 0x00100000 gives 0x18300000.
		/// </summary>
		ePART_NODE_ALL = (int) ePART_NODE_CHILDREN | (int) ePART_NODE_ATTRIBS | (int) ePART_NODE_OVERRIDES | (int) ePART_NODE_NAMES,
		ePART_PROP_ALL	= (int) 3895,	// 0x00000f37
		/// <summary>
		/// Undo mask 0x3000 covers both notify bits. eUNDO_LOCK_NONE has the same value as
		/// eUNDO_NOTIFY.
		/// </summary>
		ePART_UNDO_MASK	= (int) 12288,	// 0x00003000
		ePART_UNDO_LOCK_NONE	= (int) 4096,	// 0x00001000
		ePART_REDO_NOTIFY	= (int) 8192,	// 0x00002000
		ePART_UNDO_NOTIFY	= (int) 4096,	// 0x00001000
		/// <summary>
		/// Sign bit; the value is negative when read as an int.
		/// </summary>
		ePART_EVENT	= (int) -2147483648,	// 0x80000000
		ePART_VIEWER	= (int) 1073741824,	// 0x40000000
		ePART_ATTRIB	= (int) 536870912,	// 0x20000000
		ePART_NODE_CHILDREN	= (int) 268435456,	// 0x10000000
		ePART_NODE_ATTRIBS	= (int) 134217728,	// 0x08000000
		/// <summary>
		/// The transform flag combines its temporary part (0x8) and its permanent part
		/// (0x04000000).
		/// </summary>
		ePART_FRAG_TRANSFORM	= (int) 67108872,	// 0x04000008
		ePART_FRAG_TRANSFORM_TEMP	= (int) 8,	// 0x00000008
		ePART_FRAG_TRANSFORM_PERM	= (int) 67108864,	// 0x04000000
		ePART_FRAG_GEOMETRY	= (int) 33554432,	// 0x02000000
		ePART_FRAG_APPEARANCE	= (int) 16777216,	// 0x01000000
		ePART_FRAG_APP_INDEX	= (int) 8388608,	// 0x00800000
		ePART_FRAG_FLAGS	= (int) 4194304,	// 0x00400000
		ePART_NODE_OVERRIDES	= (int) 2097152,	// 0x00200000
		ePART_NODE_NAMES	= (int) 1048576,	// 0x00100000
		ePART_SCENE_LIGHTS	= (int) 524288,	// 0x00080000
		ePART_SELECTION	= (int) 262144,	// 0x00040000
		ePART_SCENE_SET	= (int) 131072,	// 0x00020000
		ePART_PARTITION	= (int) 65536,	// 0x00010000
		ePART_SCENE_REF	= (int) 32768,	// 0x00008000
		ePART_GLOBAL_PROPS	= (int) 16384,	// 0x00004000
		ePART_CURRENT_ANIMATION	= (int) 2048,	// 0x00000800
		ePART_CURRENT_SECTION_VIEW	= (int) 1024,	// 0x00000400
		ePART_CURRENT_PLAN_VIEW	= (int) 512,	// 0x00000200
		ePART_CURRENT_VIEW	= (int) 256,	// 0x00000100
		/// <summary>
		/// Several names share one bit (32, 16, 4, 2), so receivers cannot tell these changes
		/// apart.
		/// </summary>
		ePART_MIN_FAR_DISTANCE	= (int) 32,	// 0x00000020
		ePART_MAX_NEAR_DISTANCE	= (int) 32,	// 0x00000020
		ePART_AREA_CULL_THRESHOLD	= (int) 32,	// 0x00000020
		ePART_CULLING	= (int) 32,	// 0x00000020
		ePART_TARGET_FRAME_TIME	= (int) 16,	// 0x00000010
		ePART_SPEED	= (int) 16,	// 0x00000010
		ePART_HEADLIGHT_AMBIENT	= (int) 4,	// 0x00000004
		ePART_HEADLIGHT_INTENSITY	= (int) 4,	// 0x00000004
		ePART_HEADLIGHT	= (int) 4,	// 0x00000004
		ePART_BACKGROUND_COLOR	= (int) 2,	// 0x00000002
		ePART_BACKGROUND	= (int) 2,	// 0x00000002
		ePART_SAVED_VIEWS	= (int) 1	// 0x00000001
	}
	public		enum	PluginType
	{
		/// <summary>
		/// Numeric values must match the native plugin type codes.
		/// </summary>
		ePLUGIN_STATE_WATCHER	= (int) 20,	// 0x00000014
		ePLUGIN_RULE	= (int) 19,	// 0x00000013
		ePLUGIN_INPUT	= (int) 18,	// 0x00000012
		ePLUGIN_ANIM_FORMAT	= (int) 17,	// 0x00000011
		ePLUGIN_IMAGE_FORMAT	= (int) 16,	// 0x00000010
		ePLUGIN_MULTI_PROPERTY	= (int) 15,	// 0x0000000f
		ePLUGIN_VIEW_RENDERER_FACTORY	= (int) 14,	// 0x0000000e
		ePLUGIN_ANIM_SEQ_FACTORY	= (int) 13,	// 0x0000000d
		ePLUGIN_TIMELINER	= (int) 12,	// 0x0000000c
		ePLUGIN_PROPERTY2	= (int) 11,	// 0x0000000b
		ePLUGIN_SELECTION_TREE	= (int) 10,	// 0x0000000a
		ePLUGIN_PRESENTER	= (int) 9,	// 0x00000009
		ePLUGIN_GUI	= (int) 8,	// 0x00000008
		ePLUGIN_COMMENT	= (int) 7,	// 0x00000007
		ePLUGIN_CLASH_REPORT	= (int) 6,	// 0x00000006
		ePLUGIN_CLASH	= (int) 5,	// 0x00000005
		ePLUGIN_PROPERTY	= (int) 4,	// 0x00000004
		ePLUGIN_POLICY	= (int) 3,	// 0x00000003
		ePLUGIN_EXPORT	= (int) 2,	// 0x00000002
		ePLUGIN_SET	= (int) 1,	// 0x00000001
		ePLUGIN_SCENE	= (int) 0	// 0x00000000
	}
	//## end LcOpPluginEnum%3D5BB4CD0128.autoPublicDeclarations

	//## Other Methods (stocked)
	public LcOpPluginEnum(System.ValueType init) : base(init) {
		//## begin LcOpPluginEnum.nwiConstructor preserve=yes
		//## end LcOpPluginEnum.nwiConstructor
	}

	/// <summary>
	/// Called through FactoryDict.Factory when a native plugin pointer is wrapped; this wrapper
	/// also serves as the base of LcOpState.
	/// </summary>
	public static NWBase nwiFactory(System.ValueType init) {
		//## begin LcOpPluginEnum.nwiFactory preserve=yes
		return new LcOpPluginEnum(init);
		//## end LcOpPluginEnum.nwiFactory
	}

	/// <summary>
	/// The manager is kept only for borrowed pointers; returns null for a null pointer or an
	/// unregistered name.
	/// </summary>
	unsafe public static LcOpPluginEnum nwiCreator( IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager) {
		//## begin LcOpPluginEnum.nwiCreator preserve=yes
		global::LcOpPluginEnum*	nwi_ptr	= (global::LcOpPluginEnum*)ptr_in.ToPointer();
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
		// Tries the dynamic name before the declared one, each skipping the first two characters
		// of the native name.
		string shortname = new string(Module1.cxb(nwi_ptr, ptr_name + 2));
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
		return (LcOpPluginEnum)result;
		//## end LcOpPluginEnum.nwiCreator
	}

	/// <summary>
	/// Always false; there is no value equality.
	/// </summary>
	override public bool Equals(object obj) {
		return false;	//## LcOpPluginEnum.Equals preserve=no
	}
	override public void nwAssign(object obj) {
		//## LcOpPluginEnum.nwAssign preserve=no
	}
	override public object nwCopy() {
		return null;	//## LcOpPluginEnum.nwCopy preserve=no
	}
	override public string nwType() {
		return "LcOpPluginEnum";
		//## LcOpPluginEnum.nwType preserve=no
	}
	// "nwiXPtr - PtrDecl - Alloc {0} {1} {2}"

	unsafe protected global::LcOpPluginEnum* nwiXPtr() { return (global::LcOpPluginEnum*)m_nwi_ptr; }
	unsafe protected global::LcOpPluginEnum* NativePtr { get { return nwiXPtr(); } }

	// "nwiXfree - PtrDecl - Destruct {0} {1} {2}"
	private void C_nwiXfreeForOWN() {
		wrapper_cleanup(false);
	}
	private void C_nwiXfreeForNotOWN() {
		if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type) {
			// Finalising a non-owning wrapper is an internal error.
			throw new LorravexException("Internal error: !LcOpPluginEnum should be supressed for eDOES_NOT_OWN");
		}
		wrapper_cleanup(true);
	}

	/* Dispose can be called after the AppDomain is unloaded *
	 * or from a finaliser, so beware of accessing various   *
	 * VM or OS services.  Be careful about which branch     *
	 * contains the comments inserted (into the bodies or    *
	 * the preambles).                                      */

	protected override void Dispose(bool disposing) {
		// Explicit disposal frees as owner; finalisation takes the not-owned path.
		if (disposing) {
			try	{ C_nwiXfreeForOWN(); /* code for OWN redirector used */ }
			finally	{ base.Dispose(true); }
			return;
		}
		try	{ C_nwiXfreeForNotOWN(); /* code for NOT_OWN redirector used */ }
		finally	{ base.Dispose(false); }
	}
	//## begin LcOpPluginEnum%3E57F2A003AB.finalPublicDeclarations preserve=yes
	//## end LcOpPluginEnum%3E57F2A003AB.finalPublicDeclarations
} // end of LcOpPluginEnum
} // end of namespace PelvoTor.clr
