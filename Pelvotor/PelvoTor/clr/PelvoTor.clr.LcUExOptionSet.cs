/*
 * Exposes a native extended option set to managed callers. The parameterless constructor allocates
 * and constructs a fresh 40-byte native object that the wrapper owns, while the ValueType
 * constructor and nwiFactory wrap a pointer described by init. Every Define method follows the
 * same path: managed strings are copied into temporary ANSI buffers, optional objects are reduced
 * to their native Handle or to null, enums are cast to the native numbering, and Module1 performs
 * the definition before the buffers are freed. SetMyFlags and SetHelpId skip Module1 and write
 * fixed byte offsets directly, so they depend on the native layout. Disposal splits into an
 * explicit path and a finalizer path, and both end in the base Dispose; the pointer type recorded
 * on the wrapper decides whether the finalizer path may clean up.
 */
namespace PelvoTor.clr {
    using global::System;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;
    using global::System.Reflection;
    using global::System.Diagnostics;
    using global::System.Globalization;
    using global::System.Resources;
    using global::System.Runtime.CompilerServices;
    using global::System.Runtime.InteropServices;
    using global::System.Threading;
    using global::Microsoft.VisualC;
    using global::System.Data;
    using global::System.Data.Sql;
    using global::System.Data.SqlClient;
    using global::System.Data.SqlTypes;
    using global::System.Xml;
    using global::System.Xml.XPath;
    using global::System.Xml.Schema;
    using global::System.Diagnostics.CodeAnalysis;



