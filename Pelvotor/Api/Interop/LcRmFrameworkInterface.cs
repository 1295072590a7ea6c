#define CODE_ANALYSIS
using System;
using System.ComponentModel;
using System.Linq;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    /// <summary>
    ///   The interface to which the Pelvotor Roamer framework conforms.
    /// </summary>
    /// <exclude />
    public partial class LcRmFrameworkInterface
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
        protected LcRmFrameworkInterface(ref NativeHandleInit init)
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
            // The new wrapper takes over the native object the init describes, so the pointer must
            // not be wrapped twice under owning ownership.
            LcRmFrameworkInterface ret = new LcRmFrameworkInterface(ref reserved);
            // Ownership is claimed only after construction finishes, so a failed constructor
            // leaves the native object with its creator.
            NativeHandleImpl.GetOwnership(ret);
            return ret;
        }

        /// <summary>
        ///   Indicate whether we are readonly.
        /// </summary>
        public override bool IsReadOnly { get { return false; } }

        #region Exported Methods
        internal unsafe LcRmFrameworkInterfaceNative* GetNativePtr()
        {
            // The handle is read fresh on each call rather than cached, so a wrapper whose handle
            // has been released yields whatever the handle store now holds.
            return (LcRmFrameworkInterfaceNative*)NativeHandleImpl.GetHandle(this).ToPointer();
        }

        /// <summary>
        /// The global interface to the core instantiated in the Operating System.
        /// </summary>
        public unsafe static LcRmFrameworkInterface GetImpl()
        {
            // Weak ownership: the core object outlives this wrapper, and disposing the wrapper
            // must not free it. A null pointer from the core yields a null result rather than a
            // wrapper.
            return InternalCreator((IntPtr)Module1.yq(), NativeHandleOwnership.HandleOwnershipWeak, null);
        }
        #endregion
    }
}
