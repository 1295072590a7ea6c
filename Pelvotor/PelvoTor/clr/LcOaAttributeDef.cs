using System;
using System.Runtime.InteropServices;

namespace PelvoTor.clr {

	///<summary>
	///<para>Wrapper for the Lorravex classic object style LcOaAttributeDef 
	/// </para>
	///
	///<para>API version:  0.6.0</para>
	///</summary>
	public class LcOaAttributeDef : NWBase
	{
		///<summary>
		///<para>Constructor
		/// </para>
		///
		///<para>API version:  0.6.0</para>
		///</summary>
		///<param name="node"> </param>
		///<param name="pos"> </param>
		///<returns>Constructs a LcOaAttributeDef for the LcOaNode</returns>
		///<since>2006.1</since>
		///
		public unsafe LcOaAttributeDef(LcOaNode node, int pos) : base((System.ValueType)null)
		{
			// Any failure disposes the partly initialised wrapper and then rethrows the same
			// exception.
			try {
				{ // macro block
					global::LcOaAttributeDef *native;
					unsafe {
						// A null node is stored as a null pointer; nothing here rejects it.
						global::LcOaNode * __local_node;
						if(node == null)
							__local_node = null;
						else __local_node = (global::LcOaNode *)(void*)node.Handle;
				
						// Reserves 8 bytes: the node pointer at offset 0 and pos at offset 4.
						global::LcOaAttributeDef *allocated = (global::LcOaAttributeDef *) Module1.@new(8U);
						// Set false only after both fields are written, so the finally frees the
						// block only when setup threw part way.
						bool cleanupException=true;
						try {
							// An allocation failure leaves native null instead of throwing.
							if ( allocated == null ) {
								native = null;
								cleanupException=false;
							}
							else {
								*(int *)allocated = (int)__local_node;
								*(int *)((nint)allocated + 4) = pos;
								// The node handle is stored as a 32-bit value, so this layout
								// assumes 4-byte pointers.
								cleanupException=false;
								native =  allocated ;
							}
						} finally {
							if( cleanupException ) {
								// Frees the block on the exception path only, so nothing leaks
								// when setup fails.
								Module1.delete(    (void *) allocated);
							}
						}
					}
					// eOWN makes this wrapper responsible for releasing the 8-byte block. The
					// LcOaNode wrapper passed in is not kept alive by this object.
					nwiInit((global::LcOaAttributeDef*)native, NWInit.EPtrType.eOWN, null);
					// end block
				}
			}
			catch {
				// Releases state registered before the failure; the rethrow keeps the original
				// error.
				base.Dispose(true);
				throw;
			}
		}

		/// <summary>
		/// Used by reflection based factory
		/// </summary>
		/// <param name="init">NWInit instance</param>
		/// <returns>A new NWBase</returns>
		public LcOaAttributeDef(System.ValueType init) : base(init)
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
			// Reflection entry point for an existing native pointer.
			return new LcOaAttributeDef(init);
		}

		/// <summary>
		//Used by NWClassFactory to create C# object instances with the correct subclass
		//Internal use only
		/// </summary>
		/// <param name="ptr_in">non managed memory pointer</param>
		/// <param name="ptr_name">name of the object type</param>
		/// <param name="ptr_type">whether thes array owns the memory (for destructor)</param>
		/// <param name="manager">NWObjectManager for the assembly</param>
		/// <returns>A new LcOaAttributeDef object wrapping the instance passed in, or null on error</returns>
		public static unsafe LcOaAttributeDef nwiCreator(IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager)
		{
			NWBase wrapper;
			string class_name;
			string class_name_fut;

			// cast to native of correct type
			global::LcOaAttributeDef *ptr =  (global::LcOaAttributeDef *)  ptr_in.ToPointer();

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


            // The name is read from the third byte of ptr_name on, both for the lookup below and
            // for the fallback name.
            byte * __local_ptr_name = (byte *)ptr_name;
            // This name is derived from the native object; the fallback name comes from ptr_name.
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
				// The more specific class derived from the object is tried before the requested
				// type.
				wrapper = FactoryDict.Factory(class_name,init);
			
				// lookup specific class
				if (wrapper == null) {	// no specific subclass defined
					// If neither name is registered the result is null, not an exception.
					wrapper = FactoryDict.Factory(class_name_fut,init);
					if (wrapper == null) // couldn't find object of any type, so 
						return null; // no recognized object
				}
			}

			// Unchecked cast; a registered class of another type throws InvalidCastException here.
			return (LcOaAttributeDef) wrapper;
		}

		///<summary>
		///<para> Checks to see if an object equals the LcOaAttributeDef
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
		/// Makes this classic object style LcOaAttributeDef into a copy of obj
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
		///<para>Makes a copy of this LcOaAttributeDef
		/// </para>
		///
		///<para>API version:  0.6.0</para>
		///</summary>
		///<returns>A new copy of this classic object style LcOaAttributeDef</returns>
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
			return "LcOaAttributeDef";
		}


		protected unsafe global::LcOaAttributeDef *nwiXPtr()
		{
			return (global::LcOaAttributeDef *) m_nwi_ptr;
		}

		protected unsafe global::LcOaAttributeDef *NativePtr {
			get { return nwiXPtr(); }
		}

        /// <summary>
        /// Disposal path, reached from Dispose(true).
        /// </summary>
        private  void  nwiDispose() {
			wrapper_cleanup(false);
		}

        /// <summary>
        /// Finalizer path; a non-owning wrapper is not expected here and throws.
        /// </summary>
        private  void  nwiFinalize() {
			if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
				throw new LorravexException("Internal error: !LcOaAttributeDef should be supressed for eDOES_NOT_OWN");
			wrapper_cleanup(true);
		}

		/// <summary>
		/// Destructor
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The base Dispose is reached through finally on both paths.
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
