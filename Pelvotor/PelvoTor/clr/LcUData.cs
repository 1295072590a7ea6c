using System;

using System.Runtime.InteropServices;
using v0600 = PelvoTor.api.v0600;
using v0000 = PelvoTor.api.v0000;

namespace PelvoTor.clr {
public partial class LcUData : NWBase, PelvoTor.api.v0600.IData, PelvoTor.api.v0000.IData
{
    
    #region Nested class references
    /// <summary>
    /// The values are the tag stored in the first 32-bit word of the native object. The numbering
    /// is shared with the native side, so no entry may be renumbered.
    /// </summary>
    public enum  Type {
        eTYPE_STRING = 9,
        eTYPE_NAME = 8,
        eTYPE_ANGULAR_FLOAT = 7,
        eTYPE_LINEAR_FLOAT = 6,
        eTYPE_TIME = 5,
        eTYPE_WIDESTRING = 4,
        eTYPE_BOOLEAN = 3,
        eTYPE_INT32 = 2,
        eTYPE_FLOAT = 1,
        eTYPE_NONE = 0
    }
    #endregion // Nested class references
    
    #region Constructors and admin methods
    /// <summary>
    /// Builds a name-typed value. The native object is 16 bytes: a 32-bit type tag at offset 0 and
    /// the payload at offset 8.
    /// </summary>
    public LcUData(LcUName v) : base((System.ValueType)null)
    {
        //  Track all allocations...
        bool do_delete_on_throw = false;
        // Outer guard: if anything below throws before do_delete_on_throw is set, the finally
        // disposes the half-built wrapper.
        try  { 
            unsafe { 
                // This stays null when the allocation returns null, and nwiInit then receives that
                // null.
                global::LcUData* newObj;
                // A null name is passed through to dsv as a null native pointer.
                global::LcUName* _v = null;
                    
                //  resolve input values
                if (v != null) 
                    _v = (global::LcUName*)v.Handle.ToPointer();
                
                //  call through emitted C++ class.
                global::LcUData* nwipCheck = (global::LcUData*)Module1.@new(16u);
                // Inner guard: set only after the native block is fully set up. If dsv throws
                // first, the finally deletes the raw block so it does not leak.
                bool do_delete_on_throw1 = false;
                try {
                    if (nwipCheck != null) {
                        *(int*)(nwipCheck) = 0;
                        // The tag is zeroed first, so dsv always sees a defined eTYPE_NONE object
                        // rather than uninitialised memory.
                        Module1.dsv(nwipCheck, _v);
                        newObj = nwipCheck;
                        do_delete_on_throw1 = true;
                    } else {
                        newObj = null;
                        do_delete_on_throw1 = true;
                    }
                }
                finally {
                    // This only runs on an exception path. On success or a null allocation the
                    // flag is already true and nothing is deleted.
                    if (!do_delete_on_throw1 && nwipCheck != null) {
                        Module1.delete((void*)(nwipCheck));
                    }
                    do_delete_on_throw1 = false;
                }
                
                // eOWN hands ownership of the native block to this wrapper, so Dispose or the
                // finalizer frees it.
                nwiInit(newObj, NWInit.EPtrType.eOWN, null);
            }
            
            // Reached only when nwiInit has returned, so the outer finally keeps the object.
            do_delete_on_throw = true;
        }
        finally {
            if (!do_delete_on_throw) {
                base.Dispose(true);
            }
            do_delete_on_throw = false;
        }
    }
    
    /// <summary>
    /// Builds a time value: tag eTYPE_TIME (5) with the 64-bit value at offset 8.
    /// </summary>
    public LcUData(long v) : base((System.ValueType)null)
    {
        //  Track all allocations...
        bool do_delete_on_throw = false;
        try  { 
            unsafe { 
                global::LcUData* newObj;
                
                //  call through emitted C++ class.
                global::LcUData* nwipCheck = (global::LcUData*)Module1.@new(16u);
                bool do_delete_on_throw1 = false;
                try {
                    if (nwipCheck != null) {
                        *(int*)(nwipCheck) = 0;
                        // The tag is zeroed before cvb, so cvb runs on an eTYPE_NONE object. The
                        // tag and payload are written only after it returns.
                        Module1.cvb(nwipCheck);
                        *(int*)(nwipCheck) = (int)LcUData.Type.eTYPE_TIME;
                        *(long*)(&((byte*)nwipCheck)[8]) = v;
                        newObj = nwipCheck;
                        do_delete_on_throw1 = true;
                    } else {
                        newObj = null;
                        do_delete_on_throw1 = true;
                    }
                }
                finally {
                    if (!do_delete_on_throw1 && nwipCheck != null) {
                        Module1.delete((void*)(nwipCheck));
                    }
                    do_delete_on_throw1 = false;
                }
                
                nwiInit(newObj, NWInit.EPtrType.eOWN, null);
            }
            
            do_delete_on_throw = true;
        }
        finally {
            if (!do_delete_on_throw) {
                base.Dispose(true);
            }
            do_delete_on_throw = false;
        }
    }
    
