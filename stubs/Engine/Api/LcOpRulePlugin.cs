// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOpRulePlugin, the managed wrapper of a native
// rule plug-in (global::LcOpRulePlugin); no part holds it.
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcOpRulePlugin : NativeHandle
    {
        private LcOpRulePlugin(NativeHandleInit init)
            : base(ref init)
        {
        }

        public static LcOpRulePlugin InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            if (handleIn == IntPtr.Zero)
                return null;
            return new LcOpRulePlugin(new NativeHandleInit(handleIn, ownership, parent));
        }
    }
}
