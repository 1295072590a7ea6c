/*
 * Wraps a native trackback sender. Static Initialise, Terminate and IsInitialised drive native
 * setup. Static CanTrackBack checks a ModelItem: it validates the argument, takes the item's
 * handle as a path-link pointer, converts it with one native call and tests it with another.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Interop
{
	public partial class LcRmTrackBackSender : NativeHandle
	{
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected LcRmTrackBackSender(ref Internal.ApiImplementation.NativeHandleInit init)
		  : base(ref init)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public new static Api.NativeHandle InternalFactory(ref Internal.ApiImplementation.NativeHandleInit reserved) {
			var ret = new LcRmTrackBackSender(ref reserved);
			Internal.ApiImplementation.NativeHandleImpl.GetOwnership(ret);
			return ret;
		}

		public override bool IsReadOnly { get {return false;}}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public new unsafe static LcRmTrackBackSender InternalCreator(System.IntPtr handleIn, Internal.ApiImplementation.NativeHandleOwnership ownership, Api.NativeHandle parent) {
			var native = (global::LcRmTrackBackSender*)handleIn.ToPointer(); if (null == native) return null;
			Internal.ApiImplementation.NativeHandleInit init = new Internal.ApiImplementation.NativeHandleInit((
				void*)native, ownership, parent);
			return (LcRmTrackBackSender)InternalFactory(ref init);
		}

		internal unsafe  global::LcRmTrackBackSender* GetNativePtr() {
			return (global::LcRmTrackBackSender*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
		}

		public static void Initialise() {
			unsafe { global::Module1.anu();
			};
		}

		public static void Terminate() {
			unsafe { global::Module1.ant();
			};
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public static bool IsInitialised()
		{
			// The native boolean is returned directly; the return is marshalled as one byte.
			return global::Module1.ans();
		}

		/// <summary>
		/// Checks if trackback is possible for the given path.
		/// </summary>
		/// <exception cref="System.ArgumentNullException">One of the arguments provided to a method was not expected</exception>
		/// <exception cref="System.ArgumentException">An invalid argument was supplied</exception>
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool CanTrackBack(Api.ModelItem path)
		{
			// A null path throws ArgumentNullException before any native call.
			if (null == path) {
				throw new System.ArgumentNullException("path", @"Argument 'path' is null");
			}
			// A disposed path throws ArgumentException, so a released handle is never read.
			if (null != path && path.IsDisposed) {
				throw new System.ArgumentException(@"Argument 'path' has been Disposed", "path");
			}
			bool canTrackBack;
			// The ModelItem handle is cast to LcOaPathLinkHandle* and passed through alw; that
			// result goes to anq, whose value becomes the answer.
			unsafe { canTrackBack = global::Module1.anq(global::Module1.alw((((global::LcOaPathLinkHandle*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(path).ToPointer()))));
			};
			// KeepAlive holds path reachable until the native calls that read its handle have
			// returned.
			System.GC.KeepAlive(path);
			return canTrackBack; }
	}
}
