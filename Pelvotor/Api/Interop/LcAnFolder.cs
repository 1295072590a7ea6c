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
    /// This class represents a list containing objects of LcAnAnimationGroup objects.
    /// </summary>
    public class LcAnFolder : LcAnAnimationGroup
    {
        /// <summary>
        /// Constructor.
        /// </summary>

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcAnFolder(ref NativeHandleInit init)
          : base(ref init)
        {
        }

        /// <summary>
        /// A new, empty Folder of the engine, not yet in a document (callers insert a copy).
        /// </summary>
        public unsafe LcAnFolder()
          : this(new Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit(global::NativeMethods.LcAnFolderNew(), Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.Owned, null))
        {
        }

        private LcAnFolder(Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init)
          : base(ref init)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            var nh = new LcAnFolder(ref reserved);
            NativeHandleImpl.GetOwnership(nh);
            return nh;
        }

        #region Constructors
        // Constructor -> none
        #endregion

        #region Overrides
        /// <summary>
        /// Whether this instance of property is an in-built one
        /// i.e. it cannot be deduced from the object itself
        /// </summary>
        public override bool IsReadOnly { [return: MarshalAs(UnmanagedType.U1)] get { return false; } }
        #endregion

        #region P/Invokes

        internal unsafe global::LcAnFolder* GetNativePtr()
        {
            var ptr = (global::LcAnFolder*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return ptr;
        }
        #endregion

        #region Inherited API

        public static void Initialise()
        {
            Module1.agh();
        }

        public static void Terminate()
        {
            Module1.agg();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        
        public static bool IsInitialised()
        {
            return Module1.agf();
        }
        #endregion

        #region Public API

        /// <summary>
        /// Access to the LcAnAnimationGroup objects in this group.
        /// </summary>
        /// <returns>The returned object must be disposed.</returns>
        public LcAnAnimationGroup GetChild(int pos)
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            unsafe
            {
                var pChild = Module1.age(GetNativePtr(), pos);
                GC.KeepAlive(pos);
                return LcAnAnimationGroup.InternalCreator((IntPtr)pChild, NativeHandleOwnership.Owned, this);
            }
        }

        /// <summary>
        /// Access to the LcAnAnimationGroup objects in this group.
        /// Returns the current child instance.
        /// </summary>
        /// <returns>The returned object must be disposed.</returns>
        public LcAnAnimationGroup EditChild(int pos)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            unsafe
            {
                var pChild = Module1.agd(GetNativePtr(), pos);
                GC.KeepAlive(pos);
                return LcAnAnimationGroup.InternalCreator((IntPtr)pChild, NativeHandleOwnership.Owned, this);
            }
        }
        #endregion
    }
}