    /// <summary>
    /// Builds a boolean value, stored natively as a 32-bit int at offset 8.
    /// </summary>
    public LcUData([MarshalAs(UnmanagedType.U1)] bool v) : base((System.ValueType)null)
    {
        //  Track all allocations...
        bool do_delete_on_throw = false;
        try  { 
            unsafe { 
                global::LcUData* newObj;
                    
                //  resolve input values
                int _v;
                // Normalised to exactly 0 or 1 before it is stored.
                _v = v == false ? 0 : 1;
                
                //  call through emitted C++ class.
                global::LcUData* nwipCheck = (global::LcUData*)Module1.@new(16u);
                bool do_delete_on_throw1 = false;
                try {
                    if (nwipCheck != null) {
                        *(int*)(nwipCheck) = 0;
                        Module1.cvb(nwipCheck);
                        *(int*)(nwipCheck) = (int)LcUData.Type.eTYPE_BOOLEAN;
                        *(int*)(&((byte*)nwipCheck)[8]) = (int)_v;
                        newObj = nwipCheck;
                        do_delete_on_throw1 = true;
                    } else {
                        newObj = null;
                        do_delete_on_throw1 = true;
                    }
                }
                finally {
                    if (!do_delete_on_throw1 && nwipCheck != null) {
                        Module1.delete((void*)(nwipCheck));
                    }
                    do_delete_on_throw1 = false;
                }
                
                nwiInit(newObj, NWInit.EPtrType.eOWN, null);
            }
            
            do_delete_on_throw = true;
        }
        finally {
            if (!do_delete_on_throw) {
                base.Dispose(true);
            }
            do_delete_on_throw = false;
        }
    }
    
    /// <summary>
    /// Builds an eTYPE_INT32 value with the integer at offset 8.
    /// </summary>
    public LcUData(int v) : base((System.ValueType)null)
    {
        //  Track all allocations...
        bool do_delete_on_throw = false;
        try  { 
            unsafe { 
                global::LcUData* newObj;
                
                //  call through emitted C++ class.
                global::LcUData* nwipCheck = (global::LcUData*)Module1.@new(16u);
                bool do_delete_on_throw1 = false;
                try {
                    if (nwipCheck != null) {
                        *(int*)(nwipCheck) = 0;
                        Module1.cvb(nwipCheck);
                        *(int*)(nwipCheck) = (int)LcUData.Type.eTYPE_INT32;
                        *(int*)(&((byte*)nwipCheck)[8]) = v;
                        newObj = nwipCheck;
                        do_delete_on_throw1 = true;
                    } else {
                        newObj = null;
                        do_delete_on_throw1 = true;
                    }
                }
                finally {
                    if (!do_delete_on_throw1 && nwipCheck != null) {
                        Module1.delete((void*)(nwipCheck));
                    }
                    do_delete_on_throw1 = false;
                }
                
                nwiInit(newObj, NWInit.EPtrType.eOWN, null);
            }
            
            do_delete_on_throw = true;
        }
        finally {
            if (!do_delete_on_throw) {
                base.Dispose(true);
            }
            do_delete_on_throw = false;
        }
    }
    
    /// <summary>
    /// Lets the caller choose the float kind. dsr both initialises the block and returns the
    /// pointer that is wrapped, so newObj is whatever dsr returns.
    /// </summary>
    public LcUData(double v, LcUData.Type t) : base((System.ValueType)null)
    {
        //  Track all allocations...
        bool do_delete_on_throw = false;
        try  { 
            unsafe { 
                global::LcUData* newObj;
                
                //  call through emitted C++ class.
                global::LcUData* nwipCheck = (global::LcUData*)Module1.@new(16u);
                bool do_delete_on_throw1 = false;
                try {
                    if (nwipCheck != null) {
                        // Unlike the other constructors, the tag is not zeroed here; dsr is given
                        // the raw block.
                        newObj = Module1.dsr(nwipCheck, v, (global::LcUData.Type)t);
                        do_delete_on_throw1 = true;
                    } else {
                        newObj = null;
                        do_delete_on_throw1 = true;
                    }
                }
                finally {
                    if (!do_delete_on_throw1 && nwipCheck != null) {
                        Module1.delete((void*)(nwipCheck));
                    }
                    do_delete_on_throw1 = false;
                }
                
                nwiInit(newObj, NWInit.EPtrType.eOWN, null);
            }
            
            do_delete_on_throw = true;
        }
        finally {
            if (!do_delete_on_throw) {
                base.Dispose(true);
            }
            do_delete_on_throw = false;
        }
    }
    
    /// <summary>
    /// Builds an empty value. Only the tag is written (eTYPE_NONE); the payload at offset 8 is left
    /// as allocated.
    /// </summary>
    public LcUData() : base((System.ValueType)null)
    {
        //  Track all allocations...
        bool do_delete_on_throw = false;
        try  { 
            unsafe { 
                global::LcUData* newObj;
                
                //  call through emitted C++ class.
                global::LcUData* nwipCheck = (global::LcUData*)Module1.@new(16u);
                bool do_delete_on_throw1 = false;
                try {
                    if (nwipCheck != null) {
                        *(int*)(nwipCheck) = 0;
                        newObj = nwipCheck;
                        do_delete_on_throw1 = true;
                    } else {
                        newObj = null;
                        do_delete_on_throw1 = true;
                    }
                }
                finally {
                    if (!do_delete_on_throw1 && nwipCheck != null) {
                        Module1.delete((void*)(nwipCheck));
                    }
                    do_delete_on_throw1 = false;
                }
                
                nwiInit(newObj, NWInit.EPtrType.eOWN, null);
            }
            
            do_delete_on_throw = true;
        }
        finally {
            if (!do_delete_on_throw) {
                base.Dispose(true);
            }
            do_delete_on_throw = false;
        }
    }
    #endregion // Constructors and admin methods
    
