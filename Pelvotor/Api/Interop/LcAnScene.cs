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
    /// Class for scene.
    /// </summary>
    public partial class LcAnScene : LcAnAnimationGroup
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcAnScene(ref NativeHandleInit init)
          : base(ref init)
        {
        }

        /// <summary>
        /// A new, empty Scene of the engine, not yet in a document (callers insert a copy).
        /// </summary>
        public unsafe LcAnScene()
          : this(new Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit(global::NativeMethods.LcAnSceneNew(), Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.Owned, null))
        {
        }

        private LcAnScene(Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init)
          : base(ref init)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            var nh = new LcAnScene(ref reserved);
            NativeHandleImpl.GetOwnership(nh);
            return nh;
        }

        #region Constructors

		// Constructor - No native implementation

        #endregion

        #region Overrides
        /// <summary>
        /// Whether this instance of property is an in-built one
        /// i.e. it cannot be deduced from the object itself
        /// </summary>
        public override bool IsReadOnly { [return: MarshalAs(UnmanagedType.U1)] get { return false; } }
        #endregion

        #region P/Invokes

        internal unsafe global::LcAnScene* GetNativePtr()
        {
            var ptr = (global::LcAnScene*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return ptr;
        }
        #endregion

        #region Inherited API

        public static void Initialise()
        {
            Module1.agv();
        }

        public static void Terminate()
        {
            Module1.agu();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        
        public static bool IsInitialised()
        {
            return Module1.agt();
        }
        #endregion

        #region Public API

        /// <summary>
        /// Returns whether the scene has an end time.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool HasEndTime()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            unsafe
            {
                var result = Module1.ags(GetNativePtr());
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Access to the end time, in seconds.
        /// </summary>
        public double GetEndTime()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            unsafe
            {
                var result = Module1.agr(GetNativePtr());
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Returns whether the scene's end time is infinite.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsInfinite()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            unsafe
            {
                var result = Module1.agq(GetNativePtr());
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Sets the end time, in seconds.
        /// Implicitly sets the "end time" flags.
        /// </summary>
        public void SetEndTime(double time)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            unsafe
            {
                Module1.agp(GetNativePtr(), time);
                GC.KeepAlive(time);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Clears the "has end time" flag.
        /// </summary>
        public void ClearEndTime()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            unsafe
            {
                Module1.ago(GetNativePtr());
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Sets the "is infinite" flag.
        /// </summary>
        public void SetInfinite([MarshalAs(UnmanagedType.U1)] bool set)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            unsafe
            {
                Module1.agn(GetNativePtr(), set);
                GC.KeepAlive(set);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Access to the final key frame.
        /// </summary>
        /// <returns>The returned object must be disposed.</returns>
        public LcAnKeyFrame GetFinalKeyFrame()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            unsafe
            {
                return LcAnKeyFrame.InternalCreator((IntPtr)Module1.agm(GetNativePtr()), NativeHandleOwnership.Owned, this);
            }
        }

        /// <summary>
        /// Whether a camera animation can be added to this scene.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool CanAddCameraAnim()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            unsafe
            {
                var result = Module1.agl(GetNativePtr());
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Whether a clip animation can be added to this scene.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool CanAddClipAnim()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            unsafe
            {
                var result = Module1.agk(GetNativePtr());
                GC.KeepAlive(this);
                return result;
            }
        }
        #endregion
    }
}
