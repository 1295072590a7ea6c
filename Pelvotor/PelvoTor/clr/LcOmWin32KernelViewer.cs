/*
 * Wraps a native LcOmWin32KernelViewer object on top of LcOpKernelViewerEx;
 * LcOmWin32KernelViewerEx and then LcOmViewer build on it.
 */
namespace PelvoTor.clr
{
	using System;

	public class LcOmWin32KernelViewer : LcOpKernelViewerEx
	{
		public LcOmWin32KernelViewer(System.ValueType init) : base(init)
		{
		}

		public static NWBase nwiFactory(System.ValueType init)
		{
			return new LcOmWin32KernelViewer(init);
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
			return "LcOmWin32KernelViewer";
		}

		/// <summary>
		/// Reinterprets m_nwi_ptr as this class's native type, and a null pointer passes through
		/// unchanged.
		/// </summary>
		protected unsafe global::LcOmWin32KernelViewer* nwiXPtr()
		{
			return (global::LcOmWin32KernelViewer*) this.m_nwi_ptr;
		}

		private void DisposeWrapper()
		{
			this.wrapper_cleanup(false);
		}

		private void FinalizeWrapper()
		{
			if (NWInit.EPtrType.eDOES_NOT_OWN == this.m_nwi_ptr_type)
			{
				throw new LorravexException("Internal error: !LcOmWin32KernelViewer should be supressed for eDOES_NOT_OWN");
			}
			this.wrapper_cleanup(true);
		}

		/// <summary>
		/// Explicit disposal and finalisation call wrapper_cleanup with opposite flags, false and
		/// true, and both always end in base.Dispose with the original disposing value, even when
		/// cleanup throws.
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

		protected unsafe global::LcOmWin32KernelViewer* NativePtr
		{
			get
			{
				return this.nwiXPtr();
			}
		}
	}
}
