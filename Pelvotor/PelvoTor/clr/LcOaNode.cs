using System;
using System.Runtime.InteropServices;

namespace PelvoTor.clr {

	///<summary>
	///<para>.Net wrapper for the Lorravex classic object style LcOaNode which handles Scene nodes
	/// </para>
	///
	///<para>API version:  0.6.0</para>
	///</summary>
	///<nwdocexport category="VerifyAvoid:Protected,Pelvotor.API.Interop.LcOaNode"/>
	public class LcOaNode : LcOaSceneBase , PelvoTor.api.v0600.IAttribute, PelvoTor.api.v0000.IAttribute {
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
		public LcOaNode(System.ValueType init) : base(init)
		{
		}


		///<summary>
		///<para>Memory manager factory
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
			// Reflection entry point; this class has no creator of its own, so the base type's
			// resolution applies.
			return new LcOaNode(init);
		}

		///<summary>
		///<para>Gets the number of attributes assoicated with the scene node
		/// </para>
		///
		///<para>API version:  0.6.0</para>
		///</summary>
		///<returns>Number of attributes</returns>
		///<since>2006.1</since>
		///
		public unsafe int GetNumAttributes()
		{
			// The attribute count is the byte span between the words at offsets 24 and 20, divided
			// by 4. Example: 0x2000 and 0x200C give 12 bytes, so 3 attributes.
			unsafe {
				// Runtime check
				nwiRuntimeChecks(false);

				// Prepare to call native code
				global::LcOaNode* __local_this = NativePtr;

				// Call the native code
				return (int) (((*(int *)((nint)((long)__local_this + 24))) - (*(int *)((nint)((long)__local_this + 20)))) >> 2);
			}
		}

		///<summary>
		///<para>Gets whether the scene node is an geometry node
		/// </para>
		///
		///<para>API version:  0.6.0</para>
		///</summary>
		///<returns>Is a geometry node</returns>
		///<since>2006.1</since>
		///
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool IsGeometry()
		{
			// Bits 25 to 30 of the word at offset 16 are read as separate kind flags. Each test
			// shifts the word and masks bit 0, so two flags can be set at the same time.
			unsafe {
				// Runtime check
				nwiRuntimeChecks(false);

				// Prepare to call native code
				global::LcOaNode* __local_this = NativePtr;

				// Call the native code
				return (((*(int *)((nint)((long)__local_this + 16))) >> 25) & 1) != 0;
			}
		}

		///<summary>
		///<para>Gets whether the scene node is an group node (non sparse)
		/// </para>
		///
		///<para>API version:  0.6.0</para>
		///</summary>
		///<returns>Is a group node</returns>
		///<since>2006.1</since>
		///
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool IsGroup()
		{
			// Reads bit 0 of the byte at offset 19, which is bit 24 of the little-endian word at
			// offset 16, next to the bits the other kind checks read.
			unsafe {
				// Runtime check
				nwiRuntimeChecks(false);

				// Prepare to call native code
				global::LcOaNode* __local_this = NativePtr;

				// Call the native code
				return ((*(byte *)((nint)((long)__local_this + 19))) & 1) != 0;
			}
		}

		///<summary>
		///<para>Gets whether the scene node is an partition node
		/// </para>
		///
		///<para>API version:  0.6.0</para>
		///</summary>
		///<returns>Is a partition node</returns>
		///<since>2006.1</since>
		///
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool IsPartition()
		{
			// The partition flag is bit 26.
			unsafe {
				// Runtime check
				nwiRuntimeChecks(false);

				// Prepare to call native code
				global::LcOaNode* __local_this = NativePtr;

				// Call the native code
				return (((*(int *)((nint)((long)__local_this + 16))) >> 26) & 1) != 0;
			}
		}

		///<summary>
		///<para>Gets whether the scene node is an dynamic group node
		/// </para>
		///
		///<para>API version:  0.6.0</para>
		///</summary>
		///<returns>Is a dynamic node</returns>
		///<since>2006.1</since>
		///
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool IsDynamic()
		{
			// The dynamic flag is bit 27.
			unsafe {
				// Runtime check
				nwiRuntimeChecks(false);

				// Prepare to call native code
				global::LcOaNode* __local_this = NativePtr;

				// Call the native code
				return (((*(int *)((nint)((long)__local_this + 16))) >> 27) & 1) != 0;
			}
		}

		///<summary>
		///<para>Gets whether the scene node is an insert (instance) node
		/// </para>
		///
		///<para>API version:  0.6.0</para>
		///</summary>
		///<returns>Is an insert node</returns>
		///<since>2006.1</since>
		///
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool IsInsert()
		{
			// The insert flag is bit 28.
			unsafe {
				// Runtime check
				nwiRuntimeChecks(false);

				// Prepare to call native code
				global::LcOaNode* __local_this = NativePtr;

				// Call the native code
				return (((*(int *)((nint)((long)__local_this + 16))) >> 28) & 1) != 0;
			}
		}

		///<summary>
		///<para>Gets whether the scene node is an direct instance node
		/// </para>
		///
		///<para>API version:  0.6.0</para>
		///</summary>
		///<returns>Is an instance node</returns>
		///<since>2006.1</since>
		///
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool IsDirect()
		{
			// The direct flag is bit 29.
			unsafe {
				// Runtime check
				nwiRuntimeChecks(false);

				// Prepare to call native code
				global::LcOaNode* __local_this = NativePtr;

				// Call the native code
				return (((*(int *)((nint)((long)__local_this + 16))) >> 29) & 1) != 0;
			}
		}

		///<summary>
		///<para>Gets whether the scene node is an composite node
		/// </para>
		///
		///<para>API version:  0.6.0</para>
		///</summary>
		///<returns>Is a composite node</returns>
		///<since>2006.1</since>
		///
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool IsComposite()
		{
			// The composite flag is bit 30; bit 31 is not read by any check here.
			unsafe {
				// Runtime check
				nwiRuntimeChecks(false);

				// Prepare to call native code
				global::LcOaNode* __local_this = NativePtr;

				// Call the native code
				return (((*(int *)((nint)((long)__local_this + 16))) >> 30) & 1) != 0;
			}
		}

		///<summary>
		///<para> Checks to see if an object equals the LcOaNode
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
		/// Makes this classic object style LcOaNode into a copy of obj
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
		///<para>Makes a copy of this LcOaNode
		/// </para>
		///
		///<para>API version:  0.6.0</para>
		///</summary>
		///<returns>A new copy of this classic object style LcOaNode</returns>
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
			return "LcOaNode";
		}


		protected unsafe global::LcOaNode *nwiXPtr()
		{
			return (global::LcOaNode *) m_nwi_ptr;
		}

		protected unsafe global::LcOaNode *NativePtr {
			get { return nwiXPtr(); }
		}

        /// <summary>
        /// Disposal path, reached from Dispose(true).
        /// </summary>
        private  void  nwiDispose() {
			wrapper_cleanup(false);
		}

        /// <summary>
        /// Finalizer path; throws when the wrapper does not own its object.
        /// </summary>
        private  void  nwiFinalize() {
			if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
				throw new LorravexException("Internal error: !LcOaNode should be supressed for eDOES_NOT_OWN");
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
