/*
 * Wraps a native LcOmWin32KernelViewerEx object between LcOmWin32KernelViewer and LcOmViewer in
 * the wrapper chain, adding only typed pointer access and its own disposal routing.
 */
namespace PelvoTor.clr
{
	using System;

	public class LcOmWin32KernelViewerEx : LcOmWin32KernelViewer
	{
		public LcOmWin32KernelViewerEx(System.ValueType init) : base(init)
		{
		}

		public static NWBase nwiFactory(System.ValueType init)
		{
			return new LcOmWin32KernelViewerEx(init);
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
			return "LcOmWin32KernelViewerEx";
		}

		protected unsafe global::LcOmWin32KernelViewerEx* nwiXPtr()
		{
			return (global::LcOmWin32KernelViewerEx*) this.m_nwi_ptr;
		}

		private void DisposeWrapper()
		{
			this.wrapper_cleanup(false);
		}

		/// <summary>
		/// Finalisation is refused with LorravexException for pointers of type eDOES_NOT_OWN; any
		/// other pointer type reaches wrapper_cleanup(true).
		/// </summary>
		private void FinalizeWrapper()
		{
			if (NWInit.EPtrType.eDOES_NOT_OWN == this.m_nwi_ptr_type)
			{
				throw new LorravexException("Internal error: !LcOmWin32KernelViewerEx should be supressed for eDOES_NOT_OWN");
			}
			this.wrapper_cleanup(true);
		}

		/// <summary>
		/// The return inside the first try skips FinalizeWrapper on explicit disposal, while the
		/// finally still calls base.Dispose(true).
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

		protected unsafe global::LcOmWin32KernelViewerEx* NativePtr
		{
			get
			{
				return this.nwiXPtr();
			}
		}
	}
}
