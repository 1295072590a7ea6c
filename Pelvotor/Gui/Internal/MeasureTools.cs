using System;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Gui.Internal
{
	/// <summary>
	/// Wrapper for the native measure tools; only the static lifecycle calls are exposed.
	/// </summary>
	public class MeasureTools : Api.NativeHandle
	{
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected MeasureTools(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init)
		  : base(ref init)
		{
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public new static Api.NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved) {
			var ret = new MeasureTools(ref reserved);
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(ret);
			return ret;
		}

		public override bool IsReadOnly { get {return false;}}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public new unsafe static MeasureTools InternalCreator(System.IntPtr handleIn, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, Api.NativeHandle parent) {
			// The managed name differs from the native type it wraps; a null pointer gives a null
			// wrapper.
			var native = (global::LcRmMeasureTools*)handleIn.ToPointer(); if (null == native) return null;
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init = new Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit((
				void*)native, ownership, parent);
			return (MeasureTools)InternalFactory(ref init);
		}

		internal unsafe  global::LcRmMeasureTools* GetNativePtr() {
			return (global::LcRmMeasureTools*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
		}

		/// <summary>
		/// Initialises unmanaged memory ready to handle API commands. It must be paired with a call
		/// to the Terminate method, below.
		/// </summary>
		public static void Initialise() {
			// Each call must be matched by one Terminate call.
			unsafe { global::Module1.ane();
			};
		}

		/// <summary>
		/// Releases unmanaged memory allocated by the unmanaged memory. It should paired with
		/// a call to the Initialise() method above.
		/// </summary>
		public static void Terminate() {
			// Releases what Initialise set up; call it only after a matching Initialise.
			unsafe { global::Module1.anc();
			};
		}

		/// <summary>
		/// Determines whether [is initialised].
		/// </summary>
		/// <returns><see langword="true"/> if [is initialised]; otherwise, <see langword="false"/>.</returns>
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool IsInitialised()
		{
			bool initialised;
			// Lets callers avoid a second Initialise or an unmatched Terminate.
			unsafe { initialised = global::Module1.anb();
			};
			return initialised;
		}
	}	// MeasureTools
}   // Autodesk.Pelvotor.Gui.Internal
