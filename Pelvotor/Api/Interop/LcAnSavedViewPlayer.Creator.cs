namespace Autodesk.Pelvotor.Api.Interop
{
    using System;
    using System.ComponentModel;
    using Autodesk.Pelvotor.Internal.ApiImplementation;

    public partial class LcAnSavedViewPlayer
    {
        /// <summary>
        /// Wraps a native saved viewpoint player, or gives null for a null pointer.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe LcAnSavedViewPlayer InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            if (handleIn == IntPtr.Zero)
                return null;
            var init = new NativeHandleInit(handleIn, ownership, parent);
            return (LcAnSavedViewPlayer)InternalFactory(ref init);
        }
    }
}
