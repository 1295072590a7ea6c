using System;
using System.Runtime.InteropServices;

namespace PelvoTor.clr {

	///<summary>
	///<para>Wrapper for the Lorravex classic object style LcOaFragPath 
	/// </para>
	///
	///<para>API version:  0.6.0</para>
	///</summary>
	///<nwdocexport category="VerifyAvoid:Protected,Pelvotor.API.Interop.LcOaNode"/>
	public class LcOaFragPath : LcOaPathLink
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
		public LcOaFragPath(System.ValueType init) : base(init)
		{
		}


		///<summary>
		///<para>Factory for new LcOaFragPath instances
		/// Used by the Factory to create objects. Do not call directly.
		/// </para>
		///
		///<para>API version:  0.6.0</para>
		///</summary>
		///<param name="init">Imported constructor parameter</param>
		///<returns>A subclass of NWBase</returns>
		///<since>2006.1</since>
		///
		public static new NWBase nwiFactory(System.ValueType init)
		{
			// Declared with new, hiding the base path link factory, so each class's registration
			// builds its own wrapper type.
			return new LcOaFragPath(init);
		}

		///<summary>
		///<para>Gets the number of fragments of the fragment path
		/// </para>
		///
		///<para>API version:  0.6.0</para>
		///</summary>
		///<returns>Number of Fragments</returns>
		///<since>2006.1</since>
		///
		public unsafe int GetNumFragments()
		{
			// The fragment list is an embedded vector at offset 20 of the native object, not a
			// pointer to a separate one.
			unsafe {
				// Runtime check
				nwiRuntimeChecks(false);

				// Prepare to call native code
				global::LcOaFragPath* __local_this = NativePtr;

				// Call the native code
				LcUVoidPtrVector *__local_fragments = ((LcUVoidPtrVector *)((nint)((long)__local_this + 20)));
				// Count is (end - start) >> 2. Example: a span of 20 bytes gives 5 fragments.
				return (int) (((((*(int *)((nint)((long)__local_fragments + 4)))) - (*(int *)__local_fragments))) >> 2);
			}
		}

		///<summary>
		///<para> Checks to see if an object equals the LcOaFragPath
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
		/// Makes this classic object style LcOaFragPath into a copy of obj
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
		///<para>Makes a copy of this LcOaFragPath
		/// </para>
		///
		///<para>API version:  0.6.0</para>
		///</summary>
		///<returns>A new copy of this classic object style LcOaFragPath</returns>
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
			// Fixed type name; it differs from the base path link's for error reports.
			return "LcOaFragPath";
		}


		/// <summary>
		/// Same stored pointer, reinterpreted as a fragment path.
		/// </summary>
		protected unsafe global::LcOaFragPath *nwiXPtr()
		{
			return (global::LcOaFragPath *) m_nwi_ptr;
		}

		protected unsafe global::LcOaFragPath *NativePtr {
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
				throw new LorravexException("Internal error: !LcOaFragPath should be supressed for eDOES_NOT_OWN");
			wrapper_cleanup(true);
		}

		/// <summary>
		/// Destructor
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Base cleanup runs in finally regardless of what this class's cleanup does.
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
