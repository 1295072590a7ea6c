/*
 * Creates and owns a native LcUFPExceptionDisabler, and adds two static calls that pass
 * floating-point control values straight through to native code. All three allocating constructors
 * follow the same pattern. Raw memory comes from OperatorNew, and the native constructor runs in
 * it. If that constructor does not return, the memory is freed. nwiInit then attaches the result
 * as an owned (eOWN) object, and any failure before that point disposes the partly built wrapper.
 * The value-type constructor and nwiCreator instead wrap a native object that already exists,
 * through the factory lookup.
 */
using System;
using System.Runtime.InteropServices;
namespace PelvoTor.clr
{
    unsafe public class LcUFPExceptionDisabler: NWBase
    {
        /// <summary>
        /// Passing a null init to the base leaves the wrapper with no native object until nwiInit
        /// attaches one below.
        /// </summary>
        unsafe public LcUFPExceptionDisabler():base((System.ValueType)null)
        {
            bool initialized = false;
            try
            {
                // The allocation size comes from the native struct's size, so it follows that
                // layout.
                global::LcUFPExceptionDisabler* _this = (global::LcUFPExceptionDisabler*) NWBaseInternal.OperatorNew((uint)sizeof(global::LcUFPExceptionDisabler));
                global::LcUFPExceptionDisabler* result = null;
                bool constructed = false;
                try
                {
                    // If OperatorNew returns null, the native constructor is skipped and nwiInit
                    // receives a null result.
                    if (_this != null)
                        result = NWBaseInternal.__CPPCTOR(_this, -1, 524319);
                    // This flag is set only after the native constructor returns, so if that
                    // constructor throws it stays false and the finally block frees the raw
                    // memory.
                    constructed = true;
                }
                finally
                {
                    if (!constructed)
                        NWBaseInternal.OperatorDelete((void*)_this);
                }
                // eOWN with a null manager makes this wrapper responsible for the native object.
                // Finalization then reaches _Destruct, which does not reject eOWN.
                nwiInit(result, NWInit.EPtrType.eOWN, null);
                initialized = true;
            }
            finally
            {
                // initialized stays false if any earlier step throws, so base.Dispose(true)
                // releases whatever the base class already holds.
                if (!initialized)
                    base.Dispose(true);
            }
        }

        /// <summary>
        /// Passes the caller's fpcw and the same fixed mask that the parameterless form uses.
        /// </summary>
        unsafe public LcUFPExceptionDisabler(int fpcw):base((System.ValueType)null)
        {
            bool initialized = false;
            try
            {
                global::LcUFPExceptionDisabler* _this = (global::LcUFPExceptionDisabler*) NWBaseInternal.OperatorNew((uint)sizeof(global::LcUFPExceptionDisabler));
                global::LcUFPExceptionDisabler* result = null;
                bool constructed = false;
                try
                {
                    if (_this != null)
                        result = NWBaseInternal.__CPPCTOR(_this, fpcw, 524319);
                    constructed = true;
                }
                finally
                {
                    if (!constructed)
                        NWBaseInternal.OperatorDelete((void*)_this);
                }
                nwiInit(result, NWInit.EPtrType.eOWN, null);
                initialized = true;
            }
            finally
            {
                if (!initialized)
                    base.Dispose(true);
            }
        }

        /// <summary>
        /// Both fpcw and mask come from the caller, and no managed range check is applied to
        /// either.
        /// </summary>
        unsafe public LcUFPExceptionDisabler(int fpcw, int mask):base((System.ValueType)null)
        {
            bool initialized = false;
            try
            {
                global::LcUFPExceptionDisabler* _this = (global::LcUFPExceptionDisabler*) NWBaseInternal.OperatorNew((uint)sizeof(global::LcUFPExceptionDisabler));
                global::LcUFPExceptionDisabler* result = null;
                bool constructed = false;
                try
                {
                    if (_this != null)
                        result = NWBaseInternal.__CPPCTOR(_this, fpcw, mask);
                    constructed = true;
                }
                finally
                {
                    if (!constructed)
                        NWBaseInternal.OperatorDelete((void*)_this);
                }
                nwiInit(result, NWInit.EPtrType.eOWN, null);
                initialized = true;
            }
            finally
            {
                if (!initialized)
                    base.Dispose(true);
            }
        }

        /// <summary>
        /// Wraps an existing native object described by init, and allocates nothing.
        /// </summary>
        public LcUFPExceptionDisabler(System.ValueType init):base(init)
        {
        }

        unsafe public static NWBase nwiFactory(System.ValueType init)
        {
            return new LcUFPExceptionDisabler(init);
        }

        /// <summary>
        /// Passes new_state and mask to native code unchanged and returns the native int as it is.
        /// No wrapper instance is needed.
        /// </summary>
        unsafe public static int ControlFP(int new_state, int mask)
        {
            return NWBaseInternal.ControlFP(new_state, mask);
        }

        unsafe public static int GetState()
        {
            // Returns the native state value unchanged.
            return NWBaseInternal.GetState();
        }

        /// <summary>
        /// Uses the same lookup as the other nwiCreator methods: null in gives null out, only
        /// eDOES_NOT_OWN and eREF keep the manager, and the resolved name is tried before the raw
        /// one.
        /// </summary>
        unsafe public static LcUFPExceptionDisabler nwiCreator(IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager)
        {
            global::LcUFPExceptionDisabler* result = (global::LcUFPExceptionDisabler*) ptr_in.ToPointer();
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
            return (LcUFPExceptionDisabler)ret;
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
            return "LcUFPExceptionDisabler";
        }

        unsafe protected global::LcUFPExceptionDisabler* nwiXPtr()
        {
            // Reinterprets the base's stored pointer with no type check.
            return (global::LcUFPExceptionDisabler*) m_nwi_ptr;
        }

        unsafe protected global::LcUFPExceptionDisabler* NativePtr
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
            // A non-owning wrapper must not be finalized through here, so it throws rather than
            // passing true to wrapper_cleanup.
            if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
                throw new LorravexException("Internal error: !LcUFPExceptionDisabler should be supressed for eDOES_NOT_OWN");
            wrapper_cleanup(true);
        }

        unsafe protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool m)
        {
            // Explicit disposal goes to _Dispose and finalization to _Destruct, and base.Dispose
            // still runs in a finally block.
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
