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
    /// This class represents a list of scenes (LcAnScene). A
    /// scene folder is a LcAnFolder containing only LcAnScene objects.
    /// </summary>
    public class LcAnSceneFolder : LcAnFolder
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcAnSceneFolder(ref NativeHandleInit init)
          : base(ref init)
        {
        }

        /// <summary>
        /// A new, empty SceneFolder of the engine, not yet in a document (callers insert a copy).
        /// </summary>
        public unsafe LcAnSceneFolder()
          : this(new Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit(global::NativeMethods.LcAnSceneFolderNew(), Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.Owned, null))
        {
        }

        private LcAnSceneFolder(Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init)
          : base(ref init)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            var nh = new LcAnSceneFolder(ref reserved);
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

        internal unsafe global::LcAnSceneFolder* GetNativePtr()
        {
            var ptr = (global::LcAnSceneFolder*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return ptr;
        }
        #endregion

        #region Inherited API

        public static void Initialise()
        {
            Module1.agb();
        }

        public static void Terminate()
        {
            Module1.aga();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        
        public static bool IsInitialised()
        {
            return Module1.afz();
        }
        #endregion
    }
}
