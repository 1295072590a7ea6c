/*
 * Wraps a native animation controller for managed callers. The public constructor builds the
 * native object in memory from Module1.cwe and hands it to nwiInit as owned. If any step throws,
 * it disposes the half-built wrapper. The ValueType constructor instead adopts an existing
 * pointer, and nwiFactory uses that one. The SetAnimation overloads and
 * SetAnimationDoNotTellEngine read NativePtr and pass on or store the argument's handle. Dispose
 * runs this class's cleanup first and, because of its finally blocks, reaches the base class on
 * both paths.
 */
using System;

namespace PelvoTor.clr
{
	public	class LcOpAnimationController : LcOpAnimationControllerBase
	{
		public unsafe LcOpAnimationController(LcOpAnimationEngine engine) : base((ValueType)null)
		{
			 bool 	init_succesfull =false ; 
			try
			{
				 // A null engine reaches the native constructor as a null pointer.
				 global::LcOpAnimationEngine * 	rengine = null ; 
				if (engine != null)
				{
					rengine = (global::LcOpAnimationEngine *)(void *)engine.Handle ; 
				} 
				 global::LcOpAnimationController * 	rmem ; 
				 global::LcOpAnimationController * 	rcontroller ; 
				 bool 	constructed = false ; 
				// When this returns null, the native constructor is skipped and nwiInit receives a
				// null pointer.
				rmem = (global::LcOpAnimationController *)Module1.cwe(48U, LcUMemory.Alignment.eDEFAULT) ; 
				try
				{
					if (rmem != null)
					{
						rcontroller = NativeMethods.LcOpAnimationController_Construct(rmem, rengine) ; 
					}
					else
					{
						rcontroller = null ; 
					}
					constructed = true ; 
				}
				finally
				{
					// Reached only if the native constructor threw, so the memory goes to
					// LcOpAnimationController_Delete before the exception leaves.
					if (!constructed)
					{
						NativeMethods.LcOpAnimationController_Delete((void *)rmem) ; 
					}
				}
				nwiInit((void *)rcontroller, NWInit.EPtrType.eOWN, null);
				init_succesfull = true ; 
			}
			finally
			{
				// Any failure after the base constructor ran, including one in nwiInit, disposes
				// the half-built wrapper with native cleanup.
				if (!init_succesfull)
				{
					base.Dispose(true);
				} 
			} 
		}

		/// <summary>
		/// Adopts an existing native object given through init; nwiFactory creates wrappers through
		/// this constructor.
		/// </summary>
		public LcOpAnimationController(ValueType init) : base(init)
		{
			 return ; 
		}

		new public static NWBase nwiFactory(ValueType init)
		{
			return new LcOpAnimationController(init);
		}

		public unsafe void SetAnimation(LcOpAnimation anim)
		{
			nwiRuntimeChecks(false) ; 
			 global::LcOpAnimationController * 	ptrr ; 
			ptrr = NativePtr ; 
			 IntPtr 	arg1 = IntPtr.Zero ; 
			if (anim != null)
			{
				arg1 = anim.Handle ; 
			} 
			// A null anim is sent as a null pointer. This overload and the LcOpAnimSet one call
			// LcOpAnimationController_SetAnimation with differently typed pointers.
			NativeMethods.LcOpAnimationController_SetAnimation(ptrr, ((global::LcOpAnimation *)(void *)arg1)) ; 

			// Keeps this wrapper reachable until the native call returns, so the garbage collector
			// cannot reclaim it while its pointer is in use.
			System.GC.KeepAlive(this) ; 
			 return ; 
		}

		// end 'SetAnimation' 
		
		public unsafe void SetAnimation(LcOpAnimSet set)
		{
			nwiRuntimeChecks(false) ; 
			 global::LcOpAnimationController * 	ptrr ; 
			ptrr = NativePtr ; 
			 IntPtr 	arg2 = IntPtr.Zero ; 
			if (set != null)
			{
				arg2 = set.Handle ; 
			} 
			NativeMethods.LcOpAnimationController_SetAnimation(ptrr, ((global::LcOpAnimSet *)(void *)arg2)) ; 

			System.GC.KeepAlive(this) ; 
			 return ; 
		}

		// end 'SetAnimation' 
		
		public unsafe void SetAnimationDoNotTellEngine(LcOpAnimSet set)
		{
			nwiRuntimeChecks(false) ; 
			 global::LcOpAnimSet * 	ptrrset ; 
			 uint 	dtmp2 ; 
			 global::LcOpAnimationController * 	ptrr ; 

			ptrr = NativePtr ; 
			ptrrset = null ; 
			if (set != null)
			{
				ptrrset = (global::LcOpAnimSet *)(void *)set.Handle ; 
			} 
			// The new set's int at offset 4 is incremented before the previous set is released. So
			// if the same set is passed again, its count is raised before LcOpAnimSet_Release sees
			// it.
			if (null != ptrrset)
			{
				 *(int *)((sbyte *)ptrrset + 4) = *(int *)((sbyte *)ptrrset + 4) + 1 ; 
			} 
			// The stored set pointer lives as an int at offset 40 of the native controller, and
			// zero means none is stored, so no release call is made. The new pointer, or zero for
			// null, is then written into that same slot without going through
			// LcOpAnimationController_SetAnimation.
			dtmp2 = (uint)*(int *)((sbyte *)ptrr + 40) ; 
			if (0U != dtmp2)
			{
				NativeMethods.LcOpAnimSet_Release(dtmp2) ; 
			} 
			*(int *)((sbyte *)ptrr + 40) = (int)ptrrset ; 

			System.GC.KeepAlive(this) ; 
			 return ; 
		}

		// end 'SetAnimationDoNotTellEngine' 
		
		public override string nwType()
		{
			 return "LcOpAnimationController" ; 
		}

		/// <summary>
		/// Returns false for every argument, even this same instance; nwCopy returns null and
		/// nwAssign does nothing.
		/// </summary>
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

		protected unsafe global::LcOpAnimationController * nwiXPtr()
		{
			return (global::LcOpAnimationController *)m_nwi_ptr ; 
		}

		protected unsafe global::LcOpAnimationController * NativePtr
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
			// Finalization is refused for wrappers over pointers they do not own, and the
			// exception is thrown before wrapper_cleanup(true) can run.
			if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
			{
				throw new LorravexException("Internal error: !LcOpAnimationController should be supressed for eDOES_NOT_OWN") ; 
			} 
			wrapper_cleanup(true) ; 
		}

		protected override void Dispose(bool native_cleanup)
		{
			 // True runs wrapper_cleanup(false) and false runs the finalize path. In both cases
			 // the finally makes the base Dispose run with the same flag even if this class's
			 // cleanup throws.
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
