/*
 * Base managed wrapper for native key frames, exposed as a SavedItem with a time value and an
 * interpolate flag. Getters call RuntimeChecks with Running set to true and setters with false.
 * Each then passes the native pointer to a Module1 entry point and keeps the wrapper alive until
 * that call returns. LcAnClipKeyFrame derives from this type.
 */
#define CODE_ANALYSIS

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcAnKeyFrame: SavedItem
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcAnKeyFrame(ref NativeHandleInit init) : base(ref init)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            {
                // The new wrapper is passed to NativeHandleImpl.GetOwnership before it is returned
                // as a plain NativeHandle.
                NativeHandle result = (NativeHandle) new LcAnKeyFrame(ref reserved);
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

        /// <summary>
        /// Wraps a native key frame in the wrapper of its own kind (camera, selection, clip), or
        /// gives null for a null pointer.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static new LcAnKeyFrame InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            // Wrap is given LcAnKeyFrame as the expected type, and the as-cast yields null
            // whenever the returned object is not a LcAnKeyFrame.
            return Wrap(handleIn, ownership, parent, typeof(LcAnKeyFrame)) as LcAnKeyFrame;
        }

        internal unsafe global::LcAnKeyFrame* GetNativePtr()
        {
            // Reads the stored handle and casts it without checking it for null or disposal, which
            // is why every public member calls RuntimeChecks first.
            unsafe { return (global::LcAnKeyFrame*)(void*)NativeHandleImpl.GetHandle(this);}
        }

        public unsafe double GetTime()
        {
            {
                NativeHandleImpl.RuntimeChecks(this, Running: true);
                // The time is the raw double returned by bks, with no unit conversion or range
                // check on this side.
                double result = global::Module1.bks(GetNativePtr());
                GC.KeepAlive(this);
                return result;
            }
        }

        public unsafe bool GetInterpolate()
        {
            {
                NativeHandleImpl.RuntimeChecks(this, Running: true);
                bool result = global::Module1.bkr(GetNativePtr());
                GC.KeepAlive(this);
                return result;
            }
        }

        public void SetTime(double time)
        {
            {
                unsafe
                {
                    NativeHandleImpl.RuntimeChecks(this, Running: false);
                    // Any double, including negative or NaN values, goes straight to bkq, because
                    // nothing here validates it.
                    global::Module1.bkq(GetNativePtr(), time);
                    GC.KeepAlive(time);
                    GC.KeepAlive(this);
                    GC.KeepAlive(this);
                }

            }
        }

        public void SetInterpolate(bool set)
        {
            {
                unsafe
                {
                    NativeHandleImpl.RuntimeChecks(this, Running: false);
                    global::Module1.bkp(GetNativePtr(), set);
                    // Passing the bool to GC.KeepAlive boxes it and has no effect on the native
                    // object; what matters is that this stays reachable until bkp returns.
                    GC.KeepAlive(set);
                    GC.KeepAlive(this);
                    GC.KeepAlive(this);
                }

            }
        }
    }
}
