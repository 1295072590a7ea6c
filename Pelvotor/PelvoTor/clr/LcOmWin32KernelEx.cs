/*
 * Wraps a native LcOmWin32KernelEx object as a subclass of LcOmWin32Kernel, with a typed pointer
 * accessor and dispose routing that mirrors its base.
 */
namespace PelvoTor.clr
{
	using System;

	public class LcOmWin32KernelEx : LcOmWin32Kernel
	{
		public LcOmWin32KernelEx(System.ValueType init) : base(init)
		{
		}

		public static NWBase nwiFactory(System.ValueType init)
		{
			return new LcOmWin32KernelEx(init);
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
			return "LcOmWin32KernelEx";
		}

		/// <summary>
		/// Casts the stored pointer with no check of its real type.
		/// </summary>
		protected unsafe global::LcOmWin32KernelEx* nwiXPtr()
		{
			return (global::LcOmWin32KernelEx*) this.m_nwi_ptr;
		}

		private void DisposeWrapper()
		{
			this.wrapper_cleanup(false);
		}

		/// <summary>
		/// Runs only on the finaliser path; a wrapper whose pointer type is eDOES_NOT_OWN throws
		/// LorravexException here, and base.Dispose(false) still runs because the caller invokes it
		/// from a finally.
		/// </summary>
		private void FinalizeWrapper()
		{
			if (NWInit.EPtrType.eDOES_NOT_OWN == this.m_nwi_ptr_type)
			{
				throw new LorravexException("Internal error: !LcOmWin32KernelEx should be supressed for eDOES_NOT_OWN");
			}
			this.wrapper_cleanup(true);
		}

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

		protected unsafe global::LcOmWin32KernelEx* NativePtr
		{
			get
			{
				return this.nwiXPtr();
			}
		}
	}
}
