/*
 * Wraps a native LcOpTargetHandler directly under NWBase, adopted from an existing init value by
 * the constructor or nwiFactory. It offers only the typed NativePtr, fixed Equals, nwCopy and
 * nwAssign results, and the two disposal paths.
 */
using System;

namespace PelvoTor.clr
{
	public	class LcOpTargetHandler : NWBase
	{
		public LcOpTargetHandler(ValueType init) : base(init)
		{
			 return ; 
		}

		new public static NWBase nwiFactory(ValueType init)
		{
			return new LcOpTargetHandler(init);
		}

		public override string nwType()
		{
			 return "LcOpTargetHandler" ; 
		}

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

		protected unsafe global::LcOpTargetHandler * nwiXPtr()
		{
			return (global::LcOpTargetHandler *)m_nwi_ptr ; 
		}

		protected unsafe global::LcOpTargetHandler * NativePtr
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
		/// Finalizing a wrapper that does not own its pointer throws; owning wrappers run
		/// wrapper_cleanup(true).
		/// </summary>
		private void FinalizeWrapper()
		{
			if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
			{
				throw new LorravexException("Internal error: !LcOpTargetHandler should be supressed for eDOES_NOT_OWN") ; 
			} 
			wrapper_cleanup(true) ; 
		}

		/// <summary>
		/// True runs wrapper_cleanup(false) and false runs the finalize path; either way
		/// NWBase.Dispose follows in the finally with the same flag.
		/// </summary>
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
