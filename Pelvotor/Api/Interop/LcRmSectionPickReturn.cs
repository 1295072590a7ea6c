/*
 * Wraps a native section-pick result and hands out managed wrappers for the viewer and fragment it
 * refers to. Creation follows the shared InternalCreator, InternalFactory and GetOwnership path.
 * Each getter runs RuntimeChecks, makes a native call on the raw pointer and wraps what comes back
 * in a fresh PelvoTor.clr object marked eOWN.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
	public partial class LcRmSectionPickReturn : NativeHandle
	{
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected LcRmSectionPickReturn(ref Internal.ApiImplementation.NativeHandleInit init)
		  : base(ref init)
		{
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public new static Api.NativeHandle InternalFactory(ref Internal.ApiImplementation.NativeHandleInit reserved) {
			var ret = new LcRmSectionPickReturn(ref reserved);
			Internal.ApiImplementation.NativeHandleImpl.GetOwnership(ret);
			return ret;
		}

		public override bool IsReadOnly { get {return false;}}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public new unsafe static LcRmSectionPickReturn InternalCreator(System.IntPtr handleIn, Internal.ApiImplementation.NativeHandleOwnership ownership, Api.NativeHandle parent) {
			var native = (global::LcRmSectionPickReturn*)handleIn.ToPointer(); if (null == native) return null;
			Internal.ApiImplementation.NativeHandleInit init = new Internal.ApiImplementation.NativeHandleInit((
				void*)native, ownership, parent);
			return (LcRmSectionPickReturn)InternalFactory(ref init);
		}

		internal unsafe  global::LcRmSectionPickReturn* GetNativePtr() {
			return (global::LcRmSectionPickReturn*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
		}

		/// <summary>
		/// Each call builds a new LcOaViewer wrapper, so two calls give two distinct managed
		/// objects.
		/// </summary>
		public PelvoTor.clr.LcOaViewer GetViewer() {
			PelvoTor.clr.LcOaViewer viewer;
			// RuntimeChecks runs before the native pointer is used; both getters here pass true,
			// where the selection inspector methods pass false.
			Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
			unsafe { viewer = new PelvoTor.clr.LcOaViewer(new PelvoTor.clr.NWInit(global::Module1.alz(GetNativePtr()), PelvoTor.clr.NWInit.EPtrType.eOWN, null));
			};
			// KeepAlive keeps this wrapper reachable until after the native call, so the garbage
			// collector cannot reclaim it while its raw pointer is still in use.
			System.GC.KeepAlive(this);
			return viewer; }

		public PelvoTor.clr.LcOaFragment GetFragment() {
			PelvoTor.clr.LcOaFragment fragment;
			Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
			// Same sequence as GetViewer, with a different native accessor and an LcOaFragment
			// result.
			unsafe { fragment = new PelvoTor.clr.LcOaFragment(new PelvoTor.clr.NWInit(global::Module1.amb(GetNativePtr()), PelvoTor.clr.NWInit.EPtrType.eOWN, null));
			};
			System.GC.KeepAlive(this);
			return fragment; }
	}
}
