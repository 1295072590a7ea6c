#define CODE_ANALYSIS
using System;
using System.ComponentModel;
using System.Linq;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    /// <exclude />
    public class LcRmUtils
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
        protected LcRmUtils(ref NativeHandleInit init)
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
            LcRmUtils ret = new LcRmUtils(ref reserved);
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
        public unsafe static LcRmUtils InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            LcRmUtilsNative* realHandle = (LcRmUtilsNative*)handleIn.ToPointer();
            if (realHandle == null)
                return null;
            NativeHandleInit init = new NativeHandleInit(realHandle, ownership, parent);
            return (LcRmUtils)InternalFactory(ref init);
        }

        #region Exported Methods
        internal unsafe LcRmUtilsNative* GetNativePtr()
        {
            return (LcRmUtilsNative*)NativeHandleImpl.GetHandle(this).ToPointer();
        }

        /// <summary>
        /// Get the level of detail currently being used in selections.
        /// </summary>
        public static LcRmUtilsResolutionsType GetSelectionResolution()
        {
            // The native value is cast to the enum by number with no range check, so a value the
            // enum lacks is returned as an unnamed value.
            return (LcRmUtilsResolutionsType)Module1.vu();
        }
        #endregion
    }
}