    #region Factory class to build managed class from native pointer
    /// <summary>
    /// Wraps an existing native object described by init, with no allocation.
    /// </summary>
    public LcUData(System.ValueType init) : base(init) {}
    public static new NWBase nwiFactory(System.ValueType init) {
        return new LcUData(init);
    }
    #endregion
        
    #region Class-specific function definitions 
    #region Function versions - IData
        /// <summary>
        /// Maps the native tag to the v0600 enum. A tag outside 0..9 throws. So does 9 (narrow
        /// string), which has no case here.
        /// </summary>
        v0600.EDataType v0600.IData.Type {
            get {
                switch (this.GetType()) {
                case Type.eTYPE_NONE:
                    return v0600.EDataType.eTYPE_NONE;
                    
                case Type.eTYPE_FLOAT:
                    return v0600.EDataType.eTYPE_FLOAT;
                    
                case Type.eTYPE_INT32:
                    return v0600.EDataType.eTYPE_INT32;
                    
                case Type.eTYPE_BOOLEAN:
                    return v0600.EDataType.eTYPE_BOOLEAN;
                    
                case Type.eTYPE_WIDESTRING:
                    return v0600.EDataType.eTYPE_WIDESTRING;
                    
                case Type.eTYPE_TIME:
                    return v0600.EDataType.eTYPE_TIME;
                    
                case Type.eTYPE_LINEAR_FLOAT:
                    return v0600.EDataType.eTYPE_LINEAR_FLOAT;
                    
                case Type.eTYPE_ANGULAR_FLOAT:
                    return v0600.EDataType.eTYPE_ANGULAR_FLOAT;
                    
                case Type.eTYPE_NAME:
                    return v0600.EDataType.eTYPE_NAME;
                }
                
                throw new LorravexException("Invalid enum conversion");
            }
        }
        
        /// <summary>
        /// The text comes from Dump.
        /// </summary>
        string v0600.IData.Dump {
            get {
                string v;
                Dump(out v);
                return v;
            }
        }        
        
        /**
         *   Set the data type to undefined.
         */
        protected virtual void v0600_SetNone() 
        {
            SetNone();
        }
        
        /**
         *   Set the data type to undefined.
         */
        void v0600.IData.SetNone()
        {
            v0600_SetNone();
        }
        
        /**
         *   Set the data type to a floating point value.
         *   @param value value to set.
         */
        protected virtual void v0600_SetFloat(double value) 
        {
            SetFloat(value);
        }
        
        /**
         *   Set the data type to a floating point value.
         *   @param value value to set.
         */
        void v0600.IData.SetFloat(double value)
        {
            v0600_SetFloat(value);
        }
        
        /**
         *   Set the data type to a linear floating point value.
         *   @param value value to set.
         */
        protected virtual void v0600_SetLinearFloat(double value) 
        {
            SetLinearFloat(value);
        }
        
        /**
         *   Set the data type to a linear floating point value.
         *   @param value value to set.
         */
        void v0600.IData.SetLinearFloat(double value)
        {
            v0600_SetLinearFloat(value);
        }
        
        /**
         *   Set the data type to an angular floating point value.
         *   @param value value to set.
         */
        protected virtual void v0600_SetAngularFloat(double value) 
        {
            SetAngularFloat(value);
        }
        
        /**
         *   Set the data type to an angular floating point value.
         *   @param value value to set.
         */
        void v0600.IData.SetAngularFloat(double value)
        {
            v0600_SetAngularFloat(value);
        }
        
        /**
         *   Set the data type to an 32 bit integer.
         *   @param value value to set.
         */
        protected virtual void v0600_SetInt32(System.Int32 value) 
        {
            SetInt32(value);
        }
        
        /**
         *   Set the data type to an 32 bit integer.
         *   @param value value to set.
         */
        void v0600.IData.SetInt32(System.Int32 value)
        {
            v0600_SetInt32(value);
        }
        
        /**
         *   Set the data type to a boolean.
         *   @param value value to set.
         */
        protected virtual void v0600_SetBoolean([MarshalAs(UnmanagedType.U1)] bool value) 
        {
            SetBoolean(value);
        }
        
        /**
         *   Set the data type to a boolean.
         *   @param value value to set.
         */
        void v0600.IData.SetBoolean(bool value)
        {
            v0600_SetBoolean(value);
        }
        
        /**
         *   Set the data type to a wide string.
         *   @param value value to set.
         */
        protected virtual void v0600_SetWideString(System.String value) 
        {
            SetWideString(value);
        }
        
        /**
         *   Set the data type to a wide string.
         *   @param value value to set.
         */
        void v0600.IData.SetWideString(System.String value)
        {
            v0600_SetWideString(value);
        }
        
        /// <summary>
        /// The interface getters are strict: they throw unless the tag is exactly the requested
        /// kind. The public GetSafe* methods return zero instead.
        /// </summary>
        protected virtual System.Double v0600_GetFloat() 
        {
            if (!IsFloat())
                throw new LorravexException("Invalid Type");
            return GetSafeFloat();
        }
        
        System.Double v0600.IData.GetFloat()
        {
            return v0600_GetFloat();
        }
        
        /// <summary>
        /// Requires tag 6 exactly, even though GetSafeLinearFloat would also read tags 1 and 7.
        /// </summary>
        protected virtual System.Double v0600_GetLinearFloat() 
        {
            if (!IsLinearFloat())
                throw new LorravexException("Invalid Type");
            return GetSafeLinearFloat();
        }
        
