/*
 * Wraps a native LcOwViewer, derives from LcOmViewer and is exposed through two IViewer
 * interfaces. The main constructor allocates and constructs the native viewer for a document and a
 * parent window handle and takes ownership of it. Each DoMy method forwards one call to the native
 * viewer, guarded by nwiRuntimeChecks and kept alive across the call.
 */
namespace PelvoTor.clr
{
	using System;
	using PelvoTor.api.v0600;

	public partial class LcOwViewer : LcOmViewer, IViewer, PelvoTor.api.v0000.IViewer
	{
		public unsafe LcOwViewer(LcOwDocument doc, int hwnd_parent) : base(null)
		{
			bool constructed = false;
			try
			{
				sbyte* native;
				// A null document reaches the native constructor as a null pointer; otherwise the
				// document's Handle is reinterpreted as its native object.
				global::LcOwDocument* documentPtr = null;
				if (doc != null)
				{
					documentPtr = (global::LcOwDocument*) (void*) doc.Handle;
				}
				global::LcOwViewer* memory = (global::LcOwViewer*) Module1.@new(0xce8);
				bool nativeConstructed = false;
				try
				{
					if (memory != null)
					{
						native = (sbyte*) Module1.LcOwViewer_Construct(memory, documentPtr, hwnd_parent);
						nativeConstructed = true;
					}
					else
					{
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
				this.nwiInit(native, NWInit.EPtrType.eOWN, null);
				constructed = true;
			}
			finally
			{
				// Any throw before nwiInit completes leaves constructed false, so the half-built
				// wrapper is disposed; a failure inside the native constructor also frees the raw
				// memory in the inner finally.
				if (!constructed)
				{
					base.Dispose(true);
				}
			}
		}

		public LcOwViewer(System.ValueType init) : base(init)
		{
		}

		public static NWBase nwiFactory(System.ValueType init)
		{
			return new LcOwViewer(init);
		}

		public unsafe void DoMyCreate()
		{
			this.nwiRuntimeChecks(false);
			Module1.LcOwViewer_DoMyCreate(this.NativePtr);
			// Keeps this wrapper alive until the native call returns, so finalisation cannot
			// release the viewer mid-call; the other DoMy methods repeat this pattern.
			GC.KeepAlive(this);
		}

		public unsafe void DoMyAttach()
		{
			this.nwiRuntimeChecks(false);
			Module1.LcOwViewer_DoMyAttach(this.NativePtr);
			GC.KeepAlive(this);
		}

		public unsafe void DoMyOnSize()
		{
			this.nwiRuntimeChecks(false);
			Module1.LcOwViewer_DoMyOnSize(this.NativePtr);
			GC.KeepAlive(this);
		}

		public unsafe void DoMySetFocus()
		{
			this.nwiRuntimeChecks(false);
			Module1.LcOwViewer_DoMySetFocus(this.NativePtr);
			GC.KeepAlive(this);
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
			return "LcOwViewer";
		}

		protected unsafe global::LcOwViewer* nwiXPtr()
		{
			return (global::LcOwViewer*) this.m_nwi_ptr;
		}

		private void DisposeWrapper()
		{
			this.wrapper_cleanup(false);
		}

		private void FinalizeWrapper()
		{
			if (NWInit.EPtrType.eDOES_NOT_OWN == this.m_nwi_ptr_type)
			{
				throw new LorravexException("Internal error: !LcOwViewer should be supressed for eDOES_NOT_OWN");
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

		protected unsafe global::LcOwViewer* NativePtr
		{
			get
			{
				return this.nwiXPtr();
			}
		}
	}
}
