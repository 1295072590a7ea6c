namespace Autodesk.Pelvotor.Api.Interop
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using Autodesk.Pelvotor.Api;
#if !TEST
    using Autodesk.Pelvotor.Internal.ApiImplementation;
#endif
    /// <summary>
    /// This class represents a group of animation properties. The group is consider an
    /// animation in itself, so it has an active state, timing and looping parameters for
    /// when played as a group.
    /// </summary>
    public class LcAnAnimationGroup : GroupItem
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcAnAnimationGroup(ref NativeHandleInit init)
          : base(ref init)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            var nh = new LcAnAnimationGroup(ref reserved);
            NativeHandleImpl.GetOwnership(nh);
            return nh;
        }

        /// <summary>
        /// Wraps a native animation group in the wrapper of its own kind (scene, folder,
        /// animation), or gives null for a null pointer.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static new LcAnAnimationGroup InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            return Wrap(handleIn, ownership, parent, typeof(LcAnAnimationGroup)) as LcAnAnimationGroup;
        }

        #region Constructors
        #endregion

        #region Overrides
        /// <summary>
        /// Whether this instance of property is an in-built one
        /// i.e. it cannot be deduced from the object itself
        /// </summary>
        public override bool IsReadOnly { [return: MarshalAs(UnmanagedType.U1)] get { return false; } }
        #endregion

        #region P/Invokes

        internal unsafe global::LcAnAnimationGroup* GetNativePtr()
        {
            var ptr = (global::LcAnAnimationGroup*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return ptr;
        }
        #endregion

        #region Public API
        /// <summary>
        /// Whether the animation is active. When an animation is not active, timer events
        /// pass through it unaffected.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsActive()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            unsafe
            {
                var result = Module1.ahd(GetNativePtr());
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Whether the animation is looped. At the end of the time interval in which this
        /// animation is scheduled, the animation will resume from the start.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsLooped()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            unsafe
            {
                var result = Module1.ahc(GetNativePtr());
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Whether the animation is ping pong. When true and the animation is looped, once
        /// the time interval has elapsed, the animation will go backwards in time until
        /// the start is reached, where it will resume forwards. If false, the animation
        /// will jump to the start for resumed playback.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsPingPong()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            unsafe
            {
                var result = Module1.ahb(GetNativePtr());
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Sets whether the animation is active.
        /// </summary>
        public void SetActive([MarshalAs(UnmanagedType.U1)] bool set)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            unsafe
            {
                Module1.aha(GetNativePtr(), set);
                GC.KeepAlive(set);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Sets whether the animation is looped.
        /// </summary>
        public void SetLooped([MarshalAs(UnmanagedType.U1)] bool set)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            unsafe
            {
                Module1.agz(GetNativePtr(), set);
                GC.KeepAlive(set);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Sets whether the animation is ping pong.
        /// </summary>
        public void SetPingPong([MarshalAs(UnmanagedType.U1)] bool set)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            unsafe
            {
                Module1.agy(GetNativePtr(), set);
                GC.KeepAlive(set);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Returns animation flags of kAnAnimGroupActive etc, or 0 if none.
        /// </summary>
        public uint GetFlags()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            unsafe
            {
                var result = Module1.agx(GetNativePtr());
                GC.KeepAlive(this);
                return result;
            }
        }
        #endregion
    }
}