        System.Double v0600.IData.GetLinearFloat()
        {
            return v0600_GetLinearFloat();
        }
        
        protected virtual System.Double v0600_GetAngularFloat() 
        {
            if (!IsAngularFloat())
                throw new LorravexException("Invalid Type");
            return GetSafeAngularFloat();
        }
        
        System.Double v0600.IData.GetAngularFloat()
        {
            return v0600_GetAngularFloat();
        }
        
        protected virtual System.Int32 v0600_GetInt32() 
        {
            if (!IsInt32())
                throw new LorravexException("Invalid Type");
            return GetSafeInt32();
        }
        
        System.Int32 v0600.IData.GetInt32()
        {
            return v0600_GetInt32();
        }
        
        [return: MarshalAs(UnmanagedType.U1)]
        protected virtual System.Boolean v0600_GetBoolean() 
        {
            if (!IsBoolean())
                throw new LorravexException("Invalid Type");
            return GetSafeBoolean();
        }
        
        System.Boolean v0600.IData.GetBoolean()
        {
            return v0600_GetBoolean();
        }
        
        /// <summary>
        /// A wide string needs tag 4. A narrow string (tag 9) throws here.
        /// </summary>
        protected virtual System.String v0600_GetWideString() 
        {
            if (!IsWideString())
                throw new LorravexException("Invalid Type");
            return GetSafeWideString();
        }
        
        System.String v0600.IData.GetWideString()
        {
            return v0600_GetWideString();
        }
        
        
        #endregion // Function versions - IData
        
        #region Function versions - v0000
        /// <summary>
        /// Same mapping as the v0600 property but to the v0000 enum. A tag outside 0..9, or tag 9,
        /// throws.
        /// </summary>
        v0000.EDataType v0000.IData.Type {
            get {
                switch (this.GetType()) {
                case Type.eTYPE_NONE:
                    return v0000.EDataType.eTYPE_NONE;
                    
                case Type.eTYPE_FLOAT:
                    return v0000.EDataType.eTYPE_FLOAT;
                    
                case Type.eTYPE_INT32:
                    return v0000.EDataType.eTYPE_INT32;
                    
                case Type.eTYPE_BOOLEAN:
                    return v0000.EDataType.eTYPE_BOOLEAN;
                    
                case Type.eTYPE_WIDESTRING:
                    return v0000.EDataType.eTYPE_WIDESTRING;
                    
                case Type.eTYPE_TIME:
                    return v0000.EDataType.eTYPE_TIME;
                    
                case Type.eTYPE_LINEAR_FLOAT:
                    return v0000.EDataType.eTYPE_LINEAR_FLOAT;
                    
                case Type.eTYPE_ANGULAR_FLOAT:
                    return v0000.EDataType.eTYPE_ANGULAR_FLOAT;
                    
                case Type.eTYPE_NAME:
                    return v0000.EDataType.eTYPE_NAME;
                }
                
                throw new LorravexException("Invalid enum conversion");
            }
        }
        
        string v0000.IData.Dump {
            get {
                string v;
                Dump(out v);
                return v;
            }
        }        
        
        /**
         *   Set the data type to undefined.
         */
        protected virtual void v0000_SetNone() 
        {
            SetNone();
        }
        
        /**
         *   Set the data type to undefined.
         */
        void v0000.IData.SetNone()
        {
            v0000_SetNone();
        }
        
        /**
         *   Set the data type to a floating point value.
         *   @param value value to set.
         */
        protected virtual void v0000_SetFloat(double value) 
        {
            SetFloat(value);
        }
        
        /**
         *   Set the data type to a floating point value.
         *   @param value value to set.
         */
        void v0000.IData.SetFloat(double value)
        {
            v0000_SetFloat(value);
        }
        
        /**
         *   Set the data type to a linear floating point value.
         *   @param value value to set.
         */
        protected virtual void v0000_SetLinearFloat(double value) 
        {
            SetLinearFloat(value);
        }
        
        /**
         *   Set the data type to a linear floating point value.
         *   @param value value to set.
         */
        void v0000.IData.SetLinearFloat(double value)
        {
            v0000_SetLinearFloat(value);
        }
        
        /**
         *   Set the data type to an angular floating point value.
         *   @param value value to set.
         */
        protected virtual void v0000_SetAngularFloat(double value) 
        {
            SetAngularFloat(value);
        }
        
        /**
         *   Set the data type to an angular floating point value.
         *   @param value value to set.
         */
        void v0000.IData.SetAngularFloat(double value)
        {
            v0000_SetAngularFloat(value);
        }
        
        /**
         *   Set the data type to an 32 bit integer.
         *   @param value value to set.
         */
        protected virtual void v0000_SetInt32(System.Int32 value) 
        {
            SetInt32(value);
        }
        
        /**
         *   Set the data type to an 32 bit integer.
         *   @param value value to set.
         */
        void v0000.IData.SetInt32(System.Int32 value)
        {
            v0000_SetInt32(value);
        }
        
        /**
         *   Set the data type to a boolean.
         *   @param value value to set.
         */
        protected virtual void v0000_SetBoolean([MarshalAs(UnmanagedType.U1)] bool value) 
        {
            SetBoolean(value);
        }
        
        /**
         *   Set the data type to a boolean.
         *   @param value value to set.
         */
        void v0000.IData.SetBoolean(bool value)
        {
            v0000_SetBoolean(value);
        }
        
