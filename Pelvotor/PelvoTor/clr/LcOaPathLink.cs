using System;
using System.Runtime.InteropServices;

namespace PelvoTor.clr {

	///<summary>
	///<para>Wrapper for the Lorravex classic object style LcOaPathLink 
	/// </para>
	///
	///<para>API version:  0.6.0</para>
	///</summary>
	public partial class LcOaPathLink : NWBase
	{
		///<summary>
		///<para> Used by the Factory to create objects. Do not call directly
		/// </para>
		///
		///<para>API version:  0.6.0</para>
		///</summary>
		///<param name="init">Imported constructor param</param>
		///<returns>NWBase</returns>
		///<since>2006.1</since>
		///
		public LcOaPathLink(System.ValueType init) : base(init)
		{
		}


		///<summary>
		///<para>Factory for new LcOaPathLink instances
		/// Used by the Factory to create objects. Do not call directly.
		/// </para>
		///
		///<para>API version:  0.6.0</para>
		///</summary>
		///<param name="init">Imported constructor parameter</param>
		///<returns>A subclass of NWBase</returns>
		///<since>2006.1</since>
		///
		public static NWBase nwiFactory(System.ValueType init)
		{
			// Reflection entry point that wraps an existing native path link and allocates
			// nothing.
			return new LcOaPathLink(init);
		}

		///<summary>
		///<para>Get the length of the path
		/// </para>
		///
		///<para>API version:  0.6.0</para>
		///</summary>
		///<returns>Number of path nodes, 0 is invalid</returns>
		///<since>2006.1</since>
		///
		public unsafe int GetLength()
		{
			// The runtime check runs before the native pointer is read, so a wrapper in a bad
			// state fails in the check rather than in native code.
			unsafe {
				// Runtime check
				nwiRuntimeChecks(false);

				// Prepare to call native code
				global::LcOaPathLink* __local_this = NativePtr;

				// Call the native code
				return Module1.dcy(__local_this);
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
		/// <returns>A new LcOaPathLink object wrapping the instance passed in, or null on error</returns>
		public static unsafe LcOaPathLink nwiCreator(IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager)
		{
			NWBase wrapper;
			string class_name_fut;

			// cast to native of correct type
			global::LcOaPathLink *ptr =  (global::LcOaPathLink *)  ptr_in.ToPointer();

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


			// Only the name supplied by the caller, read from its third byte on, is used here;
			// this class does not look up a type name from the object itself.
			class_name_fut =  new String((sbyte *) ptr_name + 2);
			class_name_fut = "PelvoTor.clr." + class_name_fut;

			{ // block
				// INIT PARAM
				NWInit init;
				init.m_nwi_ptr = ptr;
				init.m_nwi_ptr_type = ptr_type;
				init.m_nwi_manager = manager;
				// With wrapper forced to null, the condition below is always true, so the lookup
				// by the requested name always runs.
				wrapper = null;
			
				// lookup specific class
				if (wrapper == null) {	// no specific subclass defined
					// An unregistered type name yields null rather than an exception.
					wrapper = FactoryDict.Factory(class_name_fut,init);
					if (wrapper == null) // couldn't find object of any type, so 
						return null; // no recognized object
				}
			}

			// The cast is unchecked; a registered class that is not an LcOaPathLink would throw
			// InvalidCastException here.
			return (LcOaPathLink) wrapper;
		}

		///<summary>
		///<para> Checks to see if an object equals the LcOaPathLink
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
		/// Makes this classic object style LcOaPathLink into a copy of obj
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
		///<para>Makes a copy of this LcOaPathLink
		/// </para>
		///
		///<para>API version:  0.6.0</para>
		///</summary>
		///<returns>A new copy of this classic object style LcOaPathLink</returns>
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
			return "LcOaPathLink";
		}


		protected unsafe global::LcOaPathLink *nwiXPtr()
		{
			return (global::LcOaPathLink *) m_nwi_ptr;
		}

		protected unsafe global::LcOaPathLink *NativePtr {
			get { return nwiXPtr(); }
		}

        /// <summary>
        /// Disposal path, reached from Dispose(true).
        /// </summary>
        private  void  nwiDispose() {
			wrapper_cleanup(false);
		}

        /// <summary>
        /// Finalizer path; a non-owning wrapper should never reach it, so reaching it throws.
        /// </summary>
        private  void  nwiFinalize() {
			if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
				throw new LorravexException("Internal error: !LcOaPathLink should be supressed for eDOES_NOT_OWN");
			wrapper_cleanup(true);
		}

		/// <summary>
		/// Destructor
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The base Dispose runs in a finally, so base cleanup happens even if this class's
			// cleanup throws.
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
