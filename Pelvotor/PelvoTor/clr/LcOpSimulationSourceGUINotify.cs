/*
 * Wraps a native LcOpSimulationSourceGUINotify directly under NWBase, adopted from an existing
 * init value through the constructor or nwiFactory. It has no native calls of its own. NativePtr
 * gives the typed pointer, and Dispose pairs wrapper cleanup with NWBase disposal in a finally.
 */
using System;

namespace PelvoTor.clr
{
	public partial class LcOpSimulationSourceGUINotify : NWBase
	{
		public LcOpSimulationSourceGUINotify(ValueType init) : base(init)
		{
			return ;
		}

		new public static NWBase nwiFactory(ValueType init)
		{
			return new LcOpSimulationSourceGUINotify(init);
		}
		public override string nwType()
		{
			return "LcOpSimulationSourceGUINotify";
		}
		/// <summary>
		/// Returns false for every argument; nwCopy returns null and nwAssign ignores its input.
		/// </summary>
		public override bool Equals(object obj)
		{
			return false;
		}
		public override object nwCopy()
		{
			return null;
		}
		public override void nwAssign(object obj)
		{
			return;
		}
		protected unsafe global::LcOpSimulationSourceGUINotify * nwiXPtr()
		{
			return (global::LcOpSimulationSourceGUINotify *)m_nwi_ptr;
		}
		protected unsafe global::LcOpSimulationSourceGUINotify * NativePtr
		{
			get
			{
				return nwiXPtr();
			}
		}
		private void ReleaseWrapper()
		{
			wrapper_cleanup(false);
		}
		private void FinalizeWrapper()
		{
			// Thrown only for eDOES_NOT_OWN; only owning wrappers reach wrapper_cleanup(true).
			if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
			{
				throw new LorravexException("Internal error: !LcOpSimulationSourceGUINotify " + "should be supressed for eDOES_NOT_OWN");
			} 
			else 
			{
				wrapper_cleanup(true);
			} 
		}
		protected override void Dispose(bool native_cleanup)
		{
			if (native_cleanup)
			{
				try
				{
					ReleaseWrapper();
				}
				finally
				{
					base.Dispose(true);
				} 
			}
			else
			{
				try
				{
					FinalizeWrapper();
				}
				finally
				{
					base.Dispose(false);
				} 
			} 
		}
	}
}