        /**
         *   Set the data type to a wide string.
         *   @param value value to set.
         */
        protected virtual void v0000_SetWideString(System.String value) 
        {
            SetWideString(value);
        }
        
        /**
         *   Set the data type to a wide string.
         *   @param value value to set.
         */
        void v0000.IData.SetWideString(System.String value)
        {
            v0000_SetWideString(value);
        }
        
        /// <summary>
        /// The v0000 getters repeat the v0600 rule: wrong tag throws, and the right tag returns the
        /// GetSafe* value.
        /// </summary>
        protected virtual System.Double v0000_GetFloat() 
        {
            if (!IsFloat())
                throw new LorravexException("Invalid Type");
            return GetSafeFloat();
        }
        
        System.Double v0000.IData.GetFloat()
        {
            return v0000_GetFloat();
        }
        
        protected virtual System.Double v0000_GetLinearFloat() 
        {
            if (!IsLinearFloat())
                throw new LorravexException("Invalid Type");
            return GetSafeLinearFloat();
        }
        
        System.Double v0000.IData.GetLinearFloat()
        {
            return v0000_GetLinearFloat();
        }
        
        protected virtual System.Double v0000_GetAngularFloat() 
        {
            if (!IsAngularFloat())
                throw new LorravexException("Invalid Type");
            return GetSafeAngularFloat();
        }
        
        System.Double v0000.IData.GetAngularFloat()
        {
            return v0000_GetAngularFloat();
        }
        
        protected virtual System.Int32 v0000_GetInt32() 
        {
            if (!IsInt32())
                throw new LorravexException("Invalid Type");
            return GetSafeInt32();
        }
        
        System.Int32 v0000.IData.GetInt32()
        {
            return v0000_GetInt32();
        }
        
        [return: MarshalAs(UnmanagedType.U1)]
        protected virtual System.Boolean v0000_GetBoolean() 
        {
            if (!IsBoolean())
                throw new LorravexException("Invalid Type");
            return GetSafeBoolean();
        }
        
        System.Boolean v0000.IData.GetBoolean()
        {
            return v0000_GetBoolean();
        }
        
        protected virtual System.String v0000_GetWideString() 
        {
            if (!IsWideString())
                throw new LorravexException("Invalid Type");
            return GetSafeWideString();
        }
        
