/*
 * Wraps a native LcOpGizmo object, either allocated and owned by the parameterless constructor or
 * adopted from a raw pointer by nwiCreator. op_Equality compares two wrappers by handing their
 * native pointers to LcOpGizmo_Equals, and EnableSnapping forwards a flag to the native object.
 * The Dispose override sends explicit disposal and finalisation to wrapper_cleanup with opposite
 * flags before NWBase finishes.
 */
namespace PelvoTor.clr
{
	using System;
	using System.Runtime.CompilerServices;
	using PelvoTor.api.v0000;

	public partial class LcOpGizmo : NWBase
	{
		public unsafe LcOpGizmo() : base((System.ValueType) null)
		{
			bool constructed = false;
			try
			{
				sbyte* native;
				// If LcOpGizmo_Construct throws, nativeConstructed stays false and the finally
				// frees the raw memory; a null allocation skips construction and hands nwiInit a
				// null pointer.
				global::LcOpGizmo* memory = (global::LcOpGizmo*) Module1.@new(0x438);
				bool nativeConstructed = false;
				try
				{
					if (memory != null)
					{
						native = (sbyte*) Module1.LcOpGizmo_Construct(memory);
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
				// Reached when allocation, construction or nwiInit threw, so the partly built
				// wrapper is disposed before the exception leaves the constructor.
				if (!constructed)
				{
					base.Dispose(true);
				}
			}
		}

		public LcOpGizmo(System.ValueType init) : base(init)
		{
		}

		public static NWBase nwiFactory(System.ValueType init)
		{
			return new LcOpGizmo(init);
		}

		[SpecialName]
		public static unsafe bool op_Equality(LcOpGizmo arg1, LcOpGizmo arg2)
		{
			// Nulls are compared by reference: two nulls are equal, a single null is unequal, and
			// only two non-null wrappers reach the native comparison.
			if ((object) arg1 == null)
			{
				return ((object) arg2 == null);
			}
			if ((object) arg2 == null)
			{
				return false;
			}
			return Module1.LcOpGizmo_Equals(arg1.nwiXPtr(), arg2.nwiXPtr());
		}

		public unsafe void EnableSnapping(bool enable)
		{
			this.nwiRuntimeChecks(false);
			Module1.LcOpGizmo_EnableSnapping(this.NativePtr, enable);
			// Keeps the wrapper reachable until the native call returns, so it cannot be finalised
			// while its native pointer is still in use.
			GC.KeepAlive(this);
		}

		public static unsafe LcOpGizmo nwiCreator(IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager)
		{
			NWBase wrapper;
			string declaredTypeName;
			string runtimeTypeName;
			global::LcOpGizmo* native = (global::LcOpGizmo*) ptr_in.ToPointer();
			if (native == null)
			{
				return null;
			}
			switch (ptr_type)
			{
				case NWInit.EPtrType.eDOES_NOT_OWN:
				case NWInit.EPtrType.eREF:
					break;

				default:
					manager = null;
					break;
			}
			// The runtime name comes from Module1.cxb and is tried before the declared name taken
			// from ptr_name past its first two characters; the result is null if neither is
			// registered.
			string clsidWithoutQuote = new string(Module1.cxb(native, (sbyte*)(ptr_name + 2)));
			runtimeTypeName = ("PelvoTor.clr." + clsidWithoutQuote);
			declaredTypeName = "PelvoTor.clr." + new string(ptr_name + 2);
			NWInit init = new NWInit
			{
				m_nwi_ptr = native,
				m_nwi_ptr_type = ptr_type,
				m_nwi_manager = manager
			};
			wrapper = FactoryDict.Factory(runtimeTypeName, init);
			if (wrapper == null)
			{
				wrapper = FactoryDict.Factory(declaredTypeName, init);
				if (wrapper == null)
				{
					return null;
				}
			}
			return (LcOpGizmo) wrapper;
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
			return "LcOpGizmo";
		}

		protected unsafe global::LcOpGizmo* nwiXPtr()
		{
			return (global::LcOpGizmo*) this.m_nwi_ptr;
		}

		private void DisposeWrapper()
		{
			this.wrapper_cleanup(false);
		}

		private void FinalizeWrapper()
		{
			if (NWInit.EPtrType.eDOES_NOT_OWN == this.m_nwi_ptr_type)
			{
				throw new LorravexException("Internal error: !LcOpGizmo should be supressed for eDOES_NOT_OWN");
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

		protected unsafe global::LcOpGizmo* NativePtr
		{
			get
			{
				return this.nwiXPtr();
			}
		}
	}
}
