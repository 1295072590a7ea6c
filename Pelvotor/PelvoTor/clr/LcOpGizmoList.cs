/*
 * Wraps a native LcOpGizmoListData block, either allocated and zeroed by the parameterless
 * constructor or adopted from a raw pointer by nwiCreator. The constructor calls no native
 * constructor; instead it clears three int fields by hand. The Dispose override sends explicit
 * disposal and finalisation to wrapper_cleanup with opposite flags.
 */
namespace PelvoTor.clr
{
	using System;

	public class LcOpGizmoList : NWBase
	{
		public unsafe LcOpGizmoList() : base((System.ValueType) null)
		{
			bool constructed = false;
			try
			{
				sbyte* native;
				// The three int writes at offsets 0, 4 and 8 cover bytes 0 to 11, matching the 12
				// passed to Module1.cwe with eALIGN4; no native constructor runs, so these zeroes
				// are the block's whole initial state.
				global::LcOpGizmoListData* memory = (global::LcOpGizmoListData*) Module1.cwe(12, LcUMemory.Alignment.eALIGN4);
				bool nativeConstructed = false;
				try
				{
					if (memory != null)
					{
						*(int*) memory = 0;
						*(int*) ((byte*) memory + 4) = 0;
						*(int*) ((byte*) memory + 8) = 0;
						native = (sbyte*) memory;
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
					// nativeConstructed is set on both branches before the block ends, so
					// Module1.delete runs only if the zeroing itself throws.
					if (!nativeConstructed)
					{
						Module1.delete(memory);
					}
				}
				// A failed allocation leaves native null, and the wrapper is then initialised with
				// no native object.
				this.nwiInit(native, NWInit.EPtrType.eOWN, null);
				constructed = true;
			}
			finally
			{
				// Disposes the half-built wrapper when nwiInit or an earlier step threw.
				if (!constructed)
				{
					base.Dispose(true);
				}
			}
		}

		public LcOpGizmoList(System.ValueType init) : base(init)
		{
		}

		public static NWBase nwiFactory(System.ValueType init)
		{
			return new LcOpGizmoList(init);
		}

		public static unsafe LcOpGizmoList nwiCreator(IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager)
		{
			NWBase wrapper;
			string declaredTypeName;
			string runtimeTypeName;
			global::LcOpGizmoListData* native = (global::LcOpGizmoListData*) ptr_in.ToPointer();
			if (native == null)
			{
				return null;
			}
			// Only eDOES_NOT_OWN and eREF pointers keep the manager; for eOWN or any other value
			// the wrapper is created with a null manager.
			switch (ptr_type)
			{
				case NWInit.EPtrType.eDOES_NOT_OWN:
				case NWInit.EPtrType.eREF:
					break;

				default:
					manager = null;
					break;
			}
			string clsidWithoutQuote = new string(Module1.cxb(native, (sbyte*)(ptr_name + 2)));
			runtimeTypeName = ("PelvoTor.clr." + clsidWithoutQuote);
			declaredTypeName = "PelvoTor.clr." + new string(ptr_name + 2);
			NWInit init = new NWInit
			{
				m_nwi_ptr = native,
				m_nwi_ptr_type = ptr_type,
				m_nwi_manager = manager
			};
			// Tries the name from Module1.cxb first, then the declared name from ptr_name past its
			// first two characters, and returns null when neither is registered.
			wrapper = FactoryDict.Factory(runtimeTypeName, init);
			if (wrapper == null)
			{
				wrapper = FactoryDict.Factory(declaredTypeName, init);
				if (wrapper == null)
				{
					return null;
				}
			}
			return (LcOpGizmoList) wrapper;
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
			return "LcOpGizmoList";
		}

		protected unsafe global::LcOpGizmoListData* nwiXPtr()
		{
			return (global::LcOpGizmoListData*) this.m_nwi_ptr;
		}

		private void DisposeWrapper()
		{
			this.wrapper_cleanup(false);
		}

		private void FinalizeWrapper()
		{
			if (NWInit.EPtrType.eDOES_NOT_OWN == this.m_nwi_ptr_type)
			{
				throw new LorravexException("Internal error: !LcOpGizmoList should be supressed for eDOES_NOT_OWN");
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

		protected unsafe global::LcOpGizmoListData* NativePtr
		{
			get
			{
				return this.nwiXPtr();
			}
		}
	}
}