        System.String v0000.IData.GetWideString()
        {
            return v0000_GetWideString();
        }
        
        
        #endregion // Function versions - v0000
        #region General functions 
        /**
         *   Get the data type. 
         *   @return The value's data type.
         */
        public unsafe LcUData.Type GetType() 
        {
            // The raw tag is cast without range checking. A value outside the enum comes back as
            // an unnamed Type.
            nwiRuntimeChecks(false);
            return (LcUData.Type)(*(int*)(NativePtr));
        }  
        /**
         *   Return floating point data which allows implicit casts.
         *   @return The value of a floating point field, zero otherwise.
         */
        public unsafe double GetSafeAnyFloat() 
        {
            // Tags 1, 6 and 7 share the same double at offset 8. For example, an angular value of
            // 1.5 returns 1.5 here. Every other tag returns 0.0.
            nwiRuntimeChecks(false);
            switch (*(int*)(NativePtr)) {
            case 1:
            case 6:
            case 7:
                return *(double*)(&((byte*)NativePtr)[8]);
            default:
                return 0.0;
            }
        }  
        /**
         *   Get the floating point value.
         *   Returns zero if the data type is not a floating point type.
         */
        public unsafe double GetSafeFloat() 
        {
            // This accepts any of the three float tags, not only eTYPE_FLOAT.
            nwiRuntimeChecks(false);
            switch (*(int*)(NativePtr)) {
            case 1:
            case 6:
            case 7:
                return *(double*)(&((byte*)NativePtr)[8]);
            default:
                return 0.0;
            }
        }  
        /**
         *   Get the linear floating point value (commonly lengths).
         *   Returns zero if the data type is not a floating point type.
         */
        public unsafe double GetSafeLinearFloat() 
        {
            // This accepts tags 1, 6 and 7 alike, so a plain or angular float is also returned.
            nwiRuntimeChecks(false);
            switch (*(int*)(NativePtr)) {
            case 1:
            case 6:
            case 7:
                return *(double*)(&((byte*)NativePtr)[8]);
            default:
                return 0.0;
            }
        }  
        /**
         *   Get the angular floating point value.
         *   Returns zero if the data type is not a floating point type.
         */
        public unsafe double GetSafeAngularFloat() 
        {
            // This accepts tags 1, 6 and 7 alike, so a plain or linear float is also returned.
            nwiRuntimeChecks(false);
            switch (*(int*)(NativePtr)) {
            case 1:
            case 6:
            case 7:
                return *(double*)(&((byte*)NativePtr)[8]);
            default:
                return 0.0;
            }
        }  
        /**
         *   Get the 32 bit integer value.
         *   Returns zero if the data type is wrong.
         */
        public unsafe int GetSafeInt32() 
        {
            nwiRuntimeChecks(false);
            // Any tag other than 2 gives 0, so a stored 0 and a wrong type cannot be told apart.
            return *(int*)(NativePtr) == 2 ? *(int*)(&((byte*)NativePtr)[8]) : 0;
        }  
        /**
         *   Get the boolean value.
         *   Returns false if the data type is wrong.
         */
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool GetSafeBoolean() 
        {
            nwiRuntimeChecks(false);
            unsafe {
                {
                    global::LcUData* nwipHandle = (global::LcUData*)(NativePtr); 
                    // Any non-zero payload counts as true. A tag other than 3 gives false.
                    return (*(int*)(nwipHandle) == 3 && *(int*)(&((byte*)nwipHandle)[8]) != 0) ? true : false;
                }
            }
        }  
        /**
         *   Get the narrow string value.
         *   Returns empty string if the data type is wrong.
         */
        public unsafe string GetSafeString() 
        {
            nwiRuntimeChecks(false);
            unsafe {
                {
                    global::LcUData* nwipHandle = (global::LcUData*)(NativePtr); 
                    // A tag other than 9 passes a null pointer, which the String constructor turns
                    // into an empty string. The char* at offset 8 is read as ANSI text.
                    return new String(*(int*)(nwipHandle) == 9 ? *(sbyte**)(&((byte*)nwipHandle)[8]) : null); 
                }
            }
        }  
        /**
         *   Get the wide string value.
         *   Returns empty string if the data type is wrong.
         */
        public unsafe string GetSafeWideString() 
        {
            nwiRuntimeChecks(false);
            unsafe {
                {
                    global::LcUData* nwipHandle = (global::LcUData*)(NativePtr); 
                    // A tag other than 4 yields an empty string. Otherwise the pointer at offset 8
                    // is read as UTF-16 up to its terminator.
                    return new String(*(int*)(nwipHandle) == 4 ? *(char**)(&((byte*)nwipHandle)[8]) : null); 
                }
            }
        }  
        /**
         *   Get the time value.
         *   Returns zero if the data type is wrong.
         */
        public unsafe long GetSafeTime() 
        {
            nwiRuntimeChecks(false);
            // Any tag other than 5 gives 0.
            return *(int*)(NativePtr) == 5 ? *(long*)(&((byte*)NativePtr)[8]) : 0;
        }  
        /**
         *   Set the data type to undefined.
         */
        public unsafe void SetNone() 
        {
            nwiRuntimeChecks(false);
            unsafe {
                global::LcUData* nwipHandle = (global::LcUData*)(NativePtr);
                // cvb runs on the current contents before the tag is overwritten. Every setter
                // keeps this order.
                Module1.cvb(nwipHandle);
                *(int*)(nwipHandle) = (int)LcUData.Type.eTYPE_NONE;
                // Keeps the wrapper reachable until the native write ends, so finalisation cannot
                // free the block mid-call.
                GC.KeepAlive(this);
            }
        }  
        /**
         *   Set the data type to a floating point value.
         *   @param value value to set.
         */
        public unsafe void SetFloat(double v) 
        {
            nwiRuntimeChecks(false);
            unsafe {
                global::LcUData* nwipHandle = (global::LcUData*)(NativePtr);
                Module1.cvb(nwipHandle);
                *(int*)(nwipHandle) = (int)LcUData.Type.eTYPE_FLOAT;
                *(double*)(&((byte*)nwipHandle)[8]) = v;
                GC.KeepAlive(this);
            }
        }  
        /**
         *   Set the data type to a linear floating point value.
         *   @param value value to set.
         */
        public unsafe void SetLinearFloat(double v) 
        {
            nwiRuntimeChecks(false);
            unsafe {
                global::LcUData* nwipHandle = (global::LcUData*)(NativePtr);
                Module1.cvb(nwipHandle);
                *(int*)(nwipHandle) = (int)LcUData.Type.eTYPE_LINEAR_FLOAT;
                *(double*)(&((byte*)nwipHandle)[8]) = v;
                GC.KeepAlive(this);
            }
        }  
        /**
         *   Set the data type to an angular floating point value.
         *   @param value value to set.
         */
        public unsafe void SetAngularFloat(double v) 
        {
            nwiRuntimeChecks(false);
            unsafe {
                global::LcUData* nwipHandle = (global::LcUData*)(NativePtr);
                Module1.cvb(nwipHandle);
                *(int*)(nwipHandle) = (int)LcUData.Type.eTYPE_ANGULAR_FLOAT;
                *(double*)(&((byte*)nwipHandle)[8]) = v;
                GC.KeepAlive(this);
            }
        }  
        /**
         *   Set the data type to an 32 bit integer.
         *   @param value value to set.
         */
        public unsafe void SetInt32(int v) 
        {
            nwiRuntimeChecks(false);
            unsafe {
                global::LcUData* nwipHandle = (global::LcUData*)(NativePtr);
                Module1.cvb(nwipHandle);
                *(int*)(nwipHandle) = (int)LcUData.Type.eTYPE_INT32;
                *(int*)(&((byte*)nwipHandle)[8]) = v;
                GC.KeepAlive(this);
            }
        }  
        /**
         *   Set the data type to a boolean.
         *   @param value value to set.
         */
        public unsafe void SetBoolean([MarshalAs(UnmanagedType.U1)] bool v) 
        {
            nwiRuntimeChecks(false);
            unsafe {
                global::LcUData* nwipHandle = (global::LcUData*)(NativePtr);
                Module1.cvb(nwipHandle);
                *(int*)(nwipHandle) = (int)LcUData.Type.eTYPE_BOOLEAN;
                *(int*)(&((byte*)nwipHandle)[8]) = v == false ? 0 : 1;
                GC.KeepAlive(this);
            }
        }  
        /**
         *   Set the data type to a narrow string.
         *   @param value value to set.
         */
        public unsafe void SetString(string v) 
        {
            nwiRuntimeChecks(false);
            unsafe {
                sbyte*_v = null;   
                
                // The ANSI copy lives only for the dst call and is freed right after it, so dst
                // must take its own copy. Characters outside the ANSI code page are converted by
                // the marshaller.
                _v = (sbyte*)Marshal.StringToHGlobalAnsi(v).ToPointer();
                global::LcUData* nwipHandle = (global::LcUData*)(NativePtr);
                // If dst throws, the HGlobal buffer is not freed, because there is no try/finally
                // here.
                Module1.dst(nwipHandle, _v);
                Marshal.FreeHGlobal((System.IntPtr)_v);
                GC.KeepAlive(this);
            }
        }  
        /**
         *   Set the data type to a wide string.
         *   @param value value to set.
         */
        public unsafe void SetWideString(string v) 
        {
            nwiRuntimeChecks(false);
            fixed (char* _v = v) {
                Module1.LcUData_SetWideString((global::LcUData*)(NativePtr), _v);
            }
            GC.KeepAlive(this);
        }  
        /**
         *   The value as text.
         *   @param v receives the text.
         */
        public unsafe void Dump(out string v) 
        {
            nwiRuntimeChecks(false);
            v = new String(Module1.LcUData_Dump((global::LcUData*)(NativePtr)));
            GC.KeepAlive(this);
        }  
        /**
         *   Set the data type to a time.
         *   @param value value to set.
         */
        public unsafe void SetTime(long v) 
        {
            nwiRuntimeChecks(false);
            unsafe {
                global::LcUData* nwipHandle = (global::LcUData*)(NativePtr);
                Module1.cvb(nwipHandle);
                *(int*)(nwipHandle) = (int)LcUData.Type.eTYPE_TIME;
                *(long*)(&((byte*)nwipHandle)[8]) = v;
                GC.KeepAlive(this);
            }
        }  
        /**
         *   Set the data type to an LcUName class pointer.
         *   @param value value to set.
         */
        public unsafe void SetName(LcUName v) 
        {
            nwiRuntimeChecks(false);
            unsafe {
                global::LcUName* _v = null;
                
                // A null name is passed on to dsv as a null native pointer.
                if (v != null) 
                    _v = (global::LcUName*)v.Handle.ToPointer();
                global::LcUData* nwipHandle = (global::LcUData*)(NativePtr);
                Module1.dsv(nwipHandle, _v);
                GC.KeepAlive(this);
            }
        }  
        /**
         *   Test if the value is empty.
         *   @return True if the value is empty.
         */
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsNone() 
        {
            nwiRuntimeChecks(false);
            return *(int*)(NativePtr) == 0;
        }  
        /** 
         *   Test if the value has a floating point format.
         *   @return True if the field is a floating point value.
         */
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsAnyFloat() 
        {
            nwiRuntimeChecks(false);
            // True for tags 1, 6 and 7. This is the set the GetSafe*Float methods read.
            switch (*(int*)(NativePtr)) {
            case 1:
            case 6:
            case 7:
                return true;
            default:
                return false;
            }
        }  
        /** 
         *   Test if the data type is a float.
         *   @return True if the field is a floating point value.
         */
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsFloat() 
        {
            nwiRuntimeChecks(false);
            return *(int*)(NativePtr) == 1;
        }  
        /** 
         *   Test if the data type is a linear float.
         *   @return True if the field is a floating point linear value.
         */
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsLinearFloat() 
        {
            nwiRuntimeChecks(false);
            return *(int*)(NativePtr) == 6;
        }  
        /** 
         *   Test if the data type is an angular float.
         *   @return True if the field is a floating point angular value.
         */
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsAngularFloat() 
        {
            nwiRuntimeChecks(false);
            return *(int*)(NativePtr) == 7;
        }  
        /** 
         *   Test if the data type is an Int32.
         *   @return True if the field is a 32 bit integer.
         */
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsInt32() 
        {
            nwiRuntimeChecks(false);
            return *(int*)(NativePtr) == 2;
        }  
        /** 
         *   Test if the data type is a boolean.
         *   @return True if the field is a boolean type.
         */
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsBoolean() 
        {
            nwiRuntimeChecks(false);
            return *(int*)(NativePtr) == 3;
        }  
        /** 
         *   Test if the data type is a narrow string.
         *   @return True if the field is a narrow string.
         */
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsString() 
        {
            nwiRuntimeChecks(false);
            return *(int*)(NativePtr) == 9;
        }  
        /** 
         *   Test if the data type is a wide string.
         *   @return True if the field is a wide string.
         */
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsWideString() 
        {
            nwiRuntimeChecks(false);
            return *(int*)(NativePtr) == 4;
        }  
        /** 
         *   Test if the data type is a time.
         *   @return True if the field is a time (a 64 bit integer).
         */
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsTime() 
        {
            nwiRuntimeChecks(false);
            return *(int*)(NativePtr) == 5;
        }  
        /** 
         *   Test if the data type is a name.
         *   @return True if the field is a name class instance.
         */
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsName() 
        {
            nwiRuntimeChecks(false);
            return *(int*)(NativePtr) == 8;
        }  
        #endregion // General functions 
        #endregion // Class-specific function definitions 

