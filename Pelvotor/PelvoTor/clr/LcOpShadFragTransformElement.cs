/*
 * Wraps a native LcOpShadFragTransformElement that is adopted from an existing init value. Besides
 * the usual NativePtr and disposal chain, it exposes two static name lookups. Both read C strings
 * from the class-info block returned by LcOpShadFragTransformElement_ClassInfo.
 */
using System;

namespace PelvoTor.clr
{
	public	partial class LcOpShadFragTransformElement : LcOpElement
	{
		public LcOpShadFragTransformElement(ValueType init) : base(init)
		{
			 return ; 
		}

		new public static NWBase nwiFactory(ValueType init)
		{
			return new LcOpShadFragTransformElement(init);
		}

		new public static unsafe string GetClassName()
		{
			// The first pointer slot of the class-info block is read as a null-terminated sbyte
			// string.
			return new string(*(sbyte **)NativeMethods.LcOpShadFragTransformElement_ClassInfo()) ; 
		}

		// end 'GetClassName' 
		
		new public static unsafe string GetClassUserName()
		{
			// The name comes from the pointer stored 4 bytes into the class-info block, not from
			// the first slot used by GetClassName.
			return new string(*(sbyte **)((sbyte *)NativeMethods.LcOpShadFragTransformElement_ClassInfo() + 4)) ; 
		}

		// end 'GetClassUserName' 
		
		public override string nwType()
		{
			 return "LcOpShadFragTransformElement" ; 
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

		protected unsafe global::LcOpShadFragTransformElement * nwiXPtr()
		{
			return (global::LcOpShadFragTransformElement *)m_nwi_ptr ; 
		}

		protected unsafe global::LcOpShadFragTransformElement * NativePtr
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
			if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
			{
				throw new LorravexException("Internal error: !LcOpShadFragTransformElement should be supressed for eDOES_NOT_OWN") ; 
			} 
			wrapper_cleanup(true) ; 
		}

		/// <summary>
		/// Both paths end in base.Dispose through the finally, so LcOpElement cleanup runs even if
		/// wrapper cleanup throws.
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
