/*
 * Wraps a native LcOpShadFragMaterialElement that is only adopted from an existing init value,
 * with nwiFactory as the creation hook. It makes no native calls beyond the typed NativePtr.
 * Equals returns false, nwCopy returns null and nwAssign does nothing. Dispose runs wrapper
 * cleanup before the base class, which still runs if that cleanup throws.
 */
using System;

namespace PelvoTor.clr
{
	public	partial class LcOpShadFragMaterialElement : LcOpElement
	{
		public LcOpShadFragMaterialElement(ValueType init) : base(init)
		{
			 return ; 
		}

		new public static NWBase nwiFactory(ValueType init)
		{
			return new LcOpShadFragMaterialElement(init);
		}

		public override string nwType()
		{
			 return "LcOpShadFragMaterialElement" ; 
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

		protected unsafe global::LcOpShadFragMaterialElement * nwiXPtr()
		{
			return (global::LcOpShadFragMaterialElement *)m_nwi_ptr ; 
		}

		protected unsafe global::LcOpShadFragMaterialElement * NativePtr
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

		private void FinalizeWrapper()
		{
			// Finalizing a non-owning wrapper throws here rather than calling
			// wrapper_cleanup(true).
			if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
			{
				throw new LorravexException("Internal error: !LcOpShadFragMaterialElement should be supressed for eDOES_NOT_OWN") ; 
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