    /// <summary>
    /// Wraps a native extended option set. Each public method checks the wrapper with
    /// nwiRuntimeChecks, calls into the native object through Module1, and keeps this wrapper alive
    /// until the native call has returned.
    /// </summary>
    public unsafe partial class LcUExOptionSet
    : global::PelvoTor.clr.LcUOptionSet
    {
        /// <summary>
        /// Passing null to the base constructor leaves the wrapper with no pointer until nwiInit
        /// attaches the new native object. The steps run in order: allocate, construct, then
        /// attach. A failure at any step is rolled back at the matching level: by the inner finally
        /// for construction and by the outer finally for the wrapper.
        /// </summary>
        public LcUExOptionSet() : 
            
        base(null)
        
        
        { 
            // This flag becomes true only as the last step of the outer try. That lets the outer
            // finally tell a fully attached wrapper from one that failed at any earlier point.
            bool initialised = false;

            
            // The outer try covers allocation, construction and nwiInit together. The inner try
            // below narrows raw-memory cleanup to the construction step alone.
            try
            { 
                // The native object is 40 bytes, pointer-aligned. SetMyFlags writes at offset 20
                // and SetHelpId at offset 24, so both offsets must stay inside this size and match
                // the native layout.
                global::LcUExOptionSet* memory = (global::LcUExOptionSet*)Module1.LcUMemory_Alloc(unchecked((uint)40), LcUMemory.Alignment.ALIGN_POINTER) ;
                // This starts null, so a null allocation result flows straight through to nwiInit
                // without Construct being called.
                global::LcUExOptionSet* native_ptr = null;
                // While this is false, the raw block still belongs to this constructor and not yet
                // to any wrapper.
                bool constructed = false;
                try
                {
                    // A null allocation skips construction and leaves native_ptr null. That null
                    // is then handed to nwiInit as it is.
                    native_ptr = (memory) == null ? null : Module1.LcUExOptionSet_Construct ( memory );
                    // This is set only after Construct returns. If Construct throws, the finally
                    // block frees the raw memory through the unwind path instead of leaking it.
                    constructed = true;
                }
                finally
                {
                    // This runs only when construction did not complete, so memory owned by a
                    // constructed object is never freed here as well.
                    if (!constructed) Module1.LcUExOptionSet_DeleteOnUnwind(memory);
                }
                
                // eOWN marks the native object as owned by this wrapper, so releasing it becomes
                // the wrapper's job on dispose or finalize.
                this.nwiInit(native_ptr, NWInit.EPtrType.eOWN, null);
                // This is reached only after nwiInit returns. From here on, the wrapper's own
                // Dispose path is responsible for the native object, so the outer finally leaves
                // it alone.
                initialised = true;
            }
            finally {
                // If allocation, construction or nwiInit throws, the partly built wrapper is
                // disposed before the exception leaves the constructor.
                if(!initialised) base.Dispose(true);
            }
        }


        /// <summary>
        /// Wraps an existing native pointer described by init. No native allocation is made here.
        /// </summary>
        public LcUExOptionSet(global::System.ValueType init
        ) : 


        base(init)
        {



        }
        
        
        
        /// <summary>
        /// Factory used to create a wrapper of this type around an existing native value.
        /// </summary>
        public static new NWBase nwiFactory(System.ValueType init)
        {
            // The init-based constructor builds the wrapper, so no native allocation happens here.
            // The new modifier hides the base class factory, so which factory is called depends on
            // the type named at the call site.
            return new LcUExOptionSet(init);
        }

        
        /// <summary>
        /// This always returns false, even when obj is this same instance.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Equals(System.Object obj)
        {
            
            // The argument is never inspected. A null obj, an object of another type, and a
            // wrapper around the same native pointer all produce false.
            return false;
        }

        /// <summary>
        /// Assigning from another object has no effect on this wrapper.
        /// </summary>
        public override void nwAssign(System.Object obj)
        {
        }

        
        /// <summary>
        /// A copy is not supported here. The result is always null.
        /// </summary>
        public override System.Object nwCopy()
        {
            // Any caller of nwCopy on this type gets null back, so the result has to be
            // null-checked before use.
            return null;
        }

        /// <summary>
        /// This returns a fixed literal, not the runtime type. A subclass that does not override
        /// nwType reports the same string.
        /// </summary>
        public override System.String nwType()
        {
            // This string matches the native type name used in the casts throughout this class.
            return "LcUExOptionSet";
        }


        /// <summary>
        /// Switches the wrapper to reference mode and adds a native reference through the base
        /// option set.
        /// </summary>
        protected override void nwiRef()
        {
            // The mode is recorded before the native reference is taken. From then on, the
            // finalizer's eDOES_NOT_OWN check no longer applies to this wrapper.
            m_nwi_ptr_type = NWInit.EPtrType.eREF;
            // The reference call is defined on the base native option set, so the extended pointer
            // is cast to the base native type for it.
            Module1.LcUOptionSet_Reference((global::LcUOptionSet*)nwiXPtr());
        }



        /// <summary>
        /// Reinterprets the stored pointer as the extended native type. This hides the base version
        /// so the Define calls get the right pointer type.
        /// </summary>
        protected new global::LcUExOptionSet* nwiXPtr()
        {
            // This is a pure reinterpretation with no type check. It relies on nwiInit having been
            // given a pointer that really is an extended option set.
            return (global::LcUExOptionSet*)m_nwi_ptr;
        }
        
        
        /// <summary>
        /// This is the same pointer as nwiXPtr. Every setter and Define method reads it through
        /// this property, and always after nwiRuntimeChecks has run.
        /// </summary>
        protected new global::LcUExOptionSet* NativePtr
        {
            get
            {
                // The extra cast changes nothing, because nwiXPtr already returns the extended
                // pointer type.
                return ((global::LcUExOptionSet*)nwiXPtr());
            }
        }

        /// <summary>
        /// This is the explicit-dispose cleanup. It passes false to wrapper_cleanup, where the
        /// finalizer path passes true.
        /// </summary>
        private void Destructor()

        {
            // This is called only from Dispose(true), inside a try whose finally still disposes
            // the base class.
            wrapper_cleanup(false);
        }

        /// <summary>
        /// Runs only on the finalizer path. A wrapper that does not own its pointer must have had
        /// finalization suppressed, so reaching here with eDOES_NOT_OWN is treated as an internal
        /// error.
        /// </summary>
        private void Finalizer()

        {
            // The check runs before any cleanup, so a wrapper that does not own its pointer never
            // reaches wrapper_cleanup from the finalizer path.
            if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
            {
                // The exception leaves Finalizer, but the finally in Dispose still calls
                // base.Dispose(false) before it propagates further.
                throw new LorravexException("Internal error: !LcUExOptionSet should be supressed for eDOES_NOT_OWN");
            }

            // Every pointer type other than eDOES_NOT_OWN reaches this call.
            wrapper_cleanup(true);
        }
        
        
        
        /// <summary>
        /// When suppressFinalize is true, this is the explicit Dispose path. When it is false, this
        /// is the finalizer path. In both cases the base class is disposed in finally, even if the
        /// cleanup step throws.
        /// </summary>
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] Boolean suppressFinalize) {


            // This chooses between two chains: Destructor then base.Dispose(true), or Finalizer
            // then base.Dispose(false). The flag value is forwarded unchanged to the base class.
            if(suppressFinalize) {
                
                try
                {

                    // The explicit path runs wrapper_cleanup(false) first, before the base class
                    // releases its own state.
                    Destructor();
                }
                finally
                {
                    // This runs even if Destructor throws, so the base class always receives its
                    // explicit dispose.
                    base.Dispose(true);
                }
        
            
            }
            else {
                try
                {
                    // On this path, Finalizer may throw for an eDOES_NOT_OWN wrapper instead of
                    // cleaning up.
                    Finalizer();
                }
                finally
                {
                    // This runs even after Finalizer throws, so the base class finalizer path is
                    // never skipped.
                    base.Dispose(false);
                }
            }
            
        }



        /// <summary>
        /// Writes the flags straight into the native object's field at byte offset 20, as a 32-bit
        /// value, with no native call.
        /// </summary>
        public void SetMyFlags(global::PelvoTor.clr.LcUOptionSet.MyFlag flags
        )
        {
            // If this check throws, NativePtr is never read and the offset-20 write below never
            // happens.
            nwiRuntimeChecks(false);
            
            
            *(Int32*)((byte*)NativePtr + 20) = (Int32)flags;
            // Keeps this wrapper reachable until the raw write is done, so the finalizer cannot
            // free the native object while it is in use.
            GC.KeepAlive(this);




        }

        /// <summary>
        /// Unlike SetMyFlags and SetHelpId, this setter goes through Module1 rather than a field
        /// write, because the name must first be marshalled into a temporary ANSI buffer.
        /// </summary>
        public void SetMyName(String name
        )
        {
            // The check comes before the buffer is allocated, so an exception here leaves no
            // unmanaged memory behind.
            nwiRuntimeChecks(false);
            
            
            // The pointer is captured once, before marshalling, and reused for the native call.
            global::LcUExOptionSet *native_ptr = this.NativePtr;

// StringToHGlobalAnsi allocates unmanaged memory that the native call only borrows, so it is
// released with FreeHGlobal right after the call returns. A null name marshals as a null pointer.
sbyte *name__tmp = (sbyte *)(void *)Marshal.StringToHGlobalAnsi(name).ToPointer() ;


// The native side gets the buffer address only for the duration of the call. It must copy the text
// if it keeps the name, because the buffer is freed on the next line.
Module1.LcUExOptionSet_SetMyName( native_ptr, name__tmp );


// A null name produces a null pointer, and FreeHGlobal does nothing for a zero pointer, so no null
// test is needed before freeing.
Marshal.FreeHGlobal( new IntPtr((void *)name__tmp) );



            // This comes after FreeHGlobal, so the wrapper stays reachable through the whole
            // marshal, call and free sequence.
            GC.KeepAlive(this);




        }

        /// <summary>
        /// Writes the help id straight into the native field at byte offset 24.
        /// </summary>
        public void SetHelpId(Int32 id
        )
        {
            // As in SetMyFlags, the check comes before the raw write. The 4-byte store covers
            // bytes 24 to 27, right after the flags at 20 to 23, and ends before byte 40.
            nwiRuntimeChecks(false);
            
            
            *(Int32*)((byte*)NativePtr + 24) = id;
            // This has the same purpose as in SetMyFlags: the wrapper must not become finalizable
            // between reading NativePtr and finishing the store.
            GC.KeepAlive(this);




        }

        /// <summary>
        /// The index is passed unchecked, so any range handling is left to the native side.
        /// </summary>
        public void RemoveOption(Int32 index
        )
        {
            // The runtime check guards only the wrapper; nothing here looks at index.
            nwiRuntimeChecks(false);
            
            
            // Module1 receives the extended pointer and the raw Int32. For example, an index of -1
            // arrives as -1.
            Module1.LcUExOptionSet_RemoveOption ( NativePtr , index );
            // This keeps the wrapper, and so the native set, alive until RemoveOption has
            // returned.
            GC.KeepAlive(this);




        }

        /// <summary>
        /// Shortest form. It uses the WORKSPACE profile, no flags, no class name and no validator,
        /// which is the same as the longest overload called with those values.
        /// </summary>
        public void DefineInt32(String path
        ,
        
        Int32 default_value
        )


        {
            // This runs before the path buffer is allocated, so if the check throws there is
            // nothing to free.
            nwiRuntimeChecks(false);
            
            
            // The pointer is read once here, and every native argument below is prepared after it.
            global::LcUExOptionSet *native_ptr = this.NativePtr;

// The path is copied into an ANSI buffer in the system default code page, so characters outside
// that code page are not kept exactly. A null path becomes a null pointer.
sbyte *path__tmp = (sbyte *)(void *)Marshal.StringToHGlobalAnsi(path).ToPointer() ;


// Flags are passed as an unsigned 32-bit value. Zero means no flags.
Module1.LcUExOptionSet_DefineInt32( native_ptr, path__tmp, default_value, global::LcUOptionSet.Profile.WORKSPACE, unchecked((UInt32)0), null, null );


// The buffer is freed after the native call returns, so the native side must not hold the path
// pointer past the call.
Marshal.FreeHGlobal( new IntPtr((void *)path__tmp) );



            // This is the last statement, so the wrapper stays reachable until after the path
            // buffer is freed.
            GC.KeepAlive(this);




        }

        /// <summary>
        /// This overload matches the shortest form, except that the caller's profile replaces
        /// WORKSPACE. Flags stay zero, and class name and validator stay null.
        /// </summary>
        public void DefineInt32(String path
        ,
        Int32 default_value
        ,
        global::PelvoTor.clr.LcUOptionSet.Profile profile
        )
        {
            // The check comes first here too, so an invalid wrapper fails before any unmanaged
            // buffer exists.
            nwiRuntimeChecks(false);
            
            
            global::LcUExOptionSet *native_ptr = this.NativePtr;

sbyte *path__tmp = (sbyte *)(void *)Marshal.StringToHGlobalAnsi(path).ToPointer() ;


// The managed Profile is cast to the native Profile by numeric value, so the two enums must keep
// the same numbering. For example, managed value 2 arrives as native value 2, whatever its name.
Module1.LcUExOptionSet_DefineInt32( native_ptr, path__tmp, default_value, (global::LcUOptionSet.Profile) profile, unchecked((UInt32)0), null, null );


Marshal.FreeHGlobal( new IntPtr((void *)path__tmp) );



            GC.KeepAlive(this);




        }

        /// <summary>
        /// This overload adds flags. Class name and validator are still passed as null.
        /// </summary>
        public void DefineInt32(String path
        ,
        Int32 default_value
        ,
        global::PelvoTor.clr.LcUOptionSet.Profile profile
        ,
        global::PelvoTor.clr.LcUOptionSet.Flag flags
        )
        {
            nwiRuntimeChecks(false);
            
            
            global::LcUExOptionSet *native_ptr = this.NativePtr;

sbyte *path__tmp = (sbyte *)(void *)Marshal.StringToHGlobalAnsi(path).ToPointer() ;


// The unchecked cast keeps the flag bits as they are. A Flag with a negative underlying value,
// such as -1, reaches the native side as the same 32 bits read as unsigned, 4294967295, instead of
// throwing in a checked context.
Module1.LcUExOptionSet_DefineInt32( native_ptr, path__tmp, default_value, (global::LcUOptionSet.Profile) profile, unchecked((UInt32)flags), null, null );


Marshal.FreeHGlobal( new IntPtr((void *)path__tmp) );



            GC.KeepAlive(this);




        }

        /// <summary>
        /// This overload adds class_name, which needs a second ANSI buffer alongside the path
        /// buffer.
        /// </summary>
        public void DefineInt32(String path
        ,
        Int32 default_value
        ,
        global::PelvoTor.clr.LcUOptionSet.Profile profile
        ,
        global::PelvoTor.clr.LcUOptionSet.Flag flags
        ,
        String class_name
        )
        {
            nwiRuntimeChecks(false);
            
            
            // This is declared up front and assigned after the path buffer, so the buffers are
            // allocated path first, then class name.
            sbyte * class_name__tmp_0003_;
            global::LcUExOptionSet *native_ptr = this.NativePtr;


sbyte *path__tmp = (sbyte *)(void *)Marshal.StringToHGlobalAnsi(path).ToPointer() ;


// A null class_name becomes a null pointer, the same value the shorter overloads pass.
class_name__tmp_0003_ = (sbyte *)(void *)Marshal.StringToHGlobalAnsi(class_name).ToPointer() ;


// Class name now fills the sixth argument, and the validator slot is still null.
Module1.LcUExOptionSet_DefineInt32( native_ptr, path__tmp, default_value, (global::LcUOptionSet.Profile) profile, unchecked((UInt32)flags), class_name__tmp_0003_, null );


// Both buffers are freed only after the native call returns. If that call throws, neither
// FreeHGlobal runs.
Marshal.FreeHGlobal( new IntPtr((void *)path__tmp) );
Marshal.FreeHGlobal( new IntPtr((void *)class_name__tmp_0003_) );



            GC.KeepAlive(this);




        }

        /// <summary>
        /// Here the caller supplies every argument of the native DefineInt32; each shorter overload
        /// fixes one or more of the trailing ones.
        /// </summary>
        public void DefineInt32(String path
        ,
        Int32 default_value
        ,
        global::PelvoTor.clr.LcUOptionSet.Profile profile
        ,
        global::PelvoTor.clr.LcUOptionSet.Flag flags
        ,
        String class_name
        ,
        global::PelvoTor.clr.LcUOptionValidator validator
        )
        {
            nwiRuntimeChecks(false);
            
            
            // This starts unassigned and is set to null just before the validator test, so a
            // missing validator is passed as a null pointer.
            global::LcUOptionValidator *validator__tmp_0004_;
            sbyte * class_name__tmp_0003_;
            global::LcUExOptionSet *native_ptr = this.NativePtr;


// The path buffer is the first unmanaged allocation in this method, and the class name buffer
// follows it.
sbyte *path__tmp = (sbyte *)(void *)Marshal.StringToHGlobalAnsi(path).ToPointer() ;


class_name__tmp_0003_ = (sbyte *)(void *)Marshal.StringToHGlobalAnsi(class_name).ToPointer() ;

// This is null by default, so a missing validator needs no Handle lookup.
validator__tmp_0004_ = null;
// The managed reference is tested first, so Handle is read only on a non-null validator and never
// through a null reference.
if (validator != null)
{
    // Only the validator's native Handle is passed. The managed validator is not kept alive by
    // this method past the call.
    validator__tmp_0004_ = (global::LcUOptionValidator *)((void *)validator.Handle);
}
// The validator pointer is the last argument, and the shorter DefineInt32 overloads never set it.
Module1.LcUExOptionSet_DefineInt32( native_ptr, path__tmp, default_value, (global::LcUOptionSet.Profile) profile, unchecked((UInt32)flags), class_name__tmp_0003_, validator__tmp_0004_ );


Marshal.FreeHGlobal( new IntPtr((void *)path__tmp) );
Marshal.FreeHGlobal( new IntPtr((void *)class_name__tmp_0003_) );



            // Only this wrapper is kept alive here; path, class_name and validator stay the
            // caller's references.
            GC.KeepAlive(this);




        }

        /// <summary>
        /// Double options follow the same overload pattern as DefineInt32, with WORKSPACE, zero
        /// flags and nulls as the defaults.
        /// </summary>
        public void DefineFloat(String path
        ,
        
        Double default_value
        )


        {
            // This has the same shape as the shortest DefineInt32, but the default is a Double
            // handed to Module1 without conversion.
            nwiRuntimeChecks(false);
            
            
            global::LcUExOptionSet *native_ptr = this.NativePtr;

// A null path becomes a null pointer here, as in every Define method.
sbyte *path__tmp = (sbyte *)(void *)Marshal.StringToHGlobalAnsi(path).ToPointer() ;


// The double default takes the third argument, the same slot DefineInt32 uses for its Int32.
Module1.LcUExOptionSet_DefineFloat( native_ptr, path__tmp, default_value, global::LcUOptionSet.Profile.WORKSPACE, unchecked((UInt32)0), null, null );


Marshal.FreeHGlobal( new IntPtr((void *)path__tmp) );



            // This keeps the wrapper alive until the path buffer is released.
            GC.KeepAlive(this);




        }

        /// <summary>
        /// This overload takes the caller's profile; flags stay zero, and class name and validator
        /// stay null.
        /// </summary>
        public void DefineFloat(String path
        ,
        Double default_value
        ,
        global::PelvoTor.clr.LcUOptionSet.Profile profile
        )
        {
            nwiRuntimeChecks(false);
            
            
            global::LcUExOptionSet *native_ptr = this.NativePtr;

sbyte *path__tmp = (sbyte *)(void *)Marshal.StringToHGlobalAnsi(path).ToPointer() ;


// The profile is cast by numeric value into the native enum, as in DefineInt32.
Module1.LcUExOptionSet_DefineFloat( native_ptr, path__tmp, default_value, (global::LcUOptionSet.Profile) profile, unchecked((UInt32)0), null, null );


Marshal.FreeHGlobal( new IntPtr((void *)path__tmp) );



            GC.KeepAlive(this);




        }

        /// <summary>
        /// This overload adds flags, with class name and validator still null.
        /// </summary>
        public void DefineFloat(String path
        ,
        Double default_value
        ,
        global::PelvoTor.clr.LcUOptionSet.Profile profile
        ,
        global::PelvoTor.clr.LcUOptionSet.Flag flags
        )
        {
            nwiRuntimeChecks(false);
            
            
            global::LcUExOptionSet *native_ptr = this.NativePtr;

sbyte *path__tmp = (sbyte *)(void *)Marshal.StringToHGlobalAnsi(path).ToPointer() ;


// The flag bits pass unchecked, so they reach the native side unchanged even when the top bit is
// set.
Module1.LcUExOptionSet_DefineFloat( native_ptr, path__tmp, default_value, (global::LcUOptionSet.Profile) profile, unchecked((UInt32)flags), null, null );


Marshal.FreeHGlobal( new IntPtr((void *)path__tmp) );



            GC.KeepAlive(this);




        }

        /// <summary>
        /// This overload adds class_name, which takes a second ANSI buffer.
        /// </summary>
        public void DefineFloat(String path
        ,
        Double default_value
        ,
        global::PelvoTor.clr.LcUOptionSet.Profile profile
        ,
        global::PelvoTor.clr.LcUOptionSet.Flag flags
        ,
        String class_name
        )
        {
            nwiRuntimeChecks(false);
            
            
            // This holds the class name buffer, which is freed after path once the native call
            // returns.
            sbyte * class_name__tmp_0005_;
            global::LcUExOptionSet *native_ptr = this.NativePtr;


sbyte *path__tmp = (sbyte *)(void *)Marshal.StringToHGlobalAnsi(path).ToPointer() ;


class_name__tmp_0005_ = (sbyte *)(void *)Marshal.StringToHGlobalAnsi(class_name).ToPointer() ;


// Class name fills the sixth argument, and the validator slot remains null.
Module1.LcUExOptionSet_DefineFloat( native_ptr, path__tmp, default_value, (global::LcUOptionSet.Profile) profile, unchecked((UInt32)flags), class_name__tmp_0005_, null );


Marshal.FreeHGlobal( new IntPtr((void *)path__tmp) );
Marshal.FreeHGlobal( new IntPtr((void *)class_name__tmp_0005_) );



            GC.KeepAlive(this);




        }

        /// <summary>
        /// This is the longest DefineFloat form. The caller supplies profile, flags, class name and
        /// validator.
        /// </summary>
        public void DefineFloat(String path
        ,
        Double default_value
        ,
        global::PelvoTor.clr.LcUOptionSet.Profile profile
        ,
        global::PelvoTor.clr.LcUOptionSet.Flag flags
        ,
        String class_name
        ,
        global::PelvoTor.clr.LcUOptionValidator validator
        )
        {
            nwiRuntimeChecks(false);
            
            
            // The validator's native pointer goes here, or null when no validator is given.
            global::LcUOptionValidator *validator__tmp_0006_;
            sbyte * class_name__tmp_0005_;
            global::LcUExOptionSet *native_ptr = this.NativePtr;


sbyte *path__tmp = (sbyte *)(void *)Marshal.StringToHGlobalAnsi(path).ToPointer() ;


class_name__tmp_0005_ = (sbyte *)(void *)Marshal.StringToHGlobalAnsi(class_name).ToPointer() ;

// This starts as null, so a null validator costs no Handle access.
validator__tmp_0006_ = null;
if (validator != null)
{
    // Only the native Handle crosses; the managed validator is not referenced by the native call.
    validator__tmp_0006_ = (global::LcUOptionValidator *)((void *)validator.Handle);
}
// All seven arguments are caller-supplied here. For example, with validator null this call is
// identical to the class_name overload.
Module1.LcUExOptionSet_DefineFloat( native_ptr, path__tmp, default_value, (global::LcUOptionSet.Profile) profile, unchecked((UInt32)flags), class_name__tmp_0005_, validator__tmp_0006_ );


Marshal.FreeHGlobal( new IntPtr((void *)path__tmp) );
Marshal.FreeHGlobal( new IntPtr((void *)class_name__tmp_0005_) );



            // This comes after both frees, so the wrapper outlives the whole native exchange.
            GC.KeepAlive(this);




        }

        /// <summary>
        /// Linear float option with the same defaults as DefineFloat.
        /// </summary>
        public void DefineLinearFloat(String path
        ,
        
        Double default_value
        )


        {
            // This is the linear counterpart of the shortest DefineFloat, with the same defaults
            // and a different Module1 entry point.
            nwiRuntimeChecks(false);
            
            
            global::LcUExOptionSet *native_ptr = this.NativePtr;

// The path marshalling is the same as in the other Define methods, including a null path becoming
// a null pointer.
sbyte *path__tmp = (sbyte *)(void *)Marshal.StringToHGlobalAnsi(path).ToPointer() ;


// Apart from the Module1 entry point, the arguments match DefineFloat exactly: WORKSPACE, zero
// flags and two nulls.
Module1.LcUExOptionSet_DefineLinearFloat( native_ptr, path__tmp, default_value, global::LcUOptionSet.Profile.WORKSPACE, unchecked((UInt32)0), null, null );


Marshal.FreeHGlobal( new IntPtr((void *)path__tmp) );



            // This keeps the wrapper reachable until after the path buffer is freed.
            GC.KeepAlive(this);




        }

        /// <summary>
        /// This overload takes the caller's profile; flags stay zero, and class name and validator
        /// stay null.
        /// </summary>
        public void DefineLinearFloat(String path
        ,
        Double default_value
        ,
        global::PelvoTor.clr.LcUOptionSet.Profile profile
        )
        {
            nwiRuntimeChecks(false);
            
            
            global::LcUExOptionSet *native_ptr = this.NativePtr;

sbyte *path__tmp = (sbyte *)(void *)Marshal.StringToHGlobalAnsi(path).ToPointer() ;


// The managed profile is converted by numeric value into the native Profile.
Module1.LcUExOptionSet_DefineLinearFloat( native_ptr, path__tmp, default_value, (global::LcUOptionSet.Profile) profile, unchecked((UInt32)0), null, null );


Marshal.FreeHGlobal( new IntPtr((void *)path__tmp) );



            GC.KeepAlive(this);




        }

        /// <summary>
        /// This overload adds flags, still without class name or validator.
        /// </summary>
        public void DefineLinearFloat(String path
        ,
        Double default_value
        ,
        global::PelvoTor.clr.LcUOptionSet.Profile profile
        ,
        global::PelvoTor.clr.LcUOptionSet.Flag flags
        )
        {
            nwiRuntimeChecks(false);
            
            
            global::LcUExOptionSet *native_ptr = this.NativePtr;

sbyte *path__tmp = (sbyte *)(void *)Marshal.StringToHGlobalAnsi(path).ToPointer() ;


// The flags are reinterpreted unchecked as UInt32, so their bits pass unchanged.
Module1.LcUExOptionSet_DefineLinearFloat( native_ptr, path__tmp, default_value, (global::LcUOptionSet.Profile) profile, unchecked((UInt32)flags), null, null );


Marshal.FreeHGlobal( new IntPtr((void *)path__tmp) );



            GC.KeepAlive(this);




        }

        /// <summary>
        /// This overload adds class_name and therefore a second temporary buffer.
        /// </summary>
        public void DefineLinearFloat(String path
        ,
        Double default_value
        ,
        global::PelvoTor.clr.LcUOptionSet.Profile profile
        ,
        global::PelvoTor.clr.LcUOptionSet.Flag flags
        ,
        String class_name
        )
        {
            nwiRuntimeChecks(false);
            
            
            // This holds the class name buffer allocated after path.
            sbyte * class_name__tmp_0007_;
            global::LcUExOptionSet *native_ptr = this.NativePtr;


sbyte *path__tmp = (sbyte *)(void *)Marshal.StringToHGlobalAnsi(path).ToPointer() ;


class_name__tmp_0007_ = (sbyte *)(void *)Marshal.StringToHGlobalAnsi(class_name).ToPointer() ;


// Class name is the sixth argument, and the validator stays null.
Module1.LcUExOptionSet_DefineLinearFloat( native_ptr, path__tmp, default_value, (global::LcUOptionSet.Profile) profile, unchecked((UInt32)flags), class_name__tmp_0007_, null );


Marshal.FreeHGlobal( new IntPtr((void *)path__tmp) );
Marshal.FreeHGlobal( new IntPtr((void *)class_name__tmp_0007_) );



            GC.KeepAlive(this);




        }

        /// <summary>
        /// This is the longest DefineLinearFloat form, with every native argument supplied by the
        /// caller.
        /// </summary>
        public void DefineLinearFloat(String path
        ,
        Double default_value
        ,
        global::PelvoTor.clr.LcUOptionSet.Profile profile
        ,
        global::PelvoTor.clr.LcUOptionSet.Flag flags
        ,
        String class_name
        ,
        global::PelvoTor.clr.LcUOptionValidator validator
        )
        {
            nwiRuntimeChecks(false);
            
            
            global::LcUOptionValidator *validator__tmp_0008_;
            sbyte * class_name__tmp_0007_;
            global::LcUExOptionSet *native_ptr = this.NativePtr;


sbyte *path__tmp = (sbyte *)(void *)Marshal.StringToHGlobalAnsi(path).ToPointer() ;


class_name__tmp_0007_ = (sbyte *)(void *)Marshal.StringToHGlobalAnsi(class_name).ToPointer() ;

// This is null unless a validator is given, and then it is set from its Handle.
validator__tmp_0008_ = null;
if (validator != null)
{
    validator__tmp_0008_ = (global::LcUOptionValidator *)((void *)validator.Handle);
}
// The validator pointer is the last argument; the other arguments match the class_name overload.
Module1.LcUExOptionSet_DefineLinearFloat( native_ptr, path__tmp, default_value, (global::LcUOptionSet.Profile) profile, unchecked((UInt32)flags), class_name__tmp_0007_, validator__tmp_0008_ );


Marshal.FreeHGlobal( new IntPtr((void *)path__tmp) );
Marshal.FreeHGlobal( new IntPtr((void *)class_name__tmp_0007_) );



            // This runs after both buffers are freed.
            GC.KeepAlive(this);




        }

        /// <summary>
        /// Angular float option with the same defaults as DefineFloat.
        /// </summary>
        public void DefineAngularFloat(String path
        ,
        
        Double default_value
        )


        {
            // This is the angular counterpart of the shortest DefineFloat, with the same defaults
            // and a different Module1 entry point.
            nwiRuntimeChecks(false);
            
            
            global::LcUExOptionSet *native_ptr = this.NativePtr;

// The path is marshalled the same way as in every other Define method.
sbyte *path__tmp = (sbyte *)(void *)Marshal.StringToHGlobalAnsi(path).ToPointer() ;


// The arguments match DefineFloat; only the native entry point differs.
Module1.LcUExOptionSet_DefineAngularFloat( native_ptr, path__tmp, default_value, global::LcUOptionSet.Profile.WORKSPACE, unchecked((UInt32)0), null, null );


Marshal.FreeHGlobal( new IntPtr((void *)path__tmp) );



            // This keeps the wrapper reachable until the path buffer is freed.
            GC.KeepAlive(this);




        }

        /// <summary>
        /// This overload takes the caller's profile; flags stay zero, and class name and validator
        /// stay null.
        /// </summary>
        public void DefineAngularFloat(String path
        ,
        Double default_value
        ,
        global::PelvoTor.clr.LcUOptionSet.Profile profile
        )
        {
            nwiRuntimeChecks(false);
            
            
            global::LcUExOptionSet *native_ptr = this.NativePtr;

sbyte *path__tmp = (sbyte *)(void *)Marshal.StringToHGlobalAnsi(path).ToPointer() ;


// The profile crosses by numeric value into the native enum.
Module1.LcUExOptionSet_DefineAngularFloat( native_ptr, path__tmp, default_value, (global::LcUOptionSet.Profile) profile, unchecked((UInt32)0), null, null );


Marshal.FreeHGlobal( new IntPtr((void *)path__tmp) );



            GC.KeepAlive(this);




        }

        /// <summary>
        /// This overload adds flags, with class name and validator still null.
        /// </summary>
        public void DefineAngularFloat(String path
        ,
        Double default_value
        ,
        global::PelvoTor.clr.LcUOptionSet.Profile profile
        ,
        global::PelvoTor.clr.LcUOptionSet.Flag flags
        )
        {
            nwiRuntimeChecks(false);
            
            
            global::LcUExOptionSet *native_ptr = this.NativePtr;

sbyte *path__tmp = (sbyte *)(void *)Marshal.StringToHGlobalAnsi(path).ToPointer() ;


// The flags pass unchecked as UInt32, with their bits unchanged.
Module1.LcUExOptionSet_DefineAngularFloat( native_ptr, path__tmp, default_value, (global::LcUOptionSet.Profile) profile, unchecked((UInt32)flags), null, null );


Marshal.FreeHGlobal( new IntPtr((void *)path__tmp) );



            GC.KeepAlive(this);




        }

        /// <summary>
        /// This overload adds class_name and its second ANSI buffer.
        /// </summary>
        public void DefineAngularFloat(String path
        ,
        Double default_value
        ,
        global::PelvoTor.clr.LcUOptionSet.Profile profile
        ,
        global::PelvoTor.clr.LcUOptionSet.Flag flags
        ,
        String class_name
        )
        {
            nwiRuntimeChecks(false);
            
            
            // This holds the class name buffer, allocated after path and freed after it.
            sbyte * class_name__tmp_0009_;
            global::LcUExOptionSet *native_ptr = this.NativePtr;


sbyte *path__tmp = (sbyte *)(void *)Marshal.StringToHGlobalAnsi(path).ToPointer() ;


class_name__tmp_0009_ = (sbyte *)(void *)Marshal.StringToHGlobalAnsi(class_name).ToPointer() ;


// Class name is the sixth argument, and the validator slot is null.
Module1.LcUExOptionSet_DefineAngularFloat( native_ptr, path__tmp, default_value, (global::LcUOptionSet.Profile) profile, unchecked((UInt32)flags), class_name__tmp_0009_, null );


Marshal.FreeHGlobal( new IntPtr((void *)path__tmp) );
Marshal.FreeHGlobal( new IntPtr((void *)class_name__tmp_0009_) );



            GC.KeepAlive(this);




        }

        /// <summary>
        /// This is the longest DefineAngularFloat form, with all native arguments caller-supplied.
        /// </summary>
        public void DefineAngularFloat(String path
        ,
        Double default_value
        ,
        global::PelvoTor.clr.LcUOptionSet.Profile profile
        ,
        global::PelvoTor.clr.LcUOptionSet.Flag flags
        ,
        String class_name
        ,
        global::PelvoTor.clr.LcUOptionValidator validator
        )
        {
            nwiRuntimeChecks(false);
            
            
            global::LcUOptionValidator *validator__tmp_0010_;
            sbyte * class_name__tmp_0009_;
            global::LcUExOptionSet *native_ptr = this.NativePtr;


sbyte *path__tmp = (sbyte *)(void *)Marshal.StringToHGlobalAnsi(path).ToPointer() ;


class_name__tmp_0009_ = (sbyte *)(void *)Marshal.StringToHGlobalAnsi(class_name).ToPointer() ;

// A null validator leaves this pointer null.
validator__tmp_0010_ = null;
if (validator != null)
{
    validator__tmp_0010_ = (global::LcUOptionValidator *)((void *)validator.Handle);
}
// The validator pointer goes last; the other arguments match the class_name overload.
Module1.LcUExOptionSet_DefineAngularFloat( native_ptr, path__tmp, default_value, (global::LcUOptionSet.Profile) profile, unchecked((UInt32)flags), class_name__tmp_0009_, validator__tmp_0010_ );


Marshal.FreeHGlobal( new IntPtr((void *)path__tmp) );
Marshal.FreeHGlobal( new IntPtr((void *)class_name__tmp_0009_) );



            // This runs after both buffers are freed.
            GC.KeepAlive(this);




        }

        /// <summary>
        /// The native side takes the default as an int, so true is sent as 1 and false as 0.
        /// </summary>
        public void DefineBoolean(String path
        ,
        
        [MarshalAs(UnmanagedType.U1 )]
        Boolean default_value
        )


        {
            // The conversion from Boolean to Int32 happens in the call expression itself, so no
            // extra local is needed in this overload.
            nwiRuntimeChecks(false);
            
            
            global::LcUExOptionSet *native_ptr = this.NativePtr;

sbyte *path__tmp = (sbyte *)(void *)Marshal.StringToHGlobalAnsi(path).ToPointer() ;


// The conditional yields exactly 1 or 0, so no other nonzero value can reach the native side.
Module1.LcUExOptionSet_DefineBoolean( native_ptr, path__tmp, default_value ? 1 : 0, global::LcUOptionSet.Profile.WORKSPACE, unchecked((UInt32)0), null, null );


Marshal.FreeHGlobal( new IntPtr((void *)path__tmp) );



            // This keeps the wrapper alive until the path buffer is freed.
            GC.KeepAlive(this);




        }

        /// <summary>
        /// This overload takes the caller's profile; flags stay zero, and class name and validator
        /// stay null.
        /// </summary>
        public void DefineBoolean(String path
        ,
        [MarshalAs(UnmanagedType.U1 )]
        Boolean default_value
        ,
        global::PelvoTor.clr.LcUOptionSet.Profile profile
        )
        {
            nwiRuntimeChecks(false);
            
            
            global::LcUExOptionSet *native_ptr = this.NativePtr;

sbyte *path__tmp = (sbyte *)(void *)Marshal.StringToHGlobalAnsi(path).ToPointer() ;


// The profile is cast by numeric value, and the Boolean is reduced to 1 or 0 inline.
Module1.LcUExOptionSet_DefineBoolean( native_ptr, path__tmp, default_value ? 1 : 0, (global::LcUOptionSet.Profile) profile, unchecked((UInt32)0), null, null );


Marshal.FreeHGlobal( new IntPtr((void *)path__tmp) );



            GC.KeepAlive(this);




        }

        /// <summary>
        /// This overload adds flags, with class name and validator still null.
        /// </summary>
        public void DefineBoolean(String path
        ,
        [MarshalAs(UnmanagedType.U1 )]
        Boolean default_value
        ,
        global::PelvoTor.clr.LcUOptionSet.Profile profile
        ,
        global::PelvoTor.clr.LcUOptionSet.Flag flags
        )
        {
            nwiRuntimeChecks(false);
            
            
            global::LcUExOptionSet *native_ptr = this.NativePtr;

sbyte *path__tmp = (sbyte *)(void *)Marshal.StringToHGlobalAnsi(path).ToPointer() ;


// The flags pass unchecked as UInt32 next to the 1 or 0 default.
Module1.LcUExOptionSet_DefineBoolean( native_ptr, path__tmp, default_value ? 1 : 0, (global::LcUOptionSet.Profile) profile, unchecked((UInt32)flags), null, null );


Marshal.FreeHGlobal( new IntPtr((void *)path__tmp) );



            GC.KeepAlive(this);




        }

        /// <summary>
        /// This overload adds class_name and its second ANSI buffer.
        /// </summary>
        public void DefineBoolean(String path
        ,
        [MarshalAs(UnmanagedType.U1 )]
        Boolean default_value
        ,
        global::PelvoTor.clr.LcUOptionSet.Profile profile
        ,
        global::PelvoTor.clr.LcUOptionSet.Flag flags
        ,
        String class_name
        )
        {
            nwiRuntimeChecks(false);
            
            
            sbyte * class_name__tmp_0011_;
            global::LcUExOptionSet *native_ptr = this.NativePtr;


sbyte *path__tmp = (sbyte *)(void *)Marshal.StringToHGlobalAnsi(path).ToPointer() ;


class_name__tmp_0011_ = (sbyte *)(void *)Marshal.StringToHGlobalAnsi(class_name).ToPointer() ;


// Class name is the sixth argument, and the validator slot is null.
Module1.LcUExOptionSet_DefineBoolean( native_ptr, path__tmp, default_value ? 1 : 0, (global::LcUOptionSet.Profile) profile, unchecked((UInt32)flags), class_name__tmp_0011_, null );


Marshal.FreeHGlobal( new IntPtr((void *)path__tmp) );
Marshal.FreeHGlobal( new IntPtr((void *)class_name__tmp_0011_) );



            GC.KeepAlive(this);




        }

        /// <summary>
        /// This is the longest DefineBoolean form, with all native arguments caller-supplied.
        /// </summary>
        public void DefineBoolean(String path
        ,
        [MarshalAs(UnmanagedType.U1 )]
        Boolean default_value
        ,
        global::PelvoTor.clr.LcUOptionSet.Profile profile
        ,
        global::PelvoTor.clr.LcUOptionSet.Flag flags
        ,
        String class_name
        ,
        global::PelvoTor.clr.LcUOptionValidator validator
        )
        {
            nwiRuntimeChecks(false);
            
            
            global::LcUOptionValidator *validator__tmp_0012_;
            sbyte * class_name__tmp_0011_;
            global::LcUExOptionSet *native_ptr = this.NativePtr;


sbyte *path__tmp = (sbyte *)(void *)Marshal.StringToHGlobalAnsi(path).ToPointer() ;

// This holds the converted default so that the native call receives an Int32 variable.
Int32 default_value__tmp_0013_;
// Converted ahead of time into a local. The value is the same 1 or 0 that the shorter overloads
// compute inline.
default_value__tmp_0013_ = default_value ? 1 : 0;


class_name__tmp_0011_ = (sbyte *)(void *)Marshal.StringToHGlobalAnsi(class_name).ToPointer() ;

// A null validator leaves this pointer null.
validator__tmp_0012_ = null;
if (validator != null)
{
    validator__tmp_0012_ = (global::LcUOptionValidator *)((void *)validator.Handle);
}
// The default is passed from the precomputed local. For example, true arrives as 1, the same value
// as in the shorter forms.
Module1.LcUExOptionSet_DefineBoolean( native_ptr, path__tmp, default_value__tmp_0013_, (global::LcUOptionSet.Profile) profile, unchecked((UInt32)flags), class_name__tmp_0011_, validator__tmp_0012_ );


Marshal.FreeHGlobal( new IntPtr((void *)path__tmp) );
Marshal.FreeHGlobal( new IntPtr((void *)class_name__tmp_0011_) );



            // This runs after both buffers are freed.
            GC.KeepAlive(this);




        }

        /// <summary>
        /// A time option takes a 64-bit default, passed through unchanged.
        /// </summary>
        public void DefineTime(String path
        ,
        
        Int64 default_value
        )


        {
            // The Int64 default goes through with no range check or conversion. For example, -1
            // arrives as -1.
            nwiRuntimeChecks(false);
            
            
            global::LcUExOptionSet *native_ptr = this.NativePtr;

sbyte *path__tmp = (sbyte *)(void *)Marshal.StringToHGlobalAnsi(path).ToPointer() ;


// The 64-bit default takes the third argument slot.
Module1.LcUExOptionSet_DefineTime( native_ptr, path__tmp, default_value, global::LcUOptionSet.Profile.WORKSPACE, unchecked((UInt32)0), null, null );


Marshal.FreeHGlobal( new IntPtr((void *)path__tmp) );



            // This keeps the wrapper alive until the path buffer is freed.
            GC.KeepAlive(this);




        }

        /// <summary>
        /// This overload takes the caller's profile; flags stay zero, and class name and validator
        /// stay null.
        /// </summary>
        public void DefineTime(String path
        ,
        Int64 default_value
        ,
        global::PelvoTor.clr.LcUOptionSet.Profile profile
        )
        {
            nwiRuntimeChecks(false);
            
            
            global::LcUExOptionSet *native_ptr = this.NativePtr;

sbyte *path__tmp = (sbyte *)(void *)Marshal.StringToHGlobalAnsi(path).ToPointer() ;


// The profile crosses into the native enum by numeric value.
Module1.LcUExOptionSet_DefineTime( native_ptr, path__tmp, default_value, (global::LcUOptionSet.Profile) profile, unchecked((UInt32)0), null, null );


Marshal.FreeHGlobal( new IntPtr((void *)path__tmp) );



            GC.KeepAlive(this);




        }

        /// <summary>
        /// This overload adds flags, with class name and validator still null.
        /// </summary>
        public void DefineTime(String path
        ,
        Int64 default_value
        ,
        global::PelvoTor.clr.LcUOptionSet.Profile profile
        ,
        global::PelvoTor.clr.LcUOptionSet.Flag flags
        )
        {
            nwiRuntimeChecks(false);
            
            
            global::LcUExOptionSet *native_ptr = this.NativePtr;

sbyte *path__tmp = (sbyte *)(void *)Marshal.StringToHGlobalAnsi(path).ToPointer() ;


// The flags are reinterpreted unchecked as UInt32.
Module1.LcUExOptionSet_DefineTime( native_ptr, path__tmp, default_value, (global::LcUOptionSet.Profile) profile, unchecked((UInt32)flags), null, null );


Marshal.FreeHGlobal( new IntPtr((void *)path__tmp) );



            GC.KeepAlive(this);




        }

        /// <summary>
        /// This overload adds class_name and its second ANSI buffer.
        /// </summary>
        public void DefineTime(String path
        ,
        Int64 default_value
        ,
        global::PelvoTor.clr.LcUOptionSet.Profile profile
        ,
        global::PelvoTor.clr.LcUOptionSet.Flag flags
        ,
        String class_name
        )
        {
            nwiRuntimeChecks(false);
            
            
            sbyte * class_name__tmp_0014_;
            global::LcUExOptionSet *native_ptr = this.NativePtr;


sbyte *path__tmp = (sbyte *)(void *)Marshal.StringToHGlobalAnsi(path).ToPointer() ;


class_name__tmp_0014_ = (sbyte *)(void *)Marshal.StringToHGlobalAnsi(class_name).ToPointer() ;


// Class name is the sixth argument, and the validator slot is null.
Module1.LcUExOptionSet_DefineTime( native_ptr, path__tmp, default_value, (global::LcUOptionSet.Profile) profile, unchecked((UInt32)flags), class_name__tmp_0014_, null );


Marshal.FreeHGlobal( new IntPtr((void *)path__tmp) );
Marshal.FreeHGlobal( new IntPtr((void *)class_name__tmp_0014_) );



            GC.KeepAlive(this);




        }

        /// <summary>
        /// This is the longest DefineTime form, with all native arguments caller-supplied.
        /// </summary>
        public void DefineTime(String path
        ,
        Int64 default_value
        ,
        global::PelvoTor.clr.LcUOptionSet.Profile profile
        ,
        global::PelvoTor.clr.LcUOptionSet.Flag flags
        ,
        String class_name
        ,
        global::PelvoTor.clr.LcUOptionValidator validator
        )
        {
            nwiRuntimeChecks(false);
            
            
            global::LcUOptionValidator *validator__tmp_0015_;
            sbyte * class_name__tmp_0014_;
            global::LcUExOptionSet *native_ptr = this.NativePtr;


sbyte *path__tmp = (sbyte *)(void *)Marshal.StringToHGlobalAnsi(path).ToPointer() ;


class_name__tmp_0014_ = (sbyte *)(void *)Marshal.StringToHGlobalAnsi(class_name).ToPointer() ;

// A null validator leaves this pointer null.
validator__tmp_0015_ = null;
if (validator != null)
{
    validator__tmp_0015_ = (global::LcUOptionValidator *)((void *)validator.Handle);
}
// The validator goes last; the other arguments match the class_name overload.
Module1.LcUExOptionSet_DefineTime( native_ptr, path__tmp, default_value, (global::LcUOptionSet.Profile) profile, unchecked((UInt32)flags), class_name__tmp_0014_, validator__tmp_0015_ );


Marshal.FreeHGlobal( new IntPtr((void *)path__tmp) );
Marshal.FreeHGlobal( new IntPtr((void *)class_name__tmp_0014_) );



            GC.KeepAlive(this);




        }

        /// <summary>
        /// A name option whose default is another wrapped native object, passed by its Handle.
        /// </summary>
        public void DefineName(String path
        ,
        
        global::PelvoTor.clr.LcUName default_value
        )


        {
            nwiRuntimeChecks(false);
            
            
            // This holds the native pointer of the default name, or null.
            global::LcUName *default_value__tmp_0016_;
            global::LcUExOptionSet *native_ptr = this.NativePtr;


sbyte *path__tmp = (sbyte *)(void *)Marshal.StringToHGlobalAnsi(path).ToPointer() ;

// A null LcUName is passed to the native call as a null pointer rather than dereferenced for its
// Handle.
if ( default_value != (global::PelvoTor.clr.LcUName) null ) default_value__tmp_0016_ = (global::LcUName *)((void *)default_value.Handle);

else default_value__tmp_0016_ = null;
// Only the Handle of the default name crosses. This method keeps only itself alive, not
// default_value.
Module1.LcUExOptionSet_DefineName( native_ptr, path__tmp, default_value__tmp_0016_, global::LcUOptionSet.Profile.WORKSPACE, unchecked((UInt32)0), null, null );


Marshal.FreeHGlobal( new IntPtr((void *)path__tmp) );



            GC.KeepAlive(this);




        }

        /// <summary>
        /// This overload takes the caller's profile; flags stay zero, and class name and validator
        /// stay null.
        /// </summary>
        public void DefineName(String path
        ,
        global::PelvoTor.clr.LcUName default_value
        ,
        global::PelvoTor.clr.LcUOptionSet.Profile profile
        )
        {
            nwiRuntimeChecks(false);
            
            
            global::LcUName *default_value__tmp_0017_;
            global::LcUExOptionSet *native_ptr = this.NativePtr;


sbyte *path__tmp = (sbyte *)(void *)Marshal.StringToHGlobalAnsi(path).ToPointer() ;

// The comparison casts null to LcUName, so any equality operator LcUName declares decides this
// test instead of a plain reference check.
if ( default_value != (global::PelvoTor.clr.LcUName) null ) default_value__tmp_0017_ = (global::LcUName *)((void *)default_value.Handle);

else default_value__tmp_0017_ = null;
// The name pointer, or null, takes the third argument slot.
Module1.LcUExOptionSet_DefineName( native_ptr, path__tmp, default_value__tmp_0017_, (global::LcUOptionSet.Profile) profile, unchecked((UInt32)0), null, null );


Marshal.FreeHGlobal( new IntPtr((void *)path__tmp) );



            GC.KeepAlive(this);




        }

        /// <summary>
        /// This overload adds flags, with class name and validator still null.
        /// </summary>
        public void DefineName(String path
        ,
        global::PelvoTor.clr.LcUName default_value
        ,
        global::PelvoTor.clr.LcUOptionSet.Profile profile
        ,
        global::PelvoTor.clr.LcUOptionSet.Flag flags
        )
        {
            nwiRuntimeChecks(false);
            
            
            global::LcUName *default_value__tmp_0018_;
            global::LcUExOptionSet *native_ptr = this.NativePtr;


sbyte *path__tmp = (sbyte *)(void *)Marshal.StringToHGlobalAnsi(path).ToPointer() ;

if ( default_value != (global::PelvoTor.clr.LcUName) null ) default_value__tmp_0018_ = (global::LcUName *)((void *)default_value.Handle);

else default_value__tmp_0018_ = null;
// The flags pass unchecked as UInt32.
Module1.LcUExOptionSet_DefineName( native_ptr, path__tmp, default_value__tmp_0018_, (global::LcUOptionSet.Profile) profile, unchecked((UInt32)flags), null, null );


Marshal.FreeHGlobal( new IntPtr((void *)path__tmp) );



            GC.KeepAlive(this);




        }

        /// <summary>
        /// This overload adds class_name. The work runs in order: path buffer, name pointer, then
        /// class name buffer.
        /// </summary>
        public void DefineName(String path
        ,
        global::PelvoTor.clr.LcUName default_value
        ,
        global::PelvoTor.clr.LcUOptionSet.Profile profile
        ,
        global::PelvoTor.clr.LcUOptionSet.Flag flags
        ,
        String class_name
        )
        {
            nwiRuntimeChecks(false);
            
            
            sbyte * class_name__tmp_0019_;
            global::LcUName *default_value__tmp_0020_;
            global::LcUExOptionSet *native_ptr = this.NativePtr;


sbyte *path__tmp = (sbyte *)(void *)Marshal.StringToHGlobalAnsi(path).ToPointer() ;

// The default name's Handle is read after the path buffer already exists.
if ( default_value != (global::PelvoTor.clr.LcUName) null ) default_value__tmp_0020_ = (global::LcUName *)((void *)default_value.Handle);

else default_value__tmp_0020_ = null;


class_name__tmp_0019_ = (sbyte *)(void *)Marshal.StringToHGlobalAnsi(class_name).ToPointer() ;


// Class name is the sixth argument, and the validator slot is null.
Module1.LcUExOptionSet_DefineName( native_ptr, path__tmp, default_value__tmp_0020_, (global::LcUOptionSet.Profile) profile, unchecked((UInt32)flags), class_name__tmp_0019_, null );


Marshal.FreeHGlobal( new IntPtr((void *)path__tmp) );
Marshal.FreeHGlobal( new IntPtr((void *)class_name__tmp_0019_) );



            GC.KeepAlive(this);




        }

        /// <summary>
        /// This is the longest DefineName form, with all native arguments caller-supplied.
        /// </summary>
        public void DefineName(String path
        ,
        global::PelvoTor.clr.LcUName default_value
        ,
        global::PelvoTor.clr.LcUOptionSet.Profile profile
        ,
        global::PelvoTor.clr.LcUOptionSet.Flag flags
        ,
        String class_name
        ,
        global::PelvoTor.clr.LcUOptionValidator validator
        )
        {
            nwiRuntimeChecks(false);
            
            
            global::LcUOptionValidator *validator__tmp_0021_;
            sbyte * class_name__tmp_0019_;
            global::LcUName *default_value__tmp_0020_;
            global::LcUExOptionSet *native_ptr = this.NativePtr;


sbyte *path__tmp = (sbyte *)(void *)Marshal.StringToHGlobalAnsi(path).ToPointer() ;

// The default name is reduced to its Handle, or to null, the same way as in the shorter forms.
if ( default_value != (global::PelvoTor.clr.LcUName) null ) default_value__tmp_0020_ = (global::LcUName *)((void *)default_value.Handle);

else default_value__tmp_0020_ = null;


class_name__tmp_0019_ = (sbyte *)(void *)Marshal.StringToHGlobalAnsi(class_name).ToPointer() ;

validator__tmp_0021_ = null;
if (validator != null)
{
    validator__tmp_0021_ = (global::LcUOptionValidator *)((void *)validator.Handle);
}
// The validator goes last; the other arguments match the class_name overload.
Module1.LcUExOptionSet_DefineName( native_ptr, path__tmp, default_value__tmp_0020_, (global::LcUOptionSet.Profile) profile, unchecked((UInt32)flags), class_name__tmp_0019_, validator__tmp_0021_ );


Marshal.FreeHGlobal( new IntPtr((void *)path__tmp) );
Marshal.FreeHGlobal( new IntPtr((void *)class_name__tmp_0019_) );



            GC.KeepAlive(this);




        }

        /// <summary>
        /// DefineSet takes no validator. Its native call has one fewer argument than the other
        /// Define calls.
        /// </summary>
        public void DefineSet(String path
        ,
        
        global::PelvoTor.clr.LcUOptionSet @set
        )


        {
            nwiRuntimeChecks(false);
            
            
            // This holds the nested set's native pointer, or null.
            global::LcUOptionSet *set__tmp_0022_;
            global::LcUExOptionSet *native_ptr = this.NativePtr;


// The path buffer is allocated after the runtime check and freed after the native call.
sbyte *path__tmp = (sbyte *)(void *)Marshal.StringToHGlobalAnsi(path).ToPointer() ;

// A null nested set is passed through as a null native pointer. Otherwise the native call receives
// the set's own Handle, not a copy made here.
if ( @set != null ) set__tmp_0022_ = (global::LcUOptionSet *)((void *)@set.Handle);

else set__tmp_0022_ = null;
// There are six arguments and no validator slot, so the trailing null here is the class name.
Module1.LcUExOptionSet_DefineSet( native_ptr, path__tmp, set__tmp_0022_, global::LcUOptionSet.Profile.WORKSPACE, unchecked((UInt32)0), null );


Marshal.FreeHGlobal( new IntPtr((void *)path__tmp) );



            GC.KeepAlive(this);




        }

        /// <summary>
        /// This overload takes the caller's profile; flags stay zero, and class name stays null.
        /// </summary>
        public void DefineSet(String path
        ,
        global::PelvoTor.clr.LcUOptionSet @set
        ,
        global::PelvoTor.clr.LcUOptionSet.Profile profile
        )
        {
            nwiRuntimeChecks(false);
            
            
            global::LcUOptionSet *set__tmp_0023_;
            global::LcUExOptionSet *native_ptr = this.NativePtr;


sbyte *path__tmp = (sbyte *)(void *)Marshal.StringToHGlobalAnsi(path).ToPointer() ;

if ( @set != null ) set__tmp_0023_ = (global::LcUOptionSet *)((void *)@set.Handle);

else set__tmp_0023_ = null;
// The profile is cast by numeric value, and the nested set is passed by its Handle or as null.
Module1.LcUExOptionSet_DefineSet( native_ptr, path__tmp, set__tmp_0023_, (global::LcUOptionSet.Profile) profile, unchecked((UInt32)0), null );


Marshal.FreeHGlobal( new IntPtr((void *)path__tmp) );



            GC.KeepAlive(this);




        }

        /// <summary>
        /// This overload adds flags, with class name still null.
        /// </summary>
        public void DefineSet(String path
        ,
        global::PelvoTor.clr.LcUOptionSet @set
        ,
        global::PelvoTor.clr.LcUOptionSet.Profile profile
        ,
        global::PelvoTor.clr.LcUOptionSet.Flag flags
        )
        {
            nwiRuntimeChecks(false);
            
            
            global::LcUOptionSet *set__tmp_0024_;
            global::LcUExOptionSet *native_ptr = this.NativePtr;


sbyte *path__tmp = (sbyte *)(void *)Marshal.StringToHGlobalAnsi(path).ToPointer() ;

if ( @set != null ) set__tmp_0024_ = (global::LcUOptionSet *)((void *)@set.Handle);

else set__tmp_0024_ = null;
// The flags pass unchecked as UInt32, and class name is still the trailing null.
Module1.LcUExOptionSet_DefineSet( native_ptr, path__tmp, set__tmp_0024_, (global::LcUOptionSet.Profile) profile, unchecked((UInt32)flags), null );


Marshal.FreeHGlobal( new IntPtr((void *)path__tmp) );



            GC.KeepAlive(this);




        }

        /// <summary>
        /// This is the longest DefineSet form; class name is its final caller-supplied argument.
        /// </summary>
        public void DefineSet(String path
        ,
        global::PelvoTor.clr.LcUOptionSet @set
        ,
        global::PelvoTor.clr.LcUOptionSet.Profile profile
        ,
        global::PelvoTor.clr.LcUOptionSet.Flag flags
        ,
        String class_name
        )
        {
            nwiRuntimeChecks(false);
            
            
            sbyte * class_name__tmp_0025_;
            global::LcUOptionSet *set__tmp_0026_;
            global::LcUExOptionSet *native_ptr = this.NativePtr;


sbyte *path__tmp = (sbyte *)(void *)Marshal.StringToHGlobalAnsi(path).ToPointer() ;

// The nested set's Handle is read after the path buffer is allocated and before the class name
// buffer.
if ( @set != null ) set__tmp_0026_ = (global::LcUOptionSet *)((void *)@set.Handle);

else set__tmp_0026_ = null;


class_name__tmp_0025_ = (sbyte *)(void *)Marshal.StringToHGlobalAnsi(class_name).ToPointer() ;


// This is the only path that passes a class name to a nested set. Shorter overloads pass null.
Module1.LcUExOptionSet_DefineSet( native_ptr, path__tmp, set__tmp_0026_, (global::LcUOptionSet.Profile) profile, unchecked((UInt32)flags), class_name__tmp_0025_ );


// The path buffer is freed first, then the class name buffer, both after DefineSet returns.
Marshal.FreeHGlobal( new IntPtr((void *)path__tmp) );
Marshal.FreeHGlobal( new IntPtr((void *)class_name__tmp_0025_) );



            // This keeps only this wrapper alive; the nested set stays the caller's reference.
            GC.KeepAlive(this);




        }

    }


}
