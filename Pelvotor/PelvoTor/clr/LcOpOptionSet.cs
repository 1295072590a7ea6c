/*
 * Wraps a native option set and adds static lifecycle calls plus methods that register named
 * find-selection and element-item-path options. The define methods share one pattern. Each copies
 * the name into unmanaged ANSI memory and passes native handles, using zero for null arguments. It
 * frees the copy in a finally, and maps the native int result to bool. nwiRef switches the wrapper
 * to reference mode and informs native code. That mode then decides whether finalization may clean
 * up.
 */
using static NativeMethods;
namespace PelvoTor.clr {

    // <summary>
    // !Class LcOpOptionSet - Options set
    // </summary>

    public partial class LcOpOptionSet : LcUExOptionSet {
        /// <summary>
        /// Creates and owns a new native option set. If nwiInit throws, base.Dispose(true) runs
        /// before the exception is rethrown.
        /// </summary>
        public LcOpOptionSet() : base((System.ValueType)null)
        {
        try {
                unsafe
                {
                nwiInit(wrapper_LcOpOptionSet_LcOpOptionSet_ctor_Exp_0_(), NWInit.EPtrType.eOWN, null);
                }
            } catch {
                base.Dispose(true);
                throw;
            }
        }
        public LcOpOptionSet(System.ValueType init) : base (init) {}

        public static NWBase nwiFactory(System.ValueType init) { return (NWBase) new LcOpOptionSet(init); }

        /// <summary>
        /// Static and forwarded directly to native code; no instance is needed.
        /// </summary>
        public static void Initialise()
        {
            unsafe
            {
            wrapper_LcOpOptionSet_Initialise();
            }
        }

        /// <summary>
        /// Static counterpart to Initialise.
        /// </summary>
        public static void Terminate()
        {
            unsafe
            {
            wrapper_LcOpOptionSet_Terminate();
            }
        }

        /// <summary>
        /// The native int result is converted so that any non-zero value reads as initialised.
        /// </summary>
        public static bool IsInitialised()
        {
            unsafe
            {
            return 0 != wrapper_LcOpOptionSet_IsInitialised();
            }
        }

        /// <summary>
        /// Registers selection under name with no validator; the missing validator is passed to
        /// native code as null. Returns true when the native call reports non-zero.
        /// </summary>
        public bool DefineFindSelection(string name, LcOpFindSelection selection)
        {
            nwiRuntimeChecks(false);
            unsafe
            {
                // The managed string is copied into unmanaged ANSI memory because the native call
                // takes a char pointer. A null name yields a zero pointer.
                sbyte* ansiName = (sbyte*) System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(name).ToPointer();
                { bool defined; try {
                    { defined = 0 != wrapper_LcOpOptionSet_DefineFindSelection(NativePtr, ansiName, (global::LcOpFindSelection*) (/*Constructing from constant null*/null ==  selection ? System.IntPtr.Zero : selection.Handle) , null); };
                } finally {
                {
                    // FreeHGlobal runs in the finally, so the unmanaged copy of the name is
                    // released even if the native call throws.
                    System.Runtime.InteropServices.Marshal.FreeHGlobal((System.IntPtr) ansiName);
                }
                }

                return defined; }
            }
        }

        /// <summary>
        /// Same as the two-argument overload, but the validator's handle is passed. A null
        /// validator still becomes IntPtr.Zero, which matches the other overload.
        /// </summary>
        public bool DefineFindSelection(string name, LcOpFindSelection selection, LcUOptionValidator validator)
        {
            nwiRuntimeChecks(false);
            unsafe
            {
                sbyte* ansiName = (sbyte*) System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(name).ToPointer();
                { bool defined; try {
                    { defined = 0 != wrapper_LcOpOptionSet_DefineFindSelection(NativePtr, ansiName, (global::LcOpFindSelection*) (/*Constructing from constant null*/null ==  selection ? System.IntPtr.Zero : selection.Handle) , (global::LcUOptionValidator*) (/*Constructing from constant null*/null ==  validator ? System.IntPtr.Zero : validator.Handle) ); };
                } finally {
                {
                    System.Runtime.InteropServices.Marshal.FreeHGlobal((System.IntPtr) ansiName);
                }
                }

                return defined; }
            }
        }

        /// <summary>
        /// The string is built from the native char pointer, so the caller gets a managed copy and
        /// nothing needs to be freed here.
        /// </summary>
        public static string FindSelectionClass()
        {
            unsafe
            {
                return new string(wrapper_LcOpOptionSet_FindSelectionClass());
            }
        }

