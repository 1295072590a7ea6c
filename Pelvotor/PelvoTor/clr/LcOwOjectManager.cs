/*
 * Wraps a native LcOwOjectManager object directly on NWBase; its only constructor takes an
 * existing init value, so it never allocates a native object itself.
 */
namespace PelvoTor.clr
{
	using System;

	public class LcOwOjectManager : NWBase
	{
		public LcOwOjectManager(System.ValueType init) : base(init)
		{
		}

		public static NWBase nwiFactory(System.ValueType init)
		{
			return new LcOwOjectManager(init);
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
			return "LcOwOjectManager";
		}

		protected unsafe global::LcOwOjectManager* nwiXPtr()
		{
			return (global::LcOwOjectManager*) this.m_nwi_ptr;
		}

		private void DisposeWrapper()
		{
			this.wrapper_cleanup(false);
		}

		private void FinalizeWrapper()
		{
			if (NWInit.EPtrType.eDOES_NOT_OWN == this.m_nwi_ptr_type)
			{
				throw new LorravexException("Internal error: !LcOwOjectManager should be supressed for eDOES_NOT_OWN");
			}
			this.wrapper_cleanup(true);
		}

		/// <summary>
		/// Explicit disposal calls wrapper_cleanup(false) and finalisation checks the pointer type
		/// and calls wrapper_cleanup(true); in both cases base.Dispose receives the original
		/// disposing value from a finally block, even if cleanup throws.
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

		protected unsafe global::LcOwOjectManager* NativePtr
		{
			get
			{
				return this.nwiXPtr();
			}
		}
	}
}
