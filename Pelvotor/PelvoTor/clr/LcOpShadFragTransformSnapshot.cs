/*
 * Wraps a native transform snapshot for managed code. The parameterless constructor allocates 36
 * bytes, runs the native construct call on them and passes the result to nwiInit as an owned
 * pointer, while the ValueType constructor and nwiFactory wrap an existing pointer. nwiCreator
 * maps a raw pointer and its type name to a registered wrapper. Clear reaches the native object
 * through NativePtr after nwiRuntimeChecks, and Dispose sends explicit and finalizer cleanup
 * through wrapper_cleanup.
 */
using System;

namespace PelvoTor.clr
{
	/// <summary>
	/// Wraps a transform snapshot that this wrapper allocates with native operator new and owns.
	/// </summary>
	public	class LcOpShadFragTransformSnapshot : NWBase
	{
		public unsafe LcOpShadFragTransformSnapshot() : base((ValueType)null)
		{
			 bool 	init_succesfull =false ; 
			try
			{
				 global::LcOpShadFragTransformSnapshot * 	rmem ; 
				 global::LcOpShadFragTransformSnapshot * 	rsnapshot ; 
				 bool 	constructed = false ; 
				// Uses operator new, unlike the controllers, so the failure path must pair it with
				// operator delete.
				rmem = (global::LcOpShadFragTransformSnapshot *)Module1.@new(36U) ; 
				try
				{
					if (rmem != null)
					{
						rsnapshot = NativeMethods.LcOpShadFragTransformSnapshot_Construct(rmem) ; 
					}
					else
					{
						rsnapshot = null ; 
					}
					// Set even when the allocation returned null, so a null rsnapshot goes on to
					// nwiInit and nothing is deleted.
					constructed = true ; 
				}
				finally
				{
					// Frees the raw block only when the constructor threw, before any ownership
					// passed to the wrapper.
					if (!constructed)
					{
						Module1.delete((void *)rmem) ; 
					}
				}
				nwiInit((void *)rsnapshot, NWInit.EPtrType.eOWN, null);
				init_succesfull = true ; 
			}
			finally
			{
				// Covers a throw from nwiInit or the allocation, so a wrapper whose setup failed
				// is still disposed through the base class.
				if (!init_succesfull)
				{
					base.Dispose(true);
				} 
			} 
		}

		public LcOpShadFragTransformSnapshot(ValueType init) : base(init)
		{
			 return ; 
		}

		new public static NWBase nwiFactory(ValueType init)
		{
			return new LcOpShadFragTransformSnapshot(init);
		}

		/// <summary>
		/// Empties the native snapshot; the wrapper and its ownership stay as they were.
		/// </summary>
		public unsafe void Clear()
		{
			nwiRuntimeChecks(false) ; 
			NativeMethods.LcOpShadFragTransformSnapshot_Clear(NativePtr) ; 

			// Keeps the wrapper reachable until the native clear returns, so finalization cannot
			// release the pointer mid-call.
			System.GC.KeepAlive(this) ; 
			 return ; 
		}

		// end 'Clear' 
		
		new public static unsafe LcOpShadFragTransformSnapshot nwiCreator(IntPtr ptr_in, sbyte * ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager)
		{
			 NWBase 	rObj ; 
			 string 	rperhaps ; 
			 string 	rclass2 ; 
			 global::LcOpShadFragTransformSnapshot * 	ptrrLcOpShadFragTransformSnapshot ; 
			ptrrLcOpShadFragTransformSnapshot = (global::LcOpShadFragTransformSnapshot *)ptr_in.ToPointer() ; 
			 NWInit 	init ; 
			if (null == ptrrLcOpShadFragTransformSnapshot)
			{
				return null ; 
			} 
			// The object manager is kept only for borrowed or ref-counted pointers.
			switch (ptr_type)
			{
				case (NWInit.EPtrType.eDOES_NOT_OWN):
				case (NWInit.EPtrType.eREF):
				 break ; 
				default :
				manager = null ; 
				break ; 
			} 
			// The runtime class name comes from cxb and the declared name from the same name
			// pointer two bytes in.
			rclass2 = new string(Module1.cxb((void *)ptrrLcOpShadFragTransformSnapshot, (sbyte *)ptr_name + 2)) ; 
			rperhaps = "PelvoTor.clr." + rclass2 ; 
			// rclass2 is reused here to hold the declared-name key once the derived key is built.
			rclass2 = "PelvoTor.clr." + (new string ((sbyte *)ptr_name + 2)) ; 
			init.m_nwi_ptr = ptrrLcOpShadFragTransformSnapshot ; 
			init.m_nwi_ptr_type = ptr_type ; 
			init.m_nwi_manager = manager ; 
			// The runtime name is tried first so a derived native object gets its derived wrapper;
			// the declared name is the fallback.
			rObj = FactoryDict.Factory(rperhaps, init) ; 
			if (rObj == null)
			{
				rObj = FactoryDict.Factory(rclass2, init) ; 
				if (rObj == null)
				{
					return null ; 
				} 
			} 
			 // This cast throws if either factory builds a wrapper not derived from this class.
			 return (LcOpShadFragTransformSnapshot)rObj ; 
		}

		public override string nwType()
		{
			 return "LcOpShadFragTransformSnapshot" ; 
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

		protected unsafe global::LcOpShadFragTransformSnapshot * nwiXPtr()
		{
			return (global::LcOpShadFragTransformSnapshot *)m_nwi_ptr ; 
		}

		protected unsafe global::LcOpShadFragTransformSnapshot * NativePtr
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
				throw new LorravexException("Internal error: !LcOpShadFragTransformSnapshot should be supressed for eDOES_NOT_OWN") ; 
			} 
			wrapper_cleanup(true) ; 
		}

		/// <summary>
		/// Both branches call the base Dispose in a finally, so base state is released even when
		/// cleanup throws.
		/// </summary>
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
