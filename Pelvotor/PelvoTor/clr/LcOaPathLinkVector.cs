using System;
using System.Runtime.InteropServices;

namespace PelvoTor.clr {

	///<summary>
	///<para>Wrapper for the Lorravex classic stl vector of LcOaPathLink pointers
	/// </para>
	///
	///<para>API version:  0.6.0</para>
	///</summary>
	public class LcOaPathLinkVector : NWBase
	{
		///<summary>
		///<para>Default constructor
		/// Creates a wrapped classic stl vector of LcOaPathLink pointers</para>
		///</summary>
		///<returns>A reference counted LcOaPathLinkVector</returns>
		///<example><para>Create a LcOaPathLinkVector and iterate over the elements:</para>
		///<code language="C#">
		///  LcOaPathLinkVector v = new LcOaPathLinkVector();
		///  for (int i=0; i &lt; v.Size(); ++i) {
		///     LcOaPathLink tmp = v[i];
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
		public unsafe LcOaPathLinkVector() : base((System.ValueType)null)
		{
			// If anything below throws, the catch disposes the half-built wrapper before
			// rethrowing, so a failed constructor leaves no live wrapper holding a native pointer.
			try {
				{ // macro block
					bm *native;
					unsafe {
						// Reserves 12 bytes: three 4-byte words, which Size() reads as a start
						// word at offset 0 and an end word at offset 4.
						bm *allocated = (bm *) Module1.cwe(12U, LcUMemory.Alignment.kDefault);
						// Stays true until the block is fully set up, so the finally clause can
						// tell an early exit by exception from normal completion.
						bool cleanupException=true;
						try {
							// A null allocation is passed on as a null native pointer rather than
							// raising an error here.
							if ( allocated == null ) {
								native = null;
								cleanupException=false;
							}
							else {
								*(int *)allocated = 0;
								*(int *)((nint)allocated + 4) = 0;
								*(int *)((nint)allocated + 8) = 0;
								// The three words are zeroed first, so start equals end and Size()
								// returns 0 for a new vector.
								cleanupException=false;
								native =  allocated ;
							}
						} finally {
							// Only reached when an exception escaped before setup finished; the
							// allocation is handed back so it is not leaked.
							if( cleanupException ) {
								Module1.___CxxCallUnwindDelDtor(    (delegate* <void*, void>)&Module1.cgi,   (void *) allocated);
							}
						}
					}
					// eOWN marks the native block as belonging to this wrapper, so the wrapper's
					// cleanup is responsible for releasing it.
					nwiInit(( bm*)native, NWInit.EPtrType.eOWN, null);
					// end block
				}
			}
			catch {
				// Releases whatever was registered before the failure; the rethrow keeps the
				// original exception for the caller.
				base.Dispose(true);
				throw;
			}
		}

		/// <summary>
		/// Used by reflection based factory
		/// </summary>
		/// <param name="init">NWInit instance</param>
		/// <returns>A new NWBase</returns>
		public LcOaPathLinkVector(System.ValueType init) : base(init)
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
			// Reflection entry point: it wraps an existing native pointer and allocates nothing
			// new.
			return new LcOaPathLinkVector(init);
		}

		///<summary>
		///<para>Get the size of the vector.</para>
		///
		///<para>API version:  0.6.0</para>
		///</summary>
		///<returns>The size of the vector</returns>
		///<since>2006.1</since>
		///
		public unsafe int Size()
		{
			// The count is the byte distance between the end word and the start word, shifted
			// right by 2 for 4-byte elements. Example: start 0x1000 and end 0x1010 give 16 bytes,
			// so Size() returns 4.
			unsafe {
				// Runtime check
				nwiRuntimeChecks(false);

				// Prepare to call native code
				bm* __local_this = NativePtr;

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
		/// <returns>A new LcOaPathLinkVector object wrapping the instance passed in, or null on error</returns>
		public static unsafe LcOaPathLinkVector nwiCreator(IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager)
		{
			NWBase wrapper;
			string class_name;
			string class_name_fut;

			// cast to native of correct type
			bm *ptr =  (bm *)  ptr_in.ToPointer();

			// first check for null pointer
			if (ptr == null) // null means null
				return null;

			// check for pointer type and ownership status
			switch (ptr_type) {
			// don't own the memory
			case NWInit.EPtrType.eDOES_NOT_OWN:
			// Wrappers that do not own the native object keep the manager. Owning wrappers drop
			// it, so no manager is tied to memory this wrapper will free itself.
			case NWInit.EPtrType.eREF:
				break;
			// we own the memory or it doesn't matter who owns it
			default:
				manager = null;
				break;
			}


            // ptr_name is read from its third byte on; both name lookups below rely on that same
            // offset.
            byte * __local_ptr_name = (byte *)ptr_name;
            // The first name is derived from the native object itself, while the fallback name
            // comes straight from ptr_name.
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
				// The class derived from the object is tried first, so a more specific wrapper
				// class takes precedence over the type named by the caller.
				wrapper = FactoryDict.Factory(class_name,init);
			
				// lookup specific class
				if (wrapper == null) {	// no specific subclass defined
					// Fallback to the requested type name; if neither name is registered the
					// caller gets null, not an exception.
					wrapper = FactoryDict.Factory(class_name_fut,init);
					if (wrapper == null) // couldn't find object of any type, so 
						return null; // no recognized object
				}
			}

			// The factory result is cast unchecked, so a registered class that is not an
			// LcOaPathLinkVector would throw InvalidCastException here.
			return (LcOaPathLinkVector) wrapper;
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
		/// Makes this classic stl vector of LcOaPathLink pointers into a copy of obj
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
		///<returns>A new copy of this classic stl vector of LcOaPathLink pointers</returns>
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
			// Fixed type name reported for this wrapper, used mainly in error messages.
			return "LcOaPathLinkVector";
		}


		protected unsafe bm *nwiXPtr()
		{
			return (bm *) m_nwi_ptr;
		}

		protected unsafe bm *NativePtr {
			get { return nwiXPtr(); }
		}

        /// <summary>
        /// Deterministic path, reached from Dispose(true).
        /// </summary>
        private  void  nwiDispose() {
			wrapper_cleanup(false);
		}

        /// <summary>
        /// Finalizer path; reaching it for a non-owning wrapper is treated as an internal error and
        /// throws.
        /// </summary>
        private  void  nwiFinalize() {
			if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
				throw new LorravexException("Internal error: !LcOaPathLinkVector should be supressed for eDOES_NOT_OWN");
			wrapper_cleanup(true);
		}

		/// <summary>
		/// Destructor
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Each branch runs its own cleanup first, and the finally guarantees the base class
			// still releases its state even if that cleanup throws.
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
