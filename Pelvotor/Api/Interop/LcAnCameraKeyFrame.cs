namespace Autodesk.Pelvotor.Api.Interop
{
    using LcNvCamera = PelvoTor.clr.LcNvCamera;  // no newer copy: the PelvoTor.clr wrapper is the one
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using Autodesk.Pelvotor.Api;
#if !TEST
    using Autodesk.Pelvotor.Internal.ApiImplementation;
#endif
    /// <summary>
    /// View positions may be marked as key frames. At a fundamental level, a
    /// key frame consists of a point in time and the corresponding values of any
    /// parameters that are modified by an animation.
    /// 
    /// A view positions parameters are defined in its LcNvCamera. This animation
    /// property object manages the association between a LcNvCamera object and
    /// times in an animation.
    /// </summary>
    public class LcAnCameraKeyFrame : LcAnKeyFrame
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcAnCameraKeyFrame(ref NativeHandleInit init)
          : base(ref init)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            var nh = new LcAnCameraKeyFrame(ref reserved);
            NativeHandleImpl.GetOwnership(nh);
            return nh;
        }

        #region Constructors
		
		// NOTE: no native constructor, hence no .ctors (!)

        #endregion

        #region Overrides
        /// <summary>
        /// Whether this instance of property is an in-built one
        /// i.e. it cannot be deduced from the object itself
        /// </summary>
        public override bool IsReadOnly { [return: MarshalAs(UnmanagedType.U1)] get { return false; } }
        #endregion

        #region P/Invokes

        internal unsafe global::LcAnCameraKeyFrame* GetNativePtr()
        {
            var ptr = (global::LcAnCameraKeyFrame*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return ptr;
        }
        #endregion

        #region Inherited API

        public static void Initialise()
        {
            Module1.ahv();
        }

        public static void Terminate()
        {
            Module1.ahu();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        
        public static bool IsInitialised()
        {
            return Module1.aht();
        }
        #endregion

        #region Public API
        /// <summary>
        /// Position of the view's eyepoint in world space. This parameter can
        /// be accessed via SetPosition() and GetPosition().
        /// </summary>
        /// <returns>The returned object must be disposed.</returns>
        public Point3D GetPosition()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            unsafe
            {
                return Point3D.InternalCreator((IntPtr)Module1.ahr(GetNativePtr()), NativeHandleOwnership.Owned, this);
            }
        }

        /// <summary>
        /// Field of view, in degrees, as measured from top to bottom. 
        /// 
        /// This parameter can be accessed via SetVFOV() and GetVFOV().
        /// </summary>
        public double GetVFOV()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            unsafe
            {
                var result = Module1.ahq(GetNativePtr());
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Field of view, in degrees, as measured from left to right. 
        /// 
        /// This parameter can be accessed via SetHFOV() and GetHFOV().
        /// </summary>
        public double GetHFOV()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            unsafe
            {
                var result = Module1.ahp(GetNativePtr());
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Roll angle, in degrees.
        /// 
        /// This parameter can be accessed via SetRoll() and GetRoll().
        /// </summary>
        public double GetRoll()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            unsafe
            {
                var result = Module1.aho(GetNativePtr());
                GC.KeepAlive(this);
                return result;
            }
        }
        
        /// <summary>
        /// Distance along the view direction at which objects are in sharp focus.
        /// 
        /// The associated flag can be accessed via HasFocalDistance()
        /// 
        /// This parameter can be accessed via SetFocalDistance() and GetFocalDistance().
        /// </summary>
        public double GetFocalDistance()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            unsafe
            {
                var result = Module1.ahn(GetNativePtr());
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Flag associated with focal distance. The argument to SetFocalDistance() 
        /// will implicitly set this flag. It can also be cleared via 
        /// ClearFocalDistance(), and accessed via HasFocalDistance().
        /// 
        /// This parameter can be accessed via SetFocalDistance() and GetFocalDistance().
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool HasFocalDistance()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            unsafe
            {
                var result = Module1.ahm(GetNativePtr());
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Sets position.
        /// </summary>
        public void SetPosition(Point3D pos)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            unsafe
            {
                var pThis = GetNativePtr();
                if (null == pos)
                    throw new ArgumentNullException("pos", "Argument 'pos' is null");
                 if (pos != default(Point3D) && pos.IsDisposed)
                    throw new ArgumentException("Argument 'pos' has been Disposed", "pos");
                var pPos = (global::LcLPos3f*)NativeHandleImpl.GetHandle(pos);
                Module1.ahl(pThis, pPos);
                GC.KeepAlive(pos);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Sets VFOV.
        /// </summary>
        public void SetVFOV(double angle)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            unsafe
            {
                Module1.ahk(GetNativePtr(), angle);
                GC.KeepAlive(angle);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Sets HFOV.
        /// </summary>
        public void SetHFOV(double angle)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            unsafe
            {
                Module1.ahj(GetNativePtr(), angle);
                GC.KeepAlive(angle);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Sets roll.
        /// </summary>
        public void SetRoll(double angle)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            unsafe
            {
                Module1.ahi(GetNativePtr(), angle);
                GC.KeepAlive(angle);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Sets focal distance.
        /// </summary>
        public void SetFocalDistance(double dist)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            unsafe
            {
                Module1.ahh(GetNativePtr(), dist);
                GC.KeepAlive(dist);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Clears the "has focal distance" flag.
        /// </summary>
        public void ClearFocalDistance()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            unsafe
            {
                Module1.ahg(GetNativePtr());
                GC.KeepAlive(this);
            }
        }


        /// <summary>
        /// Access to camera.
        /// </summary>
        /// <returns>The returned object must be disposed.</returns>
        public LcNvCamera GetCamera()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            unsafe
            {
                return NativeHandleImpl.WrapOlder<LcNvCamera>((IntPtr)Module1.ahf(GetNativePtr()));
            }
        }

        /// <summary>
        /// Replaces the camera associated with the animation property.
        /// </summary>
        public void SetCamera(LcNvCamera camera)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            unsafe
            {
                var pThis = GetNativePtr();
                if (null == camera)
                    throw new ArgumentNullException("camera", "Argument 'camera' is null");
                 if (camera != default(LcNvCamera) && Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.IsDisposed(camera))
                    throw new ArgumentException("Argument 'camera' has been Disposed", "camera");
                var pCamera = (global::LcNvCamera*)NativeHandleImpl.GetHandle(camera);
                Module1.ahe(pThis, pCamera);
                GC.KeepAlive(camera);
                GC.KeepAlive(this);
            }
        }
        #endregion
    }
}
