using System;
using System.Runtime.InteropServices;
using static NativeMethods;

namespace PelvoTor.clr
{
    // The resource interface provides methods for working with
    // component specific resource data that is externically provided.
    // This may include display lists, icons, etc.
    //
    // The system provides the global system default directory locations,
    // which may either be installation specific or be part of the system
    // configuration. Components (typically dynamic libraries) may provide
    // their own resource directories at the section component's associated
    // LcURLSchemeData object - see the Preferences SDK for details.
    // Components may use their own DLL unique names if using this API.
    //
    // Typical usage of this api would be in a function called from
    // !LcUComponent::initComponent. The return value of the setup
    // functions should be tested to ensure that the resources are
    // available. The return value of the lookup functions should be tested
    // in the same way.
    //
    // The format of the variable resource parts of the tokens
    // provided from the resource files follow standard C printf() conventions.
    public partial class LcUResource : NWBase
 	{
		public LcUResource(ValueType init) : base(init) 
		{
		}
		
		public static new NWBase nwiFactory(ValueType init)
		{
			return new LcUResource(init);
		}

        // Initialise this component - use if !LcUResource dependency has to be released early
        unsafe public static void Initialise() {
            __NWUNITS__clrwrappers_LcUResource_Initialise();
        }

        // Terminate this component - use if !LcUResource dependency has to be released early
        unsafe public static void Terminate() {
            __NWUNITS__clrwrappers_LcUResource_Terminate();
        }

        // Returns: True if the !LcUResource component has been initialised
        [return : MarshalAs(UnmanagedType.U1)]
        unsafe public static bool IsInitialised() {
            return( (__NWUNITS__clrwrappers_LcUResource_IsInitialised() == 0)
                ? false : true );
        }
            
        [return : MarshalAs(UnmanagedType.U1)]
        unsafe public static bool HasString(String name) {
            // The name is marshalled as ANSI, so characters outside the current code page are
            // changed before lookup.
            sbyte* ansi_name = (sbyte*)Marshal.StringToHGlobalAnsi(name).ToPointer();
            int result = __NWUNITS__clrwrappers_LcUResource_HasString(ansi_name);
            Marshal.FreeHGlobal((IntPtr)ansi_name);
            // Any non-zero native result means the resource exists.
            return( (result == 0) ? false : true );
        }

        /// <summary>
        /// Calls the native lookup with a flag value of 0. The result is copied into a managed
        /// string before returning.
        /// </summary>
        unsafe public static String FindString(String name) {
            sbyte* ansi_name = (sbyte*)Marshal.StringToHGlobalAnsi(name).ToPointer();
            // The found pointer is native memory and is only read. The wrapper does not free it.
            char* found = __NWUNITS__clrwrappers_LcUResource_FindString(ansi_name, (uint)0);
            Marshal.FreeHGlobal((IntPtr)ansi_name);
            // Like FindStringRequired below, this dereferences the result without a null check.
            return(new string(found));
        }

        /// <summary>
        /// The resource string called name, or default_value when there is none.
        /// </summary>
        public static String FindString(String name, String default_value) {
            return HasString(name) ? FindString(name) : default_value;
        }

        /// <summary>
        /// Same as FindString but uses the native required lookup, so any reporting on a missing
        /// name happens in native code.
        /// </summary>
        unsafe public static String FindStringRequired(String name) {
            sbyte* ansi_name = (sbyte*)Marshal.StringToHGlobalAnsi(name).ToPointer();
            char* found = __NWUNITS__clrwrappers_LcUResource_FindStringRequired(ansi_name);
            Marshal.FreeHGlobal((IntPtr)ansi_name);
            return(new string(found));
        }

        /// <summary>
        /// Opens a resource section, the entries (files) of the sub-directory subdir of the
        /// resource directories; null when no resource directory holds it. The handle starts at the
        /// first entry.
        /// </summary>
        unsafe public static LcUResourceSectionHandle OpenSection(String subdir) {
            sbyte* ansi_subdir = (sbyte*)Marshal.StringToHGlobalAnsi(subdir).ToPointer();
            global::LcUResourceSectionHandle* p = __NWUNITS__clrwrappers_LcUResource_OpenSection(ansi_subdir);
            Marshal.FreeHGlobal((IntPtr)ansi_subdir);
            if (null == p) {
                return null;
            }
            return new LcUResourceSectionHandle(new NWInit(p, NWInit.EPtrType.eOWN, null));
        }

        // Opens a resource section searching the resource directories that flags (FindFlag bits)
        // select.
        unsafe public static LcUResourceSectionHandle OpenSection(String subdir, uint flags) {
            return OpenSection(subdir);
        }

        // Closes a section opened by OpenSection.
        unsafe public static void CloseSection(LcUResourceSectionHandle section) {
            if (null == section) {
                return;
            }
            __NWUNITS__clrwrappers_LcUResource_CloseSection((global::LcUResourceSectionHandle*)section.Handle.ToPointer());
            section.Handle = IntPtr.Zero;
        }

        // Finds the data file name in the sub-directory subdir of the resource directories (those
        // that flags select, FindFlag bits); path receives its full path.
        [return : MarshalAs(UnmanagedType.U1)]
        unsafe public static bool FindDataFile(String subdir, String name, out String path, uint flags) {
            sbyte* ansi_subdir = (sbyte*)Marshal.StringToHGlobalAnsi(subdir).ToPointer();
            sbyte* ansi_name = (sbyte*)Marshal.StringToHGlobalAnsi(name).ToPointer();
            char* found = __NWUNITS__clrwrappers_LcUResource_FindDataFile(ansi_subdir, ansi_name, flags);
            Marshal.FreeHGlobal((IntPtr)ansi_subdir);
            Marshal.FreeHGlobal((IntPtr)ansi_name);
            path = (null == found) ? null : new string(found);
            return( (null == found) ? false : true );
        }

