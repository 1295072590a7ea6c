/*
 * Wraps a small native vector of observer pointers. The parameterless constructor builds one from
 * scratch by zeroing three ints in the memory from Module1.cwe and registering it as owned.
 * nwiCreator wraps an existing pointer instead, choosing a managed class through FactoryDict.
 * Disposal runs the wrapper cleanup and then the base class in a finally.
 */
using System;

namespace PelvoTor.clr
{
	public	class LcOpAnimationControllerObserverVector : NWBase
	{
		public unsafe LcOpAnimationControllerObserverVector() : base((ValueType)null)
		{
			 bool 	init_succesfull =false ; 
			try
			{
				 global::LcOpAnimationControllerObserverVector * 	rmem ; 
				 global::LcOpAnimationControllerObserverVector * 	rvector ; 
				 bool 	constructed = false ; 
				// The three 32-bit fields at offsets 0, 4 and 8 are zeroed in place, and no native
				// constructor is called. If the pointer is null, nothing is written and nwiInit
				// gets a null pointer.
				rmem = (global::LcOpAnimationControllerObserverVector *)Module1.cwe(12U, LcUMemory.Alignment.eDEFAULT) ; 
				try
				{
					if (rmem != null)
					{
						*(int *)rmem = 0 ; 
						*(int *)((sbyte *)rmem + 4) = 0 ; 
						*(int *)((sbyte *)rmem + 8) = 0 ; 
						rvector = rmem ; 
					}
					else
					{
						rvector = null ; 
					}
					constructed = true ; 
				}
				finally
				{
					if (!constructed)
					{
						// Reached only if the block above threw; this frees through Module1.delete
						// rather than a native delete method.
						Module1.delete((void *)rmem) ; 
					}
				}
				nwiInit((void *)rvector, NWInit.EPtrType.eOWN, null);
				init_succesfull = true ; 
			}
			finally
			{
				if (!init_succesfull)
				{
					base.Dispose(true);
				} 
			} 
		}

		public LcOpAnimationControllerObserverVector(ValueType init) : base(init)
		{
			 return ; 
		}

		new public static NWBase nwiFactory(ValueType init)
		{
			return new LcOpAnimationControllerObserverVector(init);
		}

		/// <summary>
		/// Returns null for a null pointer or when neither candidate class name yields an object.
		/// Otherwise it casts the factory's result, and the cast throws if that result is of
		/// another type.
		/// </summary>
		new public static unsafe LcOpAnimationControllerObserverVector nwiCreator(IntPtr ptr_in, sbyte * ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager)
		{
			 NWBase 	rObj ; 
			 string 	rperhaps ; 
			 string 	rclass2 ; 
			 global::LcOpAnimationControllerObserverVector * 	ptrrLcOpAnimationControllerObserverVector ; 
			ptrrLcOpAnimationControllerObserverVector = (global::LcOpAnimationControllerObserverVector *)ptr_in.ToPointer() ; 
			 NWInit 	init ; 
			if (null == ptrrLcOpAnimationControllerObserverVector)
			{
				return null ; 
			} 
			// The manager is kept only for eDOES_NOT_OWN and eREF; every other pointer type is
			// wrapped without one.
			switch (ptr_type)
			{
				case (NWInit.EPtrType.eDOES_NOT_OWN):
				case (NWInit.EPtrType.eREF):
				 break ; 
				default :
				manager = null ; 
				break ; 
			} 
			// Two names are tried: first one built from Module1.cxb on the pointer, then one from
			// ptr_name itself. Both skip the first two bytes of ptr_name; for example, if ptr_name
			// holds "XYFoo", the fallback name is "PelvoTor.clr.Foo".
			rclass2 = new string(Module1.cxb((void *)ptrrLcOpAnimationControllerObserverVector, (sbyte *)ptr_name + 2)) ; 
			rperhaps = "PelvoTor.clr." + rclass2 ; 
			rclass2 = "PelvoTor.clr." + (new string ((sbyte *)ptr_name + 2)) ; 
			init.m_nwi_ptr = ptrrLcOpAnimationControllerObserverVector ; 
			init.m_nwi_ptr_type = ptr_type ; 
			init.m_nwi_manager = manager ; 
			// The first name wins, and the fallback is tried only when this lookup returns null.
			rObj = FactoryDict.Factory(rperhaps, init) ; 
			if (rObj == null)
			{
				rObj = FactoryDict.Factory(rclass2, init) ; 
				if (rObj == null)
				{
					return null ; 
				} 
			} 
			 return (LcOpAnimationControllerObserverVector)rObj ; 
		}

		public override string nwType()
		{
			 return "LcOpAnimationControllerObserverVector" ; 
		}

		public override bool Equals(object obj)
		{
			return false ; 
		}

		public override object nwCopy()
		{
			return null ; 
		}

		public override void nwAssign(object obj)
		{
			 return ; 
		}

		protected unsafe global::LcOpAnimationControllerObserverVector * nwiXPtr()
		{
			return (global::LcOpAnimationControllerObserverVector *)m_nwi_ptr ; 
		}

		protected unsafe global::LcOpAnimationControllerObserverVector * NativePtr
		{
			get
			{
				return nwiXPtr() ; 
			}
		}

		private void ReleaseWrapper()
		{
			wrapper_cleanup(false) ; 
		}

		private void FinalizeWrapper()
		{
			if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
			{
				throw new LorravexException("Internal error: !LcOpAnimationControllerObserverVector should be supressed for eDOES_NOT_OWN") ; 
			} 
			wrapper_cleanup(true) ; 
		}

		protected override void Dispose(bool native_cleanup)
		{
			 if (native_cleanup)
			{
				 try
				{
					ReleaseWrapper() ; 
				}
				finally
				{
					base.Dispose(true) ; 
				} 
			}
			 else
			{
				 try
				{
					FinalizeWrapper() ; 
				}
				finally
				{
					base.Dispose(false) ; 
				} 
			} 
		}
	}
}
