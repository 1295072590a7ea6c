/*
 * Wraps a native LcOpSwigTargetHandler as a subclass of the LcOpTargetHandler wrapper, adopted
 * from an existing init value. It adds no native calls. Its Dispose runs its own wrapper cleanup
 * and then LcOpTargetHandler's, which in turn reaches NWBase, each step guarded by a finally.
 */
using System;

namespace PelvoTor.clr
{
	public	partial class LcOpSwigTargetHandler : LcOpTargetHandler
	{
		public LcOpSwigTargetHandler(ValueType init) : base(init)
		{
			 return ; 
		}

		new public static NWBase nwiFactory(ValueType init)
		{
			return new LcOpSwigTargetHandler(init);
		}

		public override string nwType()
		{
			 return "LcOpSwigTargetHandler" ; 
		}

		/// <summary>
		/// False even when obj is this same instance.
		/// </summary>
		public override bool Equals(object obj)
		{
			return false ; 
		}

		public override object nwCopy()
		{
			return null ; 
		}

		public override void nwAssign(object obj)
		{
			 return ; 
		}

		protected unsafe global::LcOpSwigTargetHandler * nwiXPtr()
		{
			return (global::LcOpSwigTargetHandler *)m_nwi_ptr ; 
		}

		protected unsafe global::LcOpSwigTargetHandler * NativePtr
		{
			get
			{
				return nwiXPtr() ; 
			}
		}

		private void ReleaseWrapper()
		{
			wrapper_cleanup(false) ; 
		}

		/// <summary>
		/// Throws for non-owning wrappers; because of the finally in Dispose, the base class's
		/// Dispose(false) still runs afterwards.
		/// </summary>
		private void FinalizeWrapper()
		{
			if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
			{
				throw new LorravexException("Internal error: !LcOpSwigTargetHandler should be supressed for eDOES_NOT_OWN") ; 
			} 
			wrapper_cleanup(true) ; 
		}

		protected override void Dispose(bool native_cleanup)
		{
			 if (native_cleanup)
			{
				 try
				{
					ReleaseWrapper() ; 
				}
				finally
				{
					base.Dispose(true) ; 
				} 
			}
			 else
			{
				 try
				{
					FinalizeWrapper() ; 
				}
				finally
				{
					base.Dispose(false) ; 
				} 
			} 
		}
	}
}
