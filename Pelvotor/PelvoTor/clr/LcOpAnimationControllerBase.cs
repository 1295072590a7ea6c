/*
 * Wraps the native base of the animation controllers, exposing the step size and the observer list
 * held inside the native object. Every member reads NativePtr, which is m_nwi_ptr cast to the
 * native type. From there it works on fields at fixed byte offsets or through NativeMethods.
 * AddObserver writes straight into the vector embedded at offset 28, while RemoveObserver goes
 * through a native function. Disposal runs its own cleanup first, then the base class in a
 * finally.
 */
using System;

namespace PelvoTor.clr
{
	public	partial class LcOpAnimationControllerBase : LcOpAnimationObserver
	{
		public LcOpAnimationControllerBase(ValueType init) : base(init)
		{
			 return ; 
		}

		new public static NWBase nwiFactory(ValueType init)
		{
			return new LcOpAnimationControllerBase(init);
		}

		/// <summary>
		/// Reads the double at byte offset 8 of the native object. SetStepSize writes the same
		/// field, so a value set is returned unchanged by the next get.
		/// </summary>
		public unsafe double GetStepSize()
		{
			nwiRuntimeChecks(false) ; 
			 global::LcOpAnimationControllerBase * 	ptrr ; 

			ptrr = NativePtr ; 
			return *(double *)((sbyte *)ptrr + 8) ; 
		}

		// end 'GetStepSize' 
		
		public unsafe void SetStepSize(double size)
		{
			nwiRuntimeChecks(false) ; 
			 global::LcOpAnimationControllerBase * 	ptrr ; 

			ptrr = NativePtr ; 
			*(double *)((sbyte *)ptrr + 8) = size ; 
			System.GC.KeepAlive(this) ; 
			 return ; 
		}

		// end 'SetStepSize' 
		
		public unsafe void AddObserver(LcOpAnimationControllerObserver p)
		{
			nwiRuntimeChecks(false) ; 
			 global::LcOpAnimationControllerBase * 	ptrr ; 
			ptrr = NativePtr ; 
			 IntPtr 	arg1 = IntPtr.Zero ; 
			if (p != null)
			{
				arg1 = p.Handle ; 
			} 
			// The vector is the one embedded at offset 28 of the native object, not a separate
			// allocation; a null observer is added as a null pointer.
			NativeMethods.LcUVoidPtrVector_Add((LcUVoidPtrVector *)((sbyte *)ptrr + 28), (void *)((global::LcOpAnimationControllerObserver *)(void *)arg1)) ; 

			System.GC.KeepAlive(this) ; 
			 return ; 
		}

		// end 'AddObserver' 
		
		public unsafe void RemoveObserver(LcOpAnimationControllerObserver p)
		{
			nwiRuntimeChecks(false) ; 
			 global::LcOpAnimationControllerBase * 	ptrr ; 
			ptrr = NativePtr ; 
			 IntPtr 	arg1 = IntPtr.Zero ; 
			if (p != null)
			{
				arg1 = p.Handle ; 
			} 
			// A null observer is passed to the native removal as a null pointer.
			NativeMethods.LcOpAnimationControllerBase_RemoveObserver(ptrr, ((global::LcOpAnimationControllerObserver *)(void *)arg1)) ; 

			System.GC.KeepAlive(this) ; 
			 return ; 
		}

		// end 'RemoveObserver' 
		
		public override string nwType()
		{
			 return "LcOpAnimationControllerBase" ; 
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

		protected unsafe global::LcOpAnimationControllerBase * nwiXPtr()
		{
			return (global::LcOpAnimationControllerBase *)m_nwi_ptr ; 
		}

		protected unsafe global::LcOpAnimationControllerBase * NativePtr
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

		/// <summary>
		/// Throws instead of cleaning up when the wrapper does not own its pointer; Dispose still
		/// reaches the base class through its finally.
		/// </summary>
		private void FinalizeWrapper()
		{
			if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
			{
				throw new LorravexException("Internal error: !LcOpAnimationControllerBase should be supressed for eDOES_NOT_OWN") ; 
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
