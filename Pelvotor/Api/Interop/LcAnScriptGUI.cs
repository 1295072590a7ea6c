namespace Autodesk.Pelvotor.Api.Interop
{
    using System;
    using System.ComponentModel;
    using Autodesk.Pelvotor.Internal.ApiImplementation;

    public partial class LcAnScriptGUI
    {
        /// <summary>
        /// Wraps a native scripter GUI object, or gives null for a null pointer.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        public static unsafe LcAnScriptGUI InternalCreator( IntPtr handleIn, NativeHandleOwnership ownership, Autodesk.Pelvotor.Api.NativeHandle parent )
        {
            if ( handleIn == IntPtr.Zero )
                return null;
            var init = new NativeHandleInit( handleIn, ownership, parent );
            return (LcAnScriptGUI) InternalFactory( ref init );
        }
    }
}