    #region NWBase overrides
    #region Override wrapper object factory function
    /// <summary>
    /// Called with a native pointer and its type name; it returns the most derived registered
    /// wrapper, or null. A null pointer or no matching factory both give null.
    /// </summary>
    public static unsafe LcUData nwiCreator(IntPtr ptr_in, sbyte* ptr_name, 
            NWInit.EPtrType ptr_type, IObjectManager manager) {
            global::LcUData* ptr = (global::LcUData*)ptr_in.ToPointer();
            NWBase rc;
            string name, dyname, clrname;
            
            if (ptr == null)
                return null; 

            // The object manager is kept only for eDOES_NOT_OWN and eREF pointers. Owned pointers
            // never keep a manager.
            switch(ptr_type) {                
            case NWInit.EPtrType.eDOES_NOT_OWN: break;
            case NWInit.EPtrType.eREF: break;
            default: manager = null; break;
            };
            
            
            // The name string's first two chars are skipped. cxb supplies the name tried first,
            // and the raw name is the fallback.
            clrname = new String(Module1.cxb((void*)ptr, &(ptr_name[2])));
            
            name = "PelvoTor.clr.";
            name = name + clrname;
            
            /* Remember the derived class name if different. */
            dyname = "PelvoTor.clr.";
            clrname = new String(&(ptr_name[2]));
            dyname = dyname + clrname;
            
            /* Create a key structure... */
            NWInit key;
            key.m_nwi_ptr = ptr;
            key.m_nwi_ptr_type = ptr_type;
            key.m_nwi_manager = manager;
            
            /* Try to create a factory.  Go through the full derivation
             * sequence to find something. */
            rc = FactoryDict.Factory(name, key);
            if (rc == null) {
                /* Try an alternative */
                rc = FactoryDict.Factory(dyname, key);
                if (rc == null) {
                    /* There is no factory. */
                    return null;
                }
            }
            // The factory result is cast directly, so a factory registered under that name must
            // produce an LcUData or a subclass.
            return (LcUData)rc;
        }
    #endregion    
    #region Class-specific overrides of the Object class
    /**
     * Compare this object with a given object for equality and return
     * true if they are equal.  They may be equal if the other object
     * points to a different instance of exactly the same data, or if
     * the other pointer points to the same instance.
     * @param obj Object which is compared to this object.
     * @return 'true' if the objects are equal.
     */
    [return: MarshalAs(UnmanagedType.U1)]
    public override unsafe bool Equals(object obj) 
    {
        byte rc;
        
        if (null == obj)
            return false;
        
        if (Object.ReferenceEquals(this, obj))
            return true;
       
        // Only exact runtime type matches are compared. A subclass instance is never equal to a
        // base instance.
        if (base.GetType() != obj.GetType())
            return false;
       
        // Two wrappers over the same native block are equal without calling native code.
        if (((IntPtr)((NWBase)obj).Handle) == ((IntPtr)Handle))
            return true;
       
        // Otherwise cun compares the two native values. Its non-zero result means equal.
        rc = ((Module1.cun(nwiXPtr(), (global::LcUData*)((IntPtr)((LcUData)obj).Handle).ToPointer()) != 0) ? (byte)1 : (byte)0);
       
        return rc != 0;
    }
    #endregion // Class-specific overrides of the Object class
    #region Class-specific overrides of the NWBase class
    public override unsafe void nwAssign(object obj)
    {
       // Copies obj's native contents into this object through cuo. obj must be an LcUData, or the
       // cast throws.
       Module1.cuo(nwiXPtr(), (global::LcUData*)((IntPtr)((LcUData)obj).Handle).ToPointer());
       return;
    }
    
