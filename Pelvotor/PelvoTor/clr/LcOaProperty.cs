using System;
using System.Runtime.InteropServices;

namespace PelvoTor.clr {

	///<summary>
	///<para>Wrapper for the Lorravex classic object style LcOaProperty 
	/// </para>
	///
	///<para>API version:  0.6.0</para>
	///</summary>
	///<nwdocexport category="VerifyAvoid:Protected,Pelvotor.API.Interop.LcOaProperty"/>
	public class LcOaProperty : NWBase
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
		public LcOaProperty(System.ValueType init) : base(init)
		{
		}


		///<summary>
		///<para>Factory for new LcOaProperty instances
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
			// Reflection entry point for an existing native property.
			return new LcOaProperty(init);
		}

		///<summary>
		///<para>Sets the property name
		/// </para>
		///
		///<para>API version:  0.6.0</para>
		///</summary>
		///<param name="name">The property name (may be LcUString string too)</param>
		///<since>2006.1</since>
		///
		public unsafe void SetName(LcUName name)
		{
			// The runtime check runs before any native pointer is used.
			unsafe {
				// Runtime check
				nwiRuntimeChecks(false);

				// Prepare to call native code
				global::LcOaProperty* __local_this = NativePtr;
				// A null name is passed through as a null pointer; this wrapper does no check of
				// its own.
				global::LcUName * __local_name;
				if(name == null)
					__local_name = null;
				else __local_name = (global::LcUName *)(void*)name.Handle;
		
				// Call the native code
				Module1.ddk(__local_this, __local_name);
				// Keeps this wrapper reachable until the native call returns, so a finalizer
				// cannot release the property while the call is still using it.
				GC.KeepAlive(this);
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
		/// <returns>A new LcOaProperty object wrapping the instance passed in, or null on error</returns>
		public static unsafe LcOaProperty nwiCreator(IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager)
		{
			NWBase wrapper;
			string class_name;
			string class_name_fut;

			// cast to native of correct type
			global::LcOaProperty *ptr =  (global::LcOaProperty *)  ptr_in.ToPointer();

			// first check for null pointer
			if (ptr == null) // null means null
				return null;

			// check for pointer type and ownership status
			switch (ptr_type) {
			// don't own the memory
			case NWInit.EPtrType.eDOES_NOT_OWN:
			// Non-owning and reference pointers keep the manager; owning pointers clear it.
			case NWInit.EPtrType.eREF:
				break;
			// we own the memory or it doesn't matter who owns it
			default:
				manager = null;
				break;
			}


            // The name is read from the third byte of ptr_name on.
            byte * __local_ptr_name = (byte *)ptr_name;
            // The object-derived name is tried first and the caller-supplied name second.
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
				// The specific class found from the object wins over the requested type.
				wrapper = FactoryDict.Factory(class_name,init);
			
				// lookup specific class
				if (wrapper == null) {	// no specific subclass defined
					// When neither name is registered the result is null.
					wrapper = FactoryDict.Factory(class_name_fut,init);
					if (wrapper == null) // couldn't find object of any type, so 
						return null; // no recognized object
				}
			}

			// Unchecked cast; a mismatched registered class throws InvalidCastException here.
			return (LcOaProperty) wrapper;
		}

		///<summary>
		///<para> Checks to see if an object equals the LcOaProperty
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
		/// Makes this classic object style LcOaProperty into a copy of obj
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
		///<para>Makes a copy of this LcOaProperty
		/// </para>
		///
		///<para>API version:  0.6.0</para>
		///</summary>
		///<returns>A new copy of this classic object style LcOaProperty</returns>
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
			return "LcOaProperty";
		}


		protected unsafe global::LcOaProperty *nwiXPtr()
		{
			return (global::LcOaProperty *) m_nwi_ptr;
		}

		protected unsafe global::LcOaProperty *NativePtr {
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
				throw new LorravexException("Internal error: !LcOaProperty should be supressed for eDOES_NOT_OWN");
			wrapper_cleanup(true);
		}

		/// <summary>
		/// Destructor
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Base cleanup stays in finally on both paths.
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
