/*
 * Wraps a native LcOmViewerOpenGLInfo object: either one that the parameterless constructor
 * allocates and owns, or an existing one handed in through nwiCreator. The constructor allocates
 * and constructs the native object through Module1. The Dispose override sends explicit disposal
 * and finalisation to wrapper_cleanup with opposite flags.
 */
namespace PelvoTor.clr
{
	using System;

	public class LcOmViewerOpenGLInfo : NWBase
	{
		public unsafe LcOmViewerOpenGLInfo() : base((System.ValueType) null)
		{
			bool constructed = false;
			try
			{
				sbyte* native;
				// nativeConstructed stays false only if LcOmViewerOpenGLInfo_Construct throws, and
				// in that case the finally block frees the raw allocation so it does not leak.
				global::LcOmViewerOpenGLInfo* memory = (global::LcOmViewerOpenGLInfo*) Module1.@new(0x34);
				bool nativeConstructed = false;
				try
				{
					if (memory != null)
					{
						native = (sbyte*) Module1.LcOmViewerOpenGLInfo_Construct(memory);
						nativeConstructed = true;
					}
					else
					{
						// A failed allocation still counts as constructed, so nothing is freed and
						// nwiInit receives a null pointer.
						native = null;
						nativeConstructed = true;
					}
				}
				finally
				{
					if (!nativeConstructed)
					{
						Module1.delete(memory);
					}
				}
				// The wrapper takes ownership with eOWN and no manager; if nwiInit throws,
				// constructed stays false and base.Dispose(true) releases the partly built
				// wrapper.
				this.nwiInit(native, NWInit.EPtrType.eOWN, null);
				constructed = true;
			}
			finally
			{
				if (!constructed)
				{
					base.Dispose(true);
				}
			}
		}

		public LcOmViewerOpenGLInfo(System.ValueType init) : base(init)
		{
		}

		public static NWBase nwiFactory(System.ValueType init)
		{
			return new LcOmViewerOpenGLInfo(init);
		}

		public static unsafe LcOmViewerOpenGLInfo nwiCreator(IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager)
		{
			NWBase wrapper;
			string declaredTypeName;
			string runtimeTypeName;
			global::LcOmViewerOpenGLInfo* native = (global::LcOmViewerOpenGLInfo*) ptr_in.ToPointer();
			if (native == null)
			{
				return null;
			}
			// Managers are kept only for eDOES_NOT_OWN and eREF pointers; for example, an eOWN
			// pointer falls to the default branch and its manager is discarded.
			switch (ptr_type)
			{
				case NWInit.EPtrType.eDOES_NOT_OWN:
				case NWInit.EPtrType.eREF:
					break;

				default:
					manager = null;
					break;
			}
			string clsidWithoutQuote = new string(Module1.ClsidWithoutQuote(native, (sbyte*)(ptr_name + 2)));
			runtimeTypeName = ("PelvoTor.clr." + clsidWithoutQuote);
			declaredTypeName = "PelvoTor.clr." + new string(ptr_name + 2);
			NWInit init = new NWInit
			{
				m_nwi_ptr = native,
				m_nwi_ptr_type = ptr_type,
				m_nwi_manager = manager
			};
			// The name reported for the native object is looked up first, then the declared name
			// from ptr_name after its first two characters; the result is null if neither is
			// registered.
			wrapper = FactoryDict.Factory(runtimeTypeName, init);
			if (wrapper == null)
			{
				wrapper = FactoryDict.Factory(declaredTypeName, init);
				if (wrapper == null)
				{
					return null;
				}
			}
			return (LcOmViewerOpenGLInfo) wrapper;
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
			return "LcOmViewerOpenGLInfo";
		}

		protected unsafe global::LcOmViewerOpenGLInfo* nwiXPtr()
		{
			return (global::LcOmViewerOpenGLInfo*) this.m_nwi_ptr;
		}

		private void DisposeWrapper()
		{
			this.wrapper_cleanup(false);
		}

		private void FinalizeWrapper()
		{
			if (NWInit.EPtrType.eDOES_NOT_OWN == this.m_nwi_ptr_type)
			{
				throw new LorravexException("Internal error: !LcOmViewerOpenGLInfo should be supressed for eDOES_NOT_OWN");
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

		protected unsafe global::LcOmViewerOpenGLInfo* NativePtr
		{
			get
			{
				return this.nwiXPtr();
			}
		}
	}
}