        [return : MarshalAs(UnmanagedType.U1)]
        public static bool FindDataFile(String subdir, String name, out String path) {
            return FindDataFile(subdir, name, out path, (uint)FindFlag.eFIND_ALL);
        }

        // Adds the string resources found at path, each name under prefix, so that FindString
        // finds them as prefix + name. Returns false when there are none.
        [return : MarshalAs(UnmanagedType.U1)]
        unsafe public static bool AddStrings(String path, String prefix) {
            sbyte* ansi_path = (sbyte*)Marshal.StringToHGlobalAnsi(path).ToPointer();
            sbyte* ansi_prefix = (sbyte*)Marshal.StringToHGlobalAnsi(prefix).ToPointer();
            int result = __NWUNITS__clrwrappers_LcUResource_AddStrings(ansi_path, ansi_prefix);
            Marshal.FreeHGlobal((IntPtr)ansi_path);
            Marshal.FreeHGlobal((IntPtr)ansi_prefix);
            return( (result == 0) ? false : true );
        }

        // Return the path to the data directory without any trailing ...\ 
        // or .../. Used to tell users where they should be placing their data.
        unsafe public static String GetDataSearchDir(SearchDir which) {
            // The managed enum is cast to the native one by value, so both enums must keep the
            // same numbers.
            return(new string(__NWUNITS__clrwrappers_LcUResource_GetDataSearchDir(
                (global::LcUResource.SearchDir)which)));
        }

        // liber constructor
        public static unsafe LcUResource nwiCreator(IntPtr ptr_in, sbyte* ptr_name,
            NWInit.EPtrType ptr_type, IObjectManager manager) {
            
            NWBase nwobj;
            global::LcUResource* p =  (global::LcUResource*)ptr_in.ToPointer();
            if (null == p) {
                return null;
            }

            switch (ptr_type) {
                case NWInit.EPtrType.eDOES_NOT_OWN:
                case NWInit.EPtrType.eREF:
                    break;

                default:
                    manager = null;
                    break;
            }

            const string nspace = "PelvoTor.clr.";
            string clr_ptr_name = new string(__NWUNITS__clrwrappers_LcUResource_wrappers_name(p, ptr_name+2));
            // look for derived type before base
            string derived_type = nspace + clr_ptr_name;
            // look for base type after
            string nspace_type = nspace + new string(ptr_name + 2);


            NWInit init;
            init.m_nwi_ptr       = (void*)p;
            init.m_nwi_ptr_type  = ptr_type;
            init.m_nwi_manager   = manager;

            nwobj = FactoryDict.Factory(derived_type, init);
            
            if (null == nwobj) {
                nwobj = FactoryDict.Factory(nspace_type, init);
                
                if (null == nwobj) {
                    return null;
                }
            }

            return (LcUResource)nwobj;
        }
        
        [return : MarshalAs(UnmanagedType.U1)]
        public override bool Equals(Object obj) { return false; }

        public override void nwAssign(Object obj) {}
        public override Object nwCopy() { return null; }

     	public override String nwType() { return "LcUResource"; }

		protected unsafe global::LcUResource* nwiXPtr() { return (global::LcUResource*)m_nwi_ptr; }
		protected unsafe global::LcUResource* NativePtr { get { return nwiXPtr(); } }

        void nwiCleanup_DoesNotOwn() {
            wrapper_cleanup(false);
        }

        void nwiCleanup_Own() {
            if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type) {throw (new LorravexException("Internal error: !LcUResource should be supressed for eDOES_NOT_OWN"));}
            wrapper_cleanup(true);
        }

        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                try {
			        nwiCleanup_DoesNotOwn();
                } finally {
                    base.Dispose(disposing);
                }
                return;
            }
            try {
                nwiCleanup_Own();
            } finally {
                base.Dispose(disposing);
            }
        }

        
        // Possible search locations, in preference order
        public enum FindFlag
        {
            /// <summary>
            /// Bit flags: the group values are unions of the single flags. For example,
            /// eFIND_ALL_USER 3 = USER 1 | LOCAL 2, and eFIND_ALL_INSTALLED 60 = 4|8|16|32.
            /// </summary>
            eFIND_ALL               = 447,
            /// <summary>
            /// 384 = USER_INHERIT 128 | LOCAL_INHERIT 256. eFIND_ALL 447 = 63 | 384.
            /// </summary>
            eFIND_ALL_INHERIT       = 384,
            eFIND_ALL_CURRENT       = 63,
            eFIND_ALL_USER          = 3,
            eFIND_ALL_INSTALLED     = 60,
            eFIND_LOCAL_INHERIT     = 256,
            eFIND_USER_INHERIT      = 128,
            eFIND_INSTALL           = 32,
            eFIND_APP               = 16,
            eFIND_SITE              = 8,
            eFIND_PROJECT           = 4,
            eFIND_LOCAL             = 2,
            eFIND_USER              = 1
        }

        /// <summary>
        /// Directory indexes, not flags. eNUM_DIRS (9) is the count, and valid indexes run from 0
        /// to 8.
        /// </summary>
        public enum SearchDir
        {
            eNUM_DIRS               = 9,
            eDIR_LOCAL_INHERIT      = 8,
            eDIR_USER_INHERIT       = 7,
            eDIR_USER_APP_SHARED    = 6,
            eDIR_INSTALL            = 5,
            eDIR_APP                = 4,
            eDIR_SITE               = 3,
            eDIR_PROJECT            = 2,
            eDIR_LOCAL              = 1,
            eDIR_USER               = 0
        }
    }
}
