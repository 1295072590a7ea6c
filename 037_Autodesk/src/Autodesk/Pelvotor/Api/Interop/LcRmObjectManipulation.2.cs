#define CODE_ANALYSIS
using System;
using System.ComponentModel;
using System.Linq;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    /// <exclude />
    public class LcRmObjectManipulation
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
        protected LcRmObjectManipulation(ref NativeHandleInit init)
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
            LcRmObjectManipulation ret = new LcRmObjectManipulation(ref reserved);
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
        public unsafe static LcRmObjectManipulation InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            LcRmObjectManipulationNative* realHandle = (LcRmObjectManipulationNative*)handleIn.ToPointer();
            if (realHandle == null)
                return null;
            NativeHandleInit init = new NativeHandleInit(realHandle, ownership, parent);
            return (LcRmObjectManipulation)InternalFactory(ref init);
        }

        #region Exported Methods
        internal unsafe LcRmObjectManipulationNative* GetNativePtr()
        {
            return (LcRmObjectManipulationNative*)NativeHandleImpl.GetHandle(this).ToPointer();
        }

        /// <summary>
        /// Get the transparency of the most-recently-clicked material
        /// </summary>
        public static double GetCurrentTransparency()
        {
            // Static: the value comes from core-wide state for the last clicked material, not from
            // this instance.
            double ret = Module1.wr();
            return ret;
        }

        /// <summary>
        /// Set the transparency of the most-recently-clicked material
        /// </summary>
        public static void SetCurrentTransparency(double transparency)
        {
            // The value is passed through unchecked; any range limits are applied by the core.
            Module1.wq(transparency);
        }

        /// <summary>
        /// Get the diffuse colour of the most-recently-clicked material
        /// </summary>
        public unsafe static Color GetCurrentDiffuse()
        {
            // Weak ownership: the wrapper must not free the colour, which the core keeps; a null
            // pointer gives a null colour.
            return Color.InternalCreator((IntPtr)Module1.wp(), NativeHandleOwnership.HandleOwnershipWeak, null);
        }

        /// <summary>
        /// Gets tranform of fragment that was clicked.
        /// </summary>
        public unsafe static LcLTransform3f GetCurrentTransform()
        {
            // Weak and without a parent, so the transform belongs to the core and may change on
            // the next click; copy it if it must be kept.
            return LcLTransform3f.InternalCreator((IntPtr)Module1.wm(), NativeHandleOwnership.HandleOwnershipWeak, null);
        }
        #endregion
    }
}
