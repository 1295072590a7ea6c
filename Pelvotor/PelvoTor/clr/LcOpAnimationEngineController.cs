/*
 * Wraps a native controller that is tied to an engine. The public constructor allocates and builds
 * a controller that this wrapper owns, while the ValueType constructor and nwiFactory wrap an
 * existing pointer described by the init value. Step size and observer calls come unchanged from
 * LcOpAnimationControllerBase. Explicit disposal goes through ReleaseWrapper and finalization
 * through FinalizeWrapper, and the base is disposed either way.
 */
using System;

namespace PelvoTor.clr
{
	/// <summary>
	/// Controller bound to an engine with a fixed duration; it adds only construction to the base.
	/// </summary>
	public	class LcOpAnimationEngineController : LcOpAnimationControllerBase
	{
		/// <summary>
		/// Allocates 48 bytes, the same as the plain controller, and constructs in place with
		/// engine and duration.
		/// </summary>
		public unsafe LcOpAnimationEngineController(LcOpAnimationEngine engine, double duration) : base((ValueType)null)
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
				 global::LcOpAnimationEngineController * 	rmem ; 
				 global::LcOpAnimationEngineController * 	rcontroller ; 
				 bool 	constructed = false ; 
				rmem = (global::LcOpAnimationEngineController *)Module1.cwe(48U, LcUMemory.Alignment.eDEFAULT) ; 
				try
				{
					if (rmem != null)
					{
						rcontroller = NativeMethods.LcOpAnimationEngineController_Construct(rmem, rengine, duration) ; 
					}
					else
					{
						// A failed allocation skips construction, and nwiInit still receives the
						// null as an owned pointer.
						rcontroller = null ; 
					}
					// This is set only once construction has returned, so the delete in the
					// finally runs only when the native constructor threw.
					constructed = true ; 
				}
				finally
				{
					// On a throw during construction the native delete releases the allocation.
					if (!constructed)
					{
						NativeMethods.LcOpAnimationEngineController_Delete((void *)rmem) ; 
					}
				}
				// eOWN marks the controller as belonging to this wrapper.
				nwiInit((void *)rcontroller, NWInit.EPtrType.eOWN, null);
				init_succesfull = true ; 
			}
			finally
			{
				if (!init_succesfull)
				{
					// Any failure disposes the half-built wrapper at once, so the finalizer never
					// receives it.
					base.Dispose(true);
				} 
			} 
		}

		public LcOpAnimationEngineController(ValueType init) : base(init)
		{
			 return ; 
		}

		new public static NWBase nwiFactory(ValueType init)
		{
			return new LcOpAnimationEngineController(init);
		}

		public override string nwType()
		{
			 return "LcOpAnimationEngineController" ; 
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

		protected unsafe global::LcOpAnimationEngineController * nwiXPtr()
		{
			return (global::LcOpAnimationEngineController *)m_nwi_ptr ; 
		}

		protected unsafe global::LcOpAnimationEngineController * NativePtr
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
			// A borrowed pointer that reaches the finalizer throws before any cleanup is
			// attempted.
			if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
			{
				throw new LorravexException("Internal error: !LcOpAnimationEngineController should be supressed for eDOES_NOT_OWN") ; 
			} 
			wrapper_cleanup(true) ; 
		}

		/// <summary>
		/// A true argument means explicit Dispose and false means the finalizer. Each branch
		/// disposes the base in a finally block, even if cleanup throws.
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
