/*
 * Wraps a native LcOmGlobalProps object for managed code, with static Initialise, Terminate and
 * IsInitialised calls that forward to Module1. nwiCreator turns a raw native pointer and a type
 * name into a registered wrapper. The Dispose override routes explicit disposal and finalisation
 * into wrapper_cleanup with different flags before NWBase finishes.
 */
namespace PelvoTor.clr
{
	using System;

	public class LcOmGlobalProps : NWBase
	{
		public LcOmGlobalProps(System.ValueType init) : base(init)
		{
		}

		public static NWBase nwiFactory(System.ValueType init)
		{
			return new LcOmGlobalProps(init);
		}

		public static void Initialise()
		{
			Module1.LcOmGlobalProps_Initialise();
		}

		public static void Terminate()
		{
			Module1.LcOmGlobalProps_Terminate();
		}

		public static bool IsInitialised()
		{
			int initialised;
			// The native query reports through an int, and any nonzero value counts as
			// initialised.
			if (Module1.LcOmGlobalProps_IsInitialised() == 0)
			{
				initialised = 0;
			}
			else
			{
				initialised = 1;
			}
			return (initialised != 0);
		}

		public static unsafe LcOmGlobalProps nwiCreator(IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager)
		{
			NWBase wrapper;
			string declaredTypeName;
			string runtimeTypeName;
			global::LcOmGlobalProps* native = (global::LcOmGlobalProps*) ptr_in.ToPointer();
			if (native == null)
			{
				return null;
			}
			// Only eDOES_NOT_OWN and eREF pointers keep the caller's manager; every other pointer
			// type is wrapped with a null manager.
			switch (ptr_type)
			{
				case NWInit.EPtrType.eDOES_NOT_OWN:
				case NWInit.EPtrType.eREF:
					break;

				default:
					manager = null;
					break;
			}
			// Both names skip the first two characters of ptr_name; for example, text reading
			// "xxLcOmGlobalProps" at ptr_name gives the declared name
			// PelvoTor.clr.LcOmGlobalProps.
			string clsidWithoutQuote = new string(Module1.ClsidWithoutQuote(native, (sbyte*)(ptr_name + 2)));
			runtimeTypeName = ("PelvoTor.clr." + clsidWithoutQuote);
			declaredTypeName = "PelvoTor.clr." + new string(ptr_name + 2);
			NWInit init = new NWInit
			{
				m_nwi_ptr = native,
				m_nwi_ptr_type = ptr_type,
				m_nwi_manager = manager
			};
			// The name from Module1.ClsidWithoutQuote is tried first and the declared name second;
			// if neither is registered the method returns null rather than throwing.
			wrapper = FactoryDict.Factory(runtimeTypeName, init);
			if (wrapper == null)
			{
				wrapper = FactoryDict.Factory(declaredTypeName, init);
				if (wrapper == null)
				{
					return null;
				}
			}
			return (LcOmGlobalProps) wrapper;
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
			return "LcOmGlobalProps";
		}

		protected unsafe global::LcOmGlobalProps* nwiXPtr()
		{
			return (global::LcOmGlobalProps*) this.m_nwi_ptr;
		}

		private void DisposeWrapper()
		{
			this.wrapper_cleanup(false);
		}

		private void FinalizeWrapper()
		{
			if (NWInit.EPtrType.eDOES_NOT_OWN == this.m_nwi_ptr_type)
			{
				throw new LorravexException("Internal error: !LcOmGlobalProps should be supressed for eDOES_NOT_OWN");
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

		protected unsafe global::LcOmGlobalProps* NativePtr
		{
			get
			{
				return this.nwiXPtr();
			}
		}
	}
}
