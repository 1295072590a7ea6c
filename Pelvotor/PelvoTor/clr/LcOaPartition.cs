/*
 * Gives managed code a view of a native partition, of which it exposes only the linear unit
 * setting, read straight from the native memory the wrapper points at.
 */
using System;
using System.Runtime.InteropServices;

namespace PelvoTor.clr {
	public partial class LcOaPartition : LcOaGroup {
		public LcOaPartition(System.ValueType init) : base(init) { }
		public static NWBase nwiFactory(System.ValueType init) { return new LcOaPartition(init); }

		// Returns the preferred linear units for this transient drawing
		public unsafe LcOaUnit.Linear GetLinearUnits()
		{
			nwiRuntimeChecks(false);
			// Reads the 32-bit integer at byte offset 140 of the native object and casts it to
			// LcOaUnit.Linear by ordinal, so a stored 3 comes back as eFEET; the cast does no
			// range check.
			return (LcOaUnit.Linear)(*(Int32 *)( (byte *)NativePtr+ 140 ));
		}


		//=== NWObject overrides ===
		[return: MarshalAs(UnmanagedType.U1)]
		public override bool Equals(object obj) { return false; }

		//=== NWBase overrides ===
		public override void nwAssign(object obj) { }
		public override object nwCopy() { return null; }
		public override string /*NWName*/ nwType() { return "LcOaPartition"; }

		//=== Internal Use ONLY: facilities ===
		protected unsafe global::LcOaPartition *  nwiXPtr() { return (global::LcOaPartition *)m_nwi_ptr; }
		protected unsafe global::LcOaPartition *  NativePtr { get { return nwiXPtr(); } }

		//=== IDisposable ===
		private void IDisposable_protected() {  wrapper_cleanup((false)); }
		private void IDisposable_private() {
			if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
				throw new LorravexException("Internal error: !LcOaPartition should be supressed for eDOES_NOT_OWN");
			wrapper_cleanup((true));
		}
		/// <summary>
		/// The finally blocks make the base Dispose run even when this class's own cleanup throws;
		/// the false path also throws before cleanup when the pointer is not owned.
		/// </summary>
		protected override void  Dispose([MarshalAs(UnmanagedType.U1)] bool protecting_)
		{ if (protecting_) { try { IDisposable_protected(); } finally { base.Dispose(true); } }
		  else			   { try { IDisposable_private();   } finally { base.Dispose(false); } } }
		//=== End === IDisposable ===

	} // end class LcOaPartition


} // end namespace PelvoTor.clr
