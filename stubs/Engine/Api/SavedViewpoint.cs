// Engine stand-in: Autodesk.Pelvotor.Api.SavedViewpoint, a saved item holding a viewpoint.
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    public partial class SavedViewpoint : SavedItem
    {
        protected SavedViewpoint(ref NativeHandleInit init)
            : base(ref init)
        {
        }

        private SavedViewpoint(NativeHandleInit init)
            : base(ref init)
        {
        }

        public SavedViewpoint()
            : this(NewBlock(typeof(SavedViewpoint)))
        {
        }

        public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            return new SavedViewpoint(ref reserved);
        }

        public static new SavedViewpoint InternalCreator(IntPtr handle, NativeHandleOwnership ownership, NativeHandle parent)
        {
            return Wrap(handle, ownership, parent, typeof(SavedViewpoint)) as SavedViewpoint;
        }
    }
}