    public override string nwType()
    {
       return "LcUData";
    }
    
    /**
     * Cast native pointer to specific typed pointer and return it.
     * @return A native pointer of the appropriate type.
     */
    protected unsafe global::LcUData* nwiXPtr() {
            return (global::LcUData*)m_nwi_ptr;
        }
    
    #endregion // Class-specific overrides of the NWBase class
    #endregion
    #region Property access
    #region Private/Protected property accessors
    /**
     * The NativePtr property exposes the simple cast version of the 
     * nwiXPtr function.  This can also be used by derived classes. 
     */
    unsafe protected global::LcUData* NativePtr { 
        get {
            return (global::LcUData*)m_nwi_ptr;
        }
     }    
    #endregion // Private/Protected property accessors
    #endregion 
    
    #region Wrapper cleanup 
    private void CleanupOnDispose() {
            wrapper_cleanup(false);
    }
     
    /// <summary>
    /// Finalisation is not expected for wrappers that do not own their pointer. Reaching it with
    /// eDOES_NOT_OWN throws.
    /// </summary>
    private void CleanupOnFinalize() {
            switch (m_nwi_ptr_type) {         
            case NWInit.EPtrType.eDOES_NOT_OWN: 
                throw(new LorravexException(
                    "Internal error: !LcUData should be supressed for eDOES_NOT_OWN"));
            }
            wrapper_cleanup(true);
    }
     
    /// <summary>
    /// base.Dispose runs in finally on both paths, so base cleanup still happens if the wrapper
    /// cleanup throws.
    /// </summary>
    protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                try { 
                    CleanupOnDispose();
                }
                finally {
                    base.Dispose(disposing);
                }
            }
            else {
                try {
                    CleanupOnFinalize();
                }
                finally {
                    base.Dispose(disposing);
                }
            }
        }
    #endregion // Wrapper cleanup
        
} // class declaration
} // namespace declaration
