// Engine stand-in: Autodesk.Pelvotor.Api.Rule over a native rule (global::LcOpRule).
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    public partial class Rule : NativeHandle
    {
        private Rule(NativeHandleInit init)
            : base(ref init)
        {
        }

        public unsafe Rule()
            : this(new NativeHandleInit(NativeObjects.New<global::LcOpRule>(), NativeHandleOwnership.Owned, null))
        {
        }

        public string DisplayName { get; set; }
        public bool IsEnabled { get; set; }
        /// <summary>Whether the plug-in that implements the rule is loaded.</summary>
        public bool IsImplemented { get; set; }

        public static Rule InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            if (handleIn == IntPtr.Zero)
                return null;
            return new Rule(new NativeHandleInit(handleIn, ownership, parent));
        }
    }
}
