using System;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Roamer.Interop
{
    public partial class LcRmRules
    {
        /// <summary>
        /// A new rule of the given plug-in's kind, owned by the caller.
        /// </summary>
        internal static unsafe Rule CreateRule(PelvoTor.clr.LcOwDocument doc, Autodesk.Pelvotor.Api.Interop.LcOpRulePlugin plugin)
        {
            global::LcOpRule* rule = NativeMethods.LcRmRules_CreateRule((global::LcOpKernelEx*)NativeHandleImpl.GetHandle(doc), (global::LcOpRulePlugin*)NativeHandleImpl.GetHandle(plugin));
            GC.KeepAlive(doc);
            GC.KeepAlive(plugin);
            // The new rule's wrapper is created with Owned ownership.
            Rule created = Rule.InternalCreator((IntPtr)rule, NativeHandleOwnership.Owned, null);
            // IsImplemented is false whenever no plugin was passed.
            created.IsImplemented = plugin != null;
            return created;
        }
    }
}
