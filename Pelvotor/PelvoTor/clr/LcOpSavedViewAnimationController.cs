/*
 * Wraps a native saved-view animation controller, a subclass of the LcOpAnimationController
 * wrapper. The kernel constructor builds the native object through
 * LcOpSavedViewAnimationController_Construct and deletes the memory if that throws. It also
 * disposes the wrapper if any later step fails. OnRecord forwards to native code, and IsRecording
 * reads a field straight from the native object.
 */
using System;

namespace PelvoTor.clr
{
	public	class LcOpSavedViewAnimationController : LcOpAnimationController
	{
		public unsafe LcOpSavedViewAnimationController(LcOpKernelEx kernel) : base((ValueType)null)
		{
			 bool 	init_succesfull =false ; 
			try
			{
				 // A null kernel reaches the native constructor as a null pointer.
				 global::LcOpKernelEx * 	rkernel = null ; 
				if (kernel != null)
				{
					rkernel = (global::LcOpKernelEx *)(void *)kernel.Handle ; 
				} 
				 global::LcOpSavedViewAnimationController * 	rmem ; 
				 global::LcOpSavedViewAnimationController * 	rcontroller ; 
				 bool 	constructed = false ; 
				rmem = (global::LcOpSavedViewAnimationController *)Module1.cwe(160U, LcUMemory.Alignment.eDEFAULT) ; 
				try
				{
					if (rmem != null)
					{
						rcontroller = NativeMethods.LcOpSavedViewAnimationController_Construct(rmem, rkernel) ; 
					}
					else
					{
						rcontroller = null ; 
					}
					constructed = true ; 
				}
				finally
				{
					// Runs only when the native constructor threw; the memory is freed through
					// LcOpSavedViewAnimationController_Delete.
					if (!constructed)
					{
						NativeMethods.LcOpSavedViewAnimationController_Delete((void *)rmem) ; 
					}
				}
				nwiInit((void *)rcontroller, NWInit.EPtrType.eOWN, null);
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

		public LcOpSavedViewAnimationController(ValueType init) : base(init)
		{
			 return ; 
		}

		new public static NWBase nwiFactory(ValueType init)
		{
			return new LcOpSavedViewAnimationController(init);
		}

		public unsafe void OnRecord()
		{
			nwiRuntimeChecks(false) ; 
			NativeMethods.LcOpSavedViewAnimationController_OnRecord(NativePtr) ; 
			System.GC.KeepAlive(this) ; 
			 return ; 
		}

		// end 'OnRecord' 
		
		public unsafe bool IsRecording()
		{
			nwiRuntimeChecks(false) ; 
			// Any nonzero int at byte offset 116 counts as recording; for example, 1 or -1 returns
			// true and 0 returns false.
			return 0 != *(int *)((sbyte *)NativePtr + 116) ; 
		}

		// end 'IsRecording' 
		
		public override string nwType()
		{
			 return "LcOpSavedViewAnimationController" ; 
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

		protected unsafe global::LcOpSavedViewAnimationController * nwiXPtr()
		{
			return (global::LcOpSavedViewAnimationController *)m_nwi_ptr ; 
		}

		protected unsafe global::LcOpSavedViewAnimationController * NativePtr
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
				throw new LorravexException("Internal error: !LcOpSavedViewAnimationController should be supressed for eDOES_NOT_OWN") ; 
			} 
			wrapper_cleanup(true) ; 
		}

		/// <summary>
		/// This class's cleanup runs first. The finally then hands over to
		/// LcOpAnimationController.Dispose, which runs its own cleanup before its base.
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
