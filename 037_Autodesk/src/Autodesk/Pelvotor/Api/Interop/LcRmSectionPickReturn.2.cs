#define CODE_ANALYSIS
using System;
using System.ComponentModel;
using System.Linq;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    /// <exclude />
    public class LcRmSectionPickReturn
            : NativeHandle
    {
        #region Constructors and Destructor
        /// <summary>
        /// Constructs an object from scratch
        /// </summary>
        /// <param name="init">initialisation information about the underlying implementation
        /// object.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcRmSectionPickReturn(ref NativeHandleInit init)
                : base(ref init)
        {
        }
        #endregion

        /// <exclude />
        /// <summary>
        /// Creates an instance of the appropriate object - used internally by the framework to pass back an instance
        /// created by the underlying implementation.
        /// </summary>
        /// <param name="reserved">
        /// Initialisation information about the generic object, to be passed through to the base-class initialisation
        /// constructor.
        /// </param>
        /// <returns>
        /// An instance object appropriate to the object in the underlying implementation.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            LcRmSectionPickReturn ret = new LcRmSectionPickReturn(ref reserved);
            NativeHandleImpl.GetOwnership(ret);
            return ret;
        }

        /// <summary>
        ///   Indicate whether we are readonly.
        /// </summary>
        public override bool IsReadOnly { get { return false; } }

        /// <exclude />
        /// <summary>
        /// Creates an instance of the appropriate object - used internally by the framework to pass back an instance
        /// created by the underlying implementation.
        /// </summary>
        /// <param name="handleIn">
        /// The pointer to the underlying implemenation object.
        /// </param>
        /// <param name="ownership">
        /// The initial ownership that the creator wants this object to have.
        /// </param>
        /// <param name="parent">
        /// The object that owns this one, <c>null</c> if none.
        /// </param>
        /// <returns>
        /// An instance object appropriate to the object in the underlying implementation.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public unsafe static LcRmSectionPickReturn InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            LcRmSectionPickReturnNative* realHandle = (LcRmSectionPickReturnNative*)handleIn.ToPointer();
            if (realHandle == null)
                return null;
            NativeHandleInit init = new NativeHandleInit(realHandle, ownership, parent);
            return (LcRmSectionPickReturn)InternalFactory(ref init);
        }

        #region Exported Methods
        internal unsafe LcRmSectionPickReturnNative* GetNativePtr()
        {
            return (LcRmSectionPickReturnNative*)NativeHandleImpl.GetHandle(this).ToPointer();
        }

        /// <summary>
        /// Get the LcOaViewer in which the pick happened.
        /// </summary>
        public unsafe LcOaViewer GetViewer()
        {
            // Checks that this wrapper still holds a live handle before the native pointer is
            // used.
            NativeHandleImpl.RuntimeChecks(this, true);
            // The result is parented to this pick result, and owns its native object only when the
            // pointer is non-null; a null pointer gives a null viewer.
            return LcOaViewer.InternalCreator((IntPtr)Module1.tv(GetNativePtr()), NativeHandleOwnership.HandleIsOwnerIfNotNull, this);
        }

        /// <summary>
        /// Get the fragment that was picked by this operation.
        /// </summary>
        public unsafe LcOaFragment GetFragment()
        {
            // Same check as GetViewer, so the native pointer is never read from a released
            // wrapper.
            NativeHandleImpl.RuntimeChecks(this, true);
            // Same ownership and parent as GetViewer; null when the pick produced no fragment.
            return LcOaFragment.InternalCreator((IntPtr)Module1.tx(GetNativePtr()), NativeHandleOwnership.HandleIsOwnerIfNotNull, this);
        }
        #endregion
    }
}
