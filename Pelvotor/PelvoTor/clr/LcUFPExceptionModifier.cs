/*
 * Creates and owns a native LcUFPExceptionModifier from a set of exception flags and a mode, using
 * the same allocate, construct, free-on-failure and nwiInit sequence as the other owning wrappers.
 * The two nested enums hold the values callers pass in. A value-type constructor, nwiFactory and
 * nwiCreator let the factory system wrap native objects that already exist, without allocating.
 */
using System;
using System.Runtime.InteropServices;
namespace PelvoTor.clr
{
    unsafe public class LcUFPExceptionModifier: NWBase
    {
        public enum Exceptions
        {
            /// <summary>
            /// Has the same numeric value as the fixed mask that LcUFPExceptionDisabler's shorter
            /// constructors pass.
            /// </summary>
            eALL_EXCEPTIONS = 524319
        }

        public enum ModificationMode
        {
            /// <summary>
            /// The constructor casts this enum to the native enum by number, so 0 and 1 are the
            /// values that reach native code.
            /// </summary>
            eENABLE = 0,
            eDISABLE = 1
        }

        /// <summary>
        /// exceptions is uint while the Exceptions enum is int-based, so a caller passing
        /// eALL_EXCEPTIONS needs an explicit cast.
        /// </summary>
        unsafe public LcUFPExceptionModifier(uint exceptions, ModificationMode mode):base((System.ValueType)null)
        {
            bool initialized = false;
            try
            {
                // Allocates exactly the native struct's size. The native constructor runs only if
                // this is non-null.
                global::LcUFPExceptionModifier* _this = (global::LcUFPExceptionModifier*) NWBaseInternal.OperatorNew((uint)sizeof(global::LcUFPExceptionModifier));
                global::LcUFPExceptionModifier* result = null;
                bool constructed = false;
                try
                {
                    if (_this != null)
                        result = NWBaseInternal.__CPPCTOR(_this, exceptions, (global::LcUFPExceptionModifier.ModificationMode)mode);
                    // Stays false if the native constructor throws, and the finally block below
                    // then frees the raw memory.
                    constructed = true;
                }
                finally
                {
                    if (!constructed)
                        NWBaseInternal.OperatorDelete((void*)_this);
                }
                // Attaches the new object as owned with no manager, so _Destruct cleans it up when
                // the wrapper is finalized.
                nwiInit(result, NWInit.EPtrType.eOWN, null);
                initialized = true;
            }
            finally
            {
                // Any failure before initialized is set makes the partly built wrapper dispose its
                // base state.
                if (!initialized)
                    base.Dispose(true);
            }
        }

        public LcUFPExceptionModifier(System.ValueType init):base(init)
        {
        }

        unsafe public static NWBase nwiFactory(System.ValueType init)
        {
            return new LcUFPExceptionModifier(init);
        }

        /// <summary>
        /// A null pointer gives null. Any pointer type other than eDOES_NOT_OWN or eREF drops the
        /// manager, and the factory is tried first by resolved name and then by raw name.
        /// </summary>
        unsafe public static LcUFPExceptionModifier nwiCreator(IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager)
        {
            global::LcUFPExceptionModifier* result = (global::LcUFPExceptionModifier*) ptr_in.ToPointer();
            NWBase ret;
            string type_name;
            string name1;
            string name2;
            if (result == null)
                return null;
            switch (ptr_type)
            {
                case NWInit.EPtrType.eDOES_NOT_OWN:
                case NWInit.EPtrType.eREF:
                    break;
                default:
                {
                    manager = null;
                    break;
                }
            }
            name2 = new string(NWBaseInternal.ResolveTypeName(result, ptr_name + 2));
            name1 = "PelvoTor.clr." + name2;
            type_name = "PelvoTor.clr." + new string(ptr_name + 2);
            NWInit init;
            init.m_nwi_ptr = result;
            init.m_nwi_ptr_type = ptr_type;
            init.m_nwi_manager = manager;
            ret = FactoryDict.Factory(name1, init);
            if (null == ret)
            {
                ret = FactoryDict.Factory(type_name, init);
                if (null == ret)
                    return null;
            }
            return (LcUFPExceptionModifier)ret;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public override bool Equals(object obj)
        {
            return false;
        }

        unsafe public override void nwAssign(object obj)
        {
        }

        unsafe public override object nwCopy()
        {
            return null;
        }

        unsafe public override string nwType()
        {
            return "LcUFPExceptionModifier";
        }

        unsafe protected global::LcUFPExceptionModifier* nwiXPtr()
        {
            // Reinterprets the stored base pointer without any type check.
            return (global::LcUFPExceptionModifier*) m_nwi_ptr;
        }

        unsafe protected global::LcUFPExceptionModifier* NativePtr
        {
            get
            {
                return nwiXPtr();
            }
        }

        unsafe void _Dispose(bool m)
        {
            wrapper_cleanup(false);
        }

        unsafe void _Destruct()
        {
            // Finalizing a non-owning wrapper is treated as an internal error and throws instead
            // of cleaning up.
            if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
                throw new LorravexException("Internal error: !LcUFPExceptionModifier should be supressed for eDOES_NOT_OWN");
            wrapper_cleanup(true);
        }

        unsafe protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool m)
        {
            // The finally blocks keep base.Dispose running whether or not this type's cleanup
            // throws.
            if (m)
            {
                try
                {
                    _Dispose(m);
                }
                finally
                {
                    base.Dispose(true);
                }
            } else {
                try
                {
                    _Destruct();
                }
                finally
                {
                    base.Dispose(m);
                }
            }
        }
    }
}
