/*
 * Wraps a native clip key frame as a managed key frame that carries a set of clip planes. Each
 * instance call runs NativeHandleImpl.RuntimeChecks, reads the native pointer from the handle,
 * calls a Module1 entry point and then holds the wrapper alive with GC.KeepAlive. Plane sets come
 * back as new wrappers marked Owned, with this key frame as their parent.
 */
#define CODE_ANALYSIS

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcAnClipKeyFrame: LcAnKeyFrame
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcAnClipKeyFrame(ref NativeHandleInit init) : base(ref init)
        {
        }

        /// <summary>
        /// Declared new so that calls made through this type build a LcAnClipKeyFrame instead of
        /// the base LcAnKeyFrame, while still returning the common NativeHandle type.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            {
                NativeHandle result = (NativeHandle) new LcAnClipKeyFrame(ref reserved);
                NativeHandleImpl.GetOwnership(result);
                return result;
            }
        }

        public override bool IsReadOnly
        {
            get
            {
                return (false);
            }
        }

        internal unsafe global::LcAnClipKeyFrame* GetNativePtr()
        {
            unsafe { return (global::LcAnClipKeyFrame*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this);}
        }

        /// <summary>
        /// Initialise, Terminate and IsInitialised forward straight to Module1, take no instance
        /// and run no RuntimeChecks.
        /// </summary>
        public static void Initialise()
        {
            global::Module1.bjj();
        }

        public static void Terminate()
        {
            global::Module1.bji();
        }

        public static bool IsInitialised()
        {
            return global::Module1.bjh();
        }

        public LcOaClipPlaneSet GetPlanes()
        {
            {
                // GetPlanes checks with Running set to true, while EditPlanes and SetPlanes pass
                // false; the two getters differ only in that flag and in the entry point they
                // call, bjg versus bjf.
                NativeHandleImpl.RuntimeChecks(this, Running: true);
                // GC.KeepAlive runs after the result wrapper is built, so this key frame stays
                // reachable until its native pointer is no longer in use.
                unsafe { LcOaClipPlaneSet result = LcOaClipPlaneSet.InternalCreator((IntPtr)global::Module1.bjg(GetNativePtr()), NativeHandleOwnership.Owned, this); GC.KeepAlive(this); return result;}
            }
        }

        public LcOaClipPlaneSet EditPlanes()
        {
            {
                NativeHandleImpl.RuntimeChecks(this, Running: false);
                unsafe { LcOaClipPlaneSet result = LcOaClipPlaneSet.InternalCreator((IntPtr)global::Module1.bjf(GetNativePtr()), NativeHandleOwnership.Owned, this); GC.KeepAlive(this); return result;}
            }
        }

        public void SetPlanes(LcOaClipPlaneSet planes)
        {
            {
                unsafe
                {
                    NativeHandleImpl.RuntimeChecks(this, Running: false);
                    global::LcAnClipKeyFrame* selfPtr = GetNativePtr();
                    // A null argument throws ArgumentNullException and a disposed one throws
                    // ArgumentException, both before bje is called, so bje only receives the
                    // handle of an undisposed wrapper.
                    if (null == planes) {
                        throw new System.ArgumentNullException("planes", "Argument 'planes' is null");
                    }
                    if (planes != null && planes.IsDisposed) {
                        throw new System.ArgumentException("Argument 'planes' has been Disposed", "planes");
                    }
                    global::LcOaClipPlaneSet* planesPtr = (global::LcOaClipPlaneSet*)(void*)(IntPtr)NativeHandleImpl.GetHandle(planes);
                    global::Module1.bje(selfPtr, planesPtr);
                    // Keeping planes alive until bje has returned stops that wrapper from being
                    // collected while its raw pointer is still being passed to native code.
                    GC.KeepAlive((object)planes);
                    GC.KeepAlive(this);
                    GC.KeepAlive(this);
                }

            }
        }
    }
}
