using System;
using System.Runtime.InteropServices;

namespace PelvoTor.clr {

	///<summary>
	///<para>Wrapper for the Lorravex classic stl vector of LcOaProperty pointers
	/// </para>
	///
	///<para>API version:  0.6.0</para>
	///</summary>
	///<nwdocexport category="VerifyAvoid:Protected,Pelvotor.API.Interop.LcOaPropertyVector"/>
	public class LcOaPropertyVector : NWBase
	{
		///<summary>
		///<para>Default constructor
		/// Creates a wrapped classic stl vector of LcOaProperty pointers
		/// </para>
		///
		///<para>API version:  0.6.0</para>
		///</summary>
		///<returns>A reference counted LcOaPropertyVector</returns>
		///<example><para>Create a LcOaPropertyVector and iterate over the elements:</para>
		///<code language="C#">
		///  LcOaPropertyVector v = new LcOaPropertyVector();
		///  for (int i=0; i &lt; v.Size(); ++i) {
		///     LcOaProperty tmp = v[i];
		///     if (tmp != null)
		///         /* Do stuff with tmp */ ;
		///  }     
		///</code>
		/// Note that the elements are reference counted in the Lorravex Classic wrappers, so they will
		/// be destroyed when necessary and trying to hold onto one when the vector is gone is dangerous
        ///
		/// If what you want is just a list of objects you must be sure to increment the reference
		/// counter on the item using the acquire() method and decrement it via release() when you
		/// are done.
		///
		/// Note that the clr wrapper takes care of this as best it can, but if the .Net system choses to
		/// finalize the object very late, or use multiple threads, there may be a delay in reclaiming the
        /// objects. If this is not desired you can call Dispose/Finalize directly and hope for the best.
		///</example>
		///<since>2006.1</since>
		///
		public unsafe LcOaPropertyVector() : base((System.ValueType)null)
		{
			// Any failure disposes the partly built wrapper and rethrows.
			try {
				{ // macro block
					global::LcOaPropertyVector *native;
					unsafe {
						// Reserves three 4-byte words; Size() reads the start word at offset 0 and
						// the end word at offset 4.
						global::LcOaPropertyVector *allocated = (global::LcOaPropertyVector *) Module1.cwe(12U, LcUMemory.Alignment.kDefault);
						// Stays true until setup completes, so only an exception path frees the
						// block.
						bool cleanupException=true;
						try {
							// An allocation failure yields a null native pointer, not an
							// exception.
							if ( allocated == null ) {
								native = null;
								cleanupException=false;
							}
							else {
								*(int *)allocated = 0;
								*(int *)((nint)allocated + 4) = 0;
								*(int *)((nint)allocated + 8) = 0;
								// All three words are zeroed first, so start equals end and a new
								// vector's Size() is 0.
								cleanupException=false;
								native =  allocated ;
							}
						} finally {
							// Only reached on an exception during setup; the block is handed back
							// so it is not leaked.
							if( cleanupException ) {
								Module1.___CxxCallUnwindDelDtor(    (delegate* <void*, void>)&Module1.cgh,   (void *) allocated);
							}
						}
					}
					// eOWN gives the wrapper responsibility for releasing the vector.
					nwiInit((global::LcOaPropertyVector*)native, NWInit.EPtrType.eOWN, null);
					// end block
				}
			}
			catch {
				// Releases registered state before the original exception propagates.
				base.Dispose(true);
				throw;
			}
		}

		/// <summary>
		/// Used by reflection based factory
		/// </summary>
		/// <param name="init">NWInit instance</param>
		/// <returns>A new NWBase</returns>
		public LcOaPropertyVector(System.ValueType init) : base(init)
		{
		}


		/// <summary>
		//Used by the Factory to create objects.
		//Do not call directly.
		/// </summary>
		/// <param name="init">NWInit instance</param>
		/// <returns>Subclass of NWBase</returns>
		public static NWBase nwiFactory(System.ValueType init)
		{
			// Reflection entry point; it wraps an existing vector without allocating one.
			return new LcOaPropertyVector(init);
		}

		///<summary>
		///<para>Get the size of the vector.
		/// </para>
		///
		///<para>API version:  0.6.0</para>
		///</summary>
		///<returns>The size of the vector</returns>
		///<since>2006.1</since>
		///
		public unsafe int Size()
		{
			// Element count is (end - start) >> 2 for 4-byte element pointers. Example: start
			// 0x3000 and end 0x3008 give 2.
			unsafe {
				// Runtime check
				nwiRuntimeChecks(false);

				// Prepare to call native code
				global::LcOaPropertyVector* __local_this = NativePtr;

				// Call the native code
				return (int) (((((*(int *)((nint)__local_this + 4)) - (*(int *)__local_this)) >> 2)));
			}
		}

