using System;
using System.Runtime.InteropServices;

namespace PelvoTor.clr {

	///<summary>
	///<para>.Net wrapper for the Lorravex classic object style LcOaAttribute 
	/// </para>
	///
	///<para>API version:  0.6.0</para>
	///</summary>
	///<nwdocexport category="VerifyAvoid:Protected,Pelvotor.API.Interop.LcOaAttribute"/>
	public class LcOaAttribute : LcOaSceneBase , PelvoTor.api.v0600.IAttribute, PelvoTor.api.v0000.IAttribute {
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
		public LcOaAttribute(System.ValueType init) : base(init)
		{
		}


		///<summary>
		///<para>Factory for new LcOaAttribute instances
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
			// Reflection entry point; it shares its base class and interfaces with LcOaNode.
			return new LcOaAttribute(init);
		}

		///<summary>
		///<para> Checks to see if an object equals the LcOaAttribute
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
		/// Makes this classic object style LcOaAttribute into a copy of obj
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
		///<para>Makes a copy of this LcOaAttribute
		/// </para>
		///
		///<para>API version:  0.6.0</para>
		///</summary>
		///<returns>A new copy of this classic object style LcOaAttribute</returns>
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
			return "LcOaAttribute";
		}


		/// <summary>
		/// Reinterprets the stored pointer as an attribute; this relies on the factory picking this
		/// class for a real attribute.
		/// </summary>
		protected unsafe global::LcOaAttribute *nwiXPtr()
		{
			return (global::LcOaAttribute *) m_nwi_ptr;
		}

		protected unsafe global::LcOaAttribute *NativePtr {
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
				throw new LorravexException("Internal error: !LcOaAttribute should be supressed for eDOES_NOT_OWN");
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
