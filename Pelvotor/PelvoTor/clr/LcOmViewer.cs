/*
 * Wraps a native LcOmViewer object as a subclass of LcOmWin32KernelViewerEx, adding only the typed
 * pointer accessor and the dispose and finalise routing.
 */
namespace PelvoTor.clr
{
	using System;

	public class LcOmViewer : LcOmWin32KernelViewerEx
	{
		public LcOmViewer(System.ValueType init) : base(init)
		{
		}

		public static NWBase nwiFactory(System.ValueType init)
		{
			return new LcOmViewer(init);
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
			return "LcOmViewer";
		}

		/// <summary>
		/// Reinterprets the stored pointer without any type or null check.
		/// </summary>
		protected unsafe global::LcOmViewer* nwiXPtr()
		{
			return (global::LcOmViewer*) this.m_nwi_ptr;
		}

		private void DisposeWrapper()
		{
			this.wrapper_cleanup(false);
		}

		/// <summary>
		/// Finalising a wrapper over a pointer it does not own is treated as an internal error;
		/// owned pointers are cleaned up with the finalisation flag set.
		/// </summary>
		private void FinalizeWrapper()
		{
			if (NWInit.EPtrType.eDOES_NOT_OWN == this.m_nwi_ptr_type)
			{
				throw new LorravexException("Internal error: !LcOmViewer should be supressed for eDOES_NOT_OWN");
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

		protected unsafe global::LcOmViewer* NativePtr
		{
			get
			{
				return this.nwiXPtr();
			}
		}
	}
}
