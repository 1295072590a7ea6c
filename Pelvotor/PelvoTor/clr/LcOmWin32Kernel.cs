/*
 * Wraps a native LcOmWin32Kernel object as a subclass of LcOpKernelEx, adding a typed pointer
 * accessor and its own dispose and finalise routing.
 */
namespace PelvoTor.clr
{
	using System;

	public class LcOmWin32Kernel : LcOpKernelEx
	{
		public LcOmWin32Kernel(System.ValueType init) : base(init)
		{
		}

		public static NWBase nwiFactory(System.ValueType init)
		{
			return new LcOmWin32Kernel(init);
		}

		public override bool Equals(object obj)
		{
			return false;
		}

		public override void nwAssign(object obj)
		{
		}

		public override object nwCopy()
		{
			return null;
		}

		public override string nwType()
		{
			return "LcOmWin32Kernel";
		}

		protected unsafe global::LcOmWin32Kernel* nwiXPtr()
		{
			return (global::LcOmWin32Kernel*) this.m_nwi_ptr;
		}

		private void DisposeWrapper()
		{
			this.wrapper_cleanup(false);
		}

		private void FinalizeWrapper()
		{
			if (NWInit.EPtrType.eDOES_NOT_OWN == this.m_nwi_ptr_type)
			{
				throw new LorravexException("Internal error: !LcOmWin32Kernel should be supressed for eDOES_NOT_OWN");
			}
			this.wrapper_cleanup(true);
		}

		/// <summary>
		/// When disposing, DisposeWrapper calls wrapper_cleanup(false) and base.Dispose(true) runs
		/// from the finally; the early return stops the finaliser branch from also running. The
		/// finaliser branch passes true instead and still reaches base.Dispose(false) if
		/// FinalizeWrapper throws.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					this.DisposeWrapper();
					return;
				}
				finally
				{
					base.Dispose(true);
				}
			}
			try
			{
				this.FinalizeWrapper();
			}
			finally
			{
				base.Dispose(false);
			}
		}

		protected unsafe global::LcOmWin32Kernel* NativePtr
		{
			get
			{
				return this.nwiXPtr();
			}
		}
	}
}