		/// <summary>
		//Used by NWClassFactory to create C# object instances with the correct subclass
		//Internal use only
		/// </summary>
		/// <param name="ptr_in">non managed memory pointer</param>
		/// <param name="ptr_name">name of the object type</param>
		/// <param name="ptr_type">whether thes array owns the memory (for destructor)</param>
		/// <param name="manager">NWObjectManager for the assembly</param>
		/// <returns>A new LcOaPropertyVector object wrapping the instance passed in, or null on error</returns>
		public static unsafe LcOaPropertyVector nwiCreator(IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager)
		{
			NWBase wrapper;
			string class_name;
			string class_name_fut;

			// cast to native of correct type
			global::LcOaPropertyVector *ptr =  (global::LcOaPropertyVector *)  ptr_in.ToPointer();

			// first check for null pointer
			if (ptr == null) // null means null
				return null;

			// check for pointer type and ownership status
			switch (ptr_type) {
			// don't own the memory
			case NWInit.EPtrType.eDOES_NOT_OWN:
			// Non-owning and reference pointers keep the manager; every other ownership kind drops
			// it.
			case NWInit.EPtrType.eREF:
				break;
			// we own the memory or it doesn't matter who owns it
			default:
				manager = null;
				break;
			}


            // The name is read from the third byte of ptr_name on.
            byte * __local_ptr_name = (byte *)ptr_name;
            // The object-derived name is tried first and the caller-supplied name is the fallback.
            sbyte * native_class_name=((sbyte *)(void *) new IntPtr(Module1.cxb(ptr, (sbyte *)((long)__local_ptr_name + 2u))));
			class_name_fut = new String(native_class_name);
			class_name = "PelvoTor.clr." + class_name_fut;
			class_name_fut = "PelvoTor.clr." +  new String((sbyte *) ptr_name + 2);

			{ // block
				// INIT PARAM
				NWInit init;
				init.m_nwi_ptr = ptr;
				init.m_nwi_ptr_type = ptr_type;
				init.m_nwi_manager = manager;
				// A more specific registered class takes precedence over the requested type.
				wrapper = FactoryDict.Factory(class_name,init);
			
				// lookup specific class
				if (wrapper == null) {	// no specific subclass defined
					// If neither name is registered the result is null rather than an exception.
					wrapper = FactoryDict.Factory(class_name_fut,init);
					if (wrapper == null) // couldn't find object of any type, so 
						return null; // no recognized object
				}
			}

			// Unchecked cast; a registered class of another type throws InvalidCastException here.
			return (LcOaPropertyVector) wrapper;
		}

		///<summary>
		///<para> Checks to see if an object equals the Vector
		/// </para>
		///
		///<para>API version:  0.6.0</para>
		///</summary>
		///<param name="obj">The object to be checked</param>
		///<returns>Whether they are equal</returns>
		///<since>2006.1</since>
		///
		[return: MarshalAs(UnmanagedType.U1)]
		public override bool Equals(object obj)
		{
			// can't support equals since pointer reuse makes them unreliable
			return false;
		}


		///<summary>
		///<para>Assignment operator 
		/// Makes this classic stl vector of LcOaProperty pointers into a copy of obj
		/// </para>
		///
		///<para>API version:  0.6.0</para>
		///</summary>
		///<since>2006.1</since>
		///
		public override void nwAssign(object obj)
		{
			// no equivalent equal operator
		}

		///<summary>
		///<para>Makes a copy of this Vector
		/// </para>
		///
		///<para>API version:  0.6.0</para>
		///</summary>
		///<returns>A new copy of this classic stl vector of LcOaProperty pointers</returns>
		///<since>2006.1</since>
		///
		public override object nwCopy()
		{
			// no copy constructor since no reference counting anyway
			return null;
		}

		///<summary>
		///<para>Gets the class name of this object (usually for internal error reporting)
		/// </para>
		///
		///<para>API version:  0.6.0</para>
		///</summary>
		///<returns>LcOa* class name</returns>
		///<since>2006.1</since>
		///
		public override string nwType()
		{
			// Fixed type name used in error reports.
			return "LcOaPropertyVector";
		}


		protected unsafe global::LcOaPropertyVector *nwiXPtr()
		{
			return (global::LcOaPropertyVector *) m_nwi_ptr;
		}

		protected unsafe global::LcOaPropertyVector *NativePtr {
			get { return nwiXPtr(); }
		}

        /// <summary>
        /// Disposal path, reached from Dispose(true).
        /// </summary>
        private  void  nwiDispose() {
			wrapper_cleanup(false);
		}

        /// <summary>
        /// Finalizer path; a non-owning wrapper throws.
        /// </summary>
        private  void  nwiFinalize() {
			if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
				throw new LorravexException("Internal error: !LcOaPropertyVector should be supressed for eDOES_NOT_OWN");
			wrapper_cleanup(true);
		}

		/// <summary>
		/// Destructor
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The base Dispose runs in finally so it happens even if this class's cleanup throws.
			if (disposing) {
				try {
					nwiDispose();
				} finally {
					base.Dispose(true);
				}
			} else {
				try {
					nwiFinalize();
				} finally {
					base.Dispose(false);
				}
			}
		}
	}
}