        /// <summary>
        /// Registers path under name without a validator. It follows the same allocate, call and
        /// free sequence as DefineFindSelection.
        /// </summary>
        public bool DefineElementItemPath(string name, LcOpElementItemPath path)
        {
            nwiRuntimeChecks(false);
            unsafe
            {
                sbyte* ansiName = (sbyte*) System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(name).ToPointer();
                { bool defined; try {
                    { defined = 0 != wrapper_LcOpOptionSet_DefineElementItemPath(NativePtr, ansiName, (global::LcOpElementItemPath*) (/*Constructing from constant null*/null ==  path ? System.IntPtr.Zero : path.Handle) , null); };
                } finally {
                {
                    System.Runtime.InteropServices.Marshal.FreeHGlobal((System.IntPtr) ansiName);
                }
                }

                return defined; }
            }
        }

        /// <summary>
        /// Passes validator's handle, or zero when it is null. The ANSI name is freed in the
        /// finally whether the call succeeds or throws.
        /// </summary>
        public bool DefineElementItemPath(string name, LcOpElementItemPath path, LcUOptionValidator validator)
        {
            nwiRuntimeChecks(false);
            unsafe
            {
                sbyte* ansiName = (sbyte*) System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(name).ToPointer();
                { bool defined; try {
                    { defined = 0 != wrapper_LcOpOptionSet_DefineElementItemPath(NativePtr, ansiName, (global::LcOpElementItemPath*) (/*Constructing from constant null*/null ==  path ? System.IntPtr.Zero : path.Handle) , (global::LcUOptionValidator*) (/*Constructing from constant null*/null ==  validator ? System.IntPtr.Zero : validator.Handle) ); };
                } finally {
                {
                    System.Runtime.InteropServices.Marshal.FreeHGlobal((System.IntPtr) ansiName);
                }
                }

                return defined; }
            }
        }

        /// <summary>
        /// Returns a managed copy of the native class-name string.
        /// </summary>
        public static string ElementItemPathClass()
        {
            unsafe
            {
                return new string(wrapper_LcOpOptionSet_ElementItemPathClass());
            }
        }

        public override bool Equals(object obj)
        {
            return false;
        }

        public override void nwAssign(object obj)
        {
        }

        public override object nwCopy()
        {
            return (object) null;
        }
        public override string nwType() { return "LcOpOptionSet"; }
        /// <summary>
        /// The pointer type is set to eREF before the native reference call. This makes
        /// ReleaseOnFinalize throw instead of cleaning up if such a wrapper is later finalized. The
        /// pointer is cast to the LcUOptionSet base type that Module1.LcUOptionSet_Reference
        /// accepts.
        /// </summary>
        protected override void nwiRef()
        {
            m_nwi_ptr_type = NWInit.EPtrType.eREF;
            unsafe
            {
            Module1.LcUOptionSet_Reference((global::LcUOptionSet*) nwiXPtr());
            }
        }
        protected unsafe global::LcOpOptionSet * nwiXPtr()
        {
            return (global::LcOpOptionSet *) m_nwi_ptr;
        }
        protected unsafe global::LcOpOptionSet * NativePtr { 
            get { return nwiXPtr(); }
        }
        private void ReleaseOnDispose()
        {
            wrapper_cleanup(false);
        }
        /// <summary>
        /// eDOES_NOT_OWN and eREF pointers throw, which includes any wrapper nwiRef has switched to
        /// reference mode. All other types go to wrapper_cleanup(true).
        /// </summary>
        private void ReleaseOnFinalize()
        {
            if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
            {
                throw new LorravexException("Internal error: !LcOpOptionSet should be supressed for eDOES_NOT_OWN");
            }
            if (NWInit.EPtrType.eREF == m_nwi_ptr_type)
            {
                throw new LorravexException("Internal error: !LcOpOptionSet should be supressed for eREF");
            }
            wrapper_cleanup(true);
        }
        /// <summary>
        /// Both branches dispose the base in a finally, so base disposal happens even if the
        /// release step throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                try {
                    try {
                        ReleaseOnDispose();
                    }
                    finally {
                        base.Dispose(disposing);
                    }
                } finally {}
            else
                try {
                    try {
                        ReleaseOnFinalize();
                    }
                    finally {
                        base.Dispose(disposing);
                    }
                } finally {}
        }
    }

    // !End of LcOpOptionSet
} // !End of namespace PelvoTor.clr
