/*
 * Wraps a native LcOpAnimatorInterface object that is adopted from an existing init value, which
 * nwiFactory also uses. It adds no native calls of its own beyond the typed NativePtr. Dispose
 * runs wrapper cleanup first, and the base class's Dispose follows in a finally.
 */
using System;

namespace PelvoTor.clr
{
	public partial class LcOpAnimatorInterface : LcOpSimulationSource
	{
		
		public LcOpAnimatorInterface(ValueType init) : base(init)
		{
			return ;
		}

		new public static NWBase nwiFactory(ValueType init)
		{
			return new LcOpAnimatorInterface(init);
		}
		public override string nwType()
		{
			return "LcOpAnimatorInterface";
		}
		/// <summary>
		/// False for any argument; nwCopy yields null and nwAssign ignores its input.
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
		protected unsafe global::LcOpAnimatorInterface * nwiXPtr()
		{
			return (global::LcOpAnimatorInterface *)m_nwi_ptr;
		}
		protected unsafe global::LcOpAnimatorInterface * NativePtr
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
			// Wrappers that do not own their pointer throw here, so wrapper_cleanup(true) runs
			// only for owning ones.
			if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
			{
				throw new LorravexException("Internal error: !LcOpAnimatorInterface should be supressed for eDOES_NOT_OWN");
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
