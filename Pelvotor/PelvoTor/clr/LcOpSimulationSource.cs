/*
 * Wraps a native simulation source in a managed NWBase object that is built from an init value,
 * either directly or through nwiFactory. NativePtr reinterprets the stored base pointer as this
 * native type. Dispose sends explicit disposal and finalization down separate cleanup paths before
 * the base class finishes.
 */
using System;

namespace PelvoTor.clr
{
	/// <summary>
	/// Base wrapper for simulation sources, carrying the display-style flags.
	/// </summary>
	public partial class LcOpSimulationSource : NWBase
	{
		// display styles
		public enum Display
		{
			/// <summary>
			/// eDISPLAY_ALL is the OR of the four single-bit flags: 0x08 | 0x04 | 0x02 | 0x01 =
			/// 0x0f.
			/// </summary>
			eDISPLAY_ALL = 0x0f,
			eDISPLAY_TRIGGERS = 0x08,
			eDISPLAY_MOVE = 0x04,
			eDISPLAY_HIGHLIGHT = 0x02,
			eDISPLAY_GUI = 0x01,
			eDISPLAY_NONE = 0x00
		}
		
		public LcOpSimulationSource(ValueType init) : base(init)
		{
			return ;
		}

		new public static NWBase nwiFactory(ValueType init)
		{
			return new LcOpSimulationSource(init);
		}
		public override string nwType()
		{
			return "LcOpSimulationSource";
		}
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
		protected unsafe global::LcOpSimulationSource * nwiXPtr()
		{
			// The cast is unchecked, so m_nwi_ptr must really point to this native class.
			return (global::LcOpSimulationSource *)m_nwi_ptr;
		}
		protected unsafe global::LcOpSimulationSource * NativePtr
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
		/// <summary>
		/// Only owned or ref-counted pointers are cleaned up from the finalizer; borrowed ones
		/// throw.
		/// </summary>
		private void FinalizeWrapper()
		{
			if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
			{
				throw new LorravexException("Internal error: !LcOpSimulationSource should be supressed for eDOES_NOT_OWN");
			} 
			else 
			{
				wrapper_cleanup(true);
			} 
		}
		protected override void Dispose(bool native_cleanup)
		{
			// Both branches call base.Dispose in finally, so base cleanup still runs when the
			// wrapper cleanup throws.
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
