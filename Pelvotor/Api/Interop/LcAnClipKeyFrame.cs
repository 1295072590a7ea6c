namespace Autodesk.Pelvotor.Api.Interop
{
    using Autodesk.Pelvotor.Api;
#if !TEST
    using Autodesk.Pelvotor.Internal.ApiImplementation;
#endif
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;

    /// <summary>
    /// An additional animation properties for a clip key frame, adding the clip plane set.
    /// </summary>
    public class LcAnClipKeyFrame : LcAnKeyFrame
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcAnClipKeyFrame(ref NativeHandleInit init)
          : base(ref init)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            var nh = new LcAnClipKeyFrame(ref reserved);
            NativeHandleImpl.GetOwnership(nh);
            return nh;
        }

        #region Constructors

		// NOTE: no native constructor, hence no .ctors

        #endregion

        #region Overrides
        /// <summary>
        /// Whether this instance of property is an in-built one
        /// i.e. it cannot be deduced from the object itself
        /// </summary>
        public override bool IsReadOnly { [return: MarshalAs(UnmanagedType.U1)] get { return false; } }
        #endregion

        #region P/Invokes

        internal unsafe global::LcAnClipKeyFrame* GetNativePtr()
        {
            var ptr = (global::LcAnClipKeyFrame*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return ptr;
        }
        #endregion

        #region Inherited API

        public static void Initialise()
        {
            Module1.aib();
        }

        public static void Terminate()
        {
            Module1.aia();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        
        public static bool IsInitialised()
        {
            return Module1.ahz();
        }
        #endregion

        #region Public API

        /// <summary>
        /// Access to the plane set itself.
        /// The returned object must be disposed.
        /// </summary>
        public ClipPlaneSet GetPlanes()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            unsafe
            {
                return ClipPlaneSet.InternalCreator((IntPtr)Module1.ahy(GetNativePtr()), NativeHandleOwnership.Owned, this);
            }
        }

        /// <summary>
        /// Access to the plane set itself, allowing modification.
        /// The returned object must be disposed.
        /// </summary>
        public ClipPlaneSet EditPlanes()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            unsafe
            {
                return ClipPlaneSet.InternalCreator((IntPtr)Module1.ahx(GetNativePtr()), NativeHandleOwnership.Owned, this);
            }
        }
        
        /// <summary>
        /// Replaces the plane set in this property.
        /// </summary>
        public void SetPlanes(ClipPlaneSet planes)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            unsafe
            {
                var pThis = GetNativePtr();
                if (null == planes)
                    throw new ArgumentNullException("planes", "Argument 'planes' is null");
                 if (planes != default(ClipPlaneSet) && planes.IsDisposed)
                    throw new ArgumentException("Argument 'planes' has been Disposed", "planes");
                var pPlanes = (global::LcOaClipPlaneSet*)NativeHandleImpl.GetHandle(planes);
            Module1.ahw(pThis, pPlanes);
                GC.KeepAlive(planes);
                GC.KeepAlive(this);
            }
        }
        #endregion
    }
}
