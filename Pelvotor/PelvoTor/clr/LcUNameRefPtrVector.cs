/*
 * Wraps a native 12-byte block of three int slots in a managed NWBase object. The constructor
 * allocates the block with every slot zeroed and registers it as owned, and Size reads the first
 * two slots as a byte span of 4-byte entries. nwiCreator rebuilds a wrapper around an existing
 * native pointer by looking up a factory under two class names. Equals always returns false,
 * nwAssign does nothing and nwCopy returns null. Disposal and finalization both go through
 * wrapper_cleanup, and finalization throws for non-owning wrappers.
 */
using System;
using System.Runtime.InteropServices;

namespace PelvoTor.clr {
public partial class LcUNameRefPtrVector : NWBase
{
       
    #region Constructors and admin methods
    /// <summary>
    /// Allocates 12 bytes through Module1.@new and zeroes the int slots at offsets 0, 4 and 8, so
    /// Size on a fresh vector gives (0 - 0) / 4 = 0.
    /// </summary>
    public LcUNameRefPtrVector() : base((System.ValueType)null)
    {
        //  Track all allocations...
        bool do_delete_on_throw = false;
        try  { 
            unsafe { 
                global::w* newObj;
                
                //  call through emitted C++ class.
                global::w* nwipCheck = (global::w*)Module1.@new(12u);
                // The inner flag becomes true on both branches once the block is set up; if an
                // exception escapes before that, the finally frees the native block so it is not
                // leaked.
                bool do_delete_on_throw1 = false;
                try {
                    if (nwipCheck != null) {
                        *(int*)(nwipCheck) = 0;
                        *(int*)(&((byte*)nwipCheck)[4]) = 0;
                        *(int*)(&((byte*)nwipCheck)[8]) = 0;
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
                
                // Hands the block to nwiInit as owned (eOWN) with no manager; when allocation
                // returned null, the null pointer is passed on unchanged.
                nwiInit(newObj, NWInit.EPtrType.eOWN, null);
            }
            
            // Reached only when nothing above threw; otherwise the outer finally calls
            // base.Dispose(true) to tear down the partly built wrapper.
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
    /// Wraps an existing native pointer described by init; nwiFactory uses it so that FactoryDict
    /// lookups can produce instances of this class.
    /// </summary>
    public LcUNameRefPtrVector(System.ValueType init) : base(init) {}
    public static new NWBase nwiFactory(System.ValueType init) {
        return new LcUNameRefPtrVector(init);
    }
    #endregion
        
    #region Class-specific function definitions 
    #region General functions 
    /**
     *   This function gives the size of the vector.
     *   @return The size of the vector.
     */
    public unsafe int Size() 
    {
        nwiRuntimeChecks(false);
        global::w* nwipHandle = (global::w*)(NativePtr);
        // The slot at offset 4 minus the slot at offset 0 is a byte distance, divided by 4 per
        // entry; for example, slots holding 1000 and 1012 give 12 / 4 = 3.
        return (*(int*)(&((byte*)nwipHandle)[4]) - *(int*)(nwipHandle)) / 4; 
    }  
    #endregion // General functions 
    #endregion 

    #region NWBase overrides
    #region Override wrapper object factory function
    public static unsafe LcUNameRefPtrVector nwiCreator(IntPtr ptr_in, sbyte* ptr_name, 
            NWInit.EPtrType ptr_type, IObjectManager manager) {
            global::w* ptr = (global::w*)ptr_in.ToPointer();
            NWBase rc;
            string name, dyname, clrname;
            
            if (ptr == null)
                return null; 

            // Only eDOES_NOT_OWN and eREF pointers keep the supplied manager; every other pointer
            // type has it cleared to null.
            switch(ptr_type) {                
            case NWInit.EPtrType.eDOES_NOT_OWN: break;
            case NWInit.EPtrType.eREF: break;
            default: manager = null; break;
            };
            
            
            // ptr_name is read from its third byte on. cxb's result builds the primary factory
            // key, and the raw name from ptr_name builds the fallback key.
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
            // Falls back to the name taken directly from ptr_name when the first lookup yields
            // nothing, and returns null if neither name has a factory.
            if (rc == null) {
                /* Try an alternative */
                rc = FactoryDict.Factory(dyname, key);
                if (rc == null) {
                    /* There is no factory. */
                    return null;
                }
            }
            return (LcUNameRefPtrVector)rc;
        }
    #endregion    
    #region Class-specific overrides of the Object class
    /**
     * Equality is not supported for this class; always returns false.
     * @param obj Object which is compared to this object.
     * @return 'false'.
     */
    [return: MarshalAs(UnmanagedType.U1)]
    public override bool Equals(object obj) 
    {
        return false;
    }
    #endregion // Class-specific overrides of the Object class
    #region Class-specific overrides of the NWBase class
    public override void nwAssign(object obj)
    {
       return;
    }
    
    public override object nwCopy()
    {
       return null;
    
    }
    
    public override string nwType()
    {
       return "LcUNameRefPtrVector";
    }
    
    /**
     * Cast native pointer to specific typed pointer and return it.
     * @return A native pointer of the appropriate type.
     */
    protected unsafe global::w* nwiXPtr() {
            return (global::w*)m_nwi_ptr;
        }
    
    #endregion // Class-specific overrides of the NWBase class
    #endregion
    #region Property access
    #region Private/Protected property accessors
    /**
     * The NativePtr property exposes the simple cast version of the 
     * nwiXPtr function.  This can also be used by derived classes. 
     */
    unsafe protected global::w* NativePtr { 
        get {
            return (global::w*)m_nwi_ptr;
        }
     }    
    #endregion // Private/Protected property accessors
    #endregion 
    
    #region Wrapper cleanup 
    private void CleanupOnDispose() {
            wrapper_cleanup(false);
    }
     
    private void CleanupOnFinalize() {
            // A finalizer reaching a non-owning wrapper throws here instead of cleaning up,
            // because the native memory belongs elsewhere.
            switch (m_nwi_ptr_type) {         
            case NWInit.EPtrType.eDOES_NOT_OWN: 
                throw(new LorravexException(
                    "Internal error: !LcUNameRefPtrVector should be supressed for eDOES_NOT_OWN"));
            }
            wrapper_cleanup(true);
    }
     
    /// <summary>
    /// Both branches call base.Dispose in a finally block, so base cleanup still runs if the
    /// class-specific cleanup throws.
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
