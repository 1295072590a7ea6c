// Engine stand-in: the host API's Selection (Autodesk.Pelvotor.Api.Selection), a selection of model items (native LcOpFindSelection). Plain: a handle only.
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    public class Selection : NativeHandle
    {
        protected Selection(ref NativeHandleInit init) : base(ref init) { }

        public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            return new Selection(ref reserved);
        }

        public static Selection InternalCreator(IntPtr handle, NativeHandleOwnership ownership, NativeHandle parent)
        {
            if (handle == IntPtr.Zero)
                return null;
            var init = new NativeHandleInit(handle, ownership, parent);
            return new Selection(ref init);
        }
    }
}
