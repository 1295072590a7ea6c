using System;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Roamer.Interop
{
    /// <summary>
    /// The hyperlink calls behind Links: each hands the native link (LcOaURLDef) to the engine.
    /// </summary>
    public partial class LcRmLinks
    {
        /// <summary>
        /// A disposed link is rejected with ArgumentException. A null link is not checked here and
        /// goes straight to GetHandle.
        /// </summary>
        private static unsafe global::LcOaURLDef* LinkPtr(Hyperlink link)
        {
            if (link != null && link.IsDisposed)
                throw new ArgumentException("Argument 'link' has been Disposed", "link");
            return (global::LcOaURLDef*)NativeHandleImpl.GetHandle(link);
        }

        private static unsafe global::LcOmWin32KernelEx* StatePtr(PelvoTor.clr.LcOmWin32KernelEx state)
        {
            return (global::LcOmWin32KernelEx*)NativeHandleImpl.GetHandle(state);
        }

        internal static unsafe ModelItem GetCurrentHyperlinkItem(PelvoTor.clr.LcOmWin32KernelEx state)
        {
            // ModelItem.InternalCustomCreator wraps the native item, with no parent handle.
            ModelItem item = ModelItem.InternalCustomCreator((IntPtr)NativeMethods.LcRmLinks_GetCurrentHyperlinkItem(StatePtr(state)), null);
            // Every KeepAlive in this class holds the managed argument reachable until its native
            // pointer is no longer used.
            GC.KeepAlive(state);
            return item;
        }

        internal static unsafe Hyperlink GetCurrentHyperlink(PelvoTor.clr.LcOmWin32KernelEx state)
        {
            // The returned wrapper is created with Owned ownership of the native link.
            Hyperlink link = Hyperlink.InternalCreator((IntPtr)NativeMethods.LcRmLinks_GetCurrentHyperlink(StatePtr(state)), NativeHandleOwnership.Owned, null);
            GC.KeepAlive(state);
            return link;
        }

        internal static unsafe void ShellExecute(Hyperlink link, PelvoTor.clr.LcOmWin32KernelEx state, ModelItem item)
        {
            NativeMethods.LcRmLinks_ShellExecute(LinkPtr(link), StatePtr(state), (global::LcOaModelItem*)NativeHandleImpl.GetHandle(item));
            GC.KeepAlive(link);
            GC.KeepAlive(state);
            GC.KeepAlive(item);
        }

        /// <summary>
        /// A new native link with the same name, URL, category and attachment points; editing the
        /// copy leaves the original as it was.
        /// </summary>
        internal static unsafe Hyperlink Copy(Hyperlink link)
        {
            // The copy is wrapped with Owned ownership, separate from the source link.
            Hyperlink copy = Hyperlink.InternalCreator((IntPtr)NativeMethods.LcRmLinks_Copy(LinkPtr(link)), NativeHandleOwnership.Owned, null);
            GC.KeepAlive(link);
            return copy;
        }

        internal static unsafe void Update(Hyperlink link, string name, string url, NamedConstant category)
        {
            // Name, url and category are passed to the native side as they are.
            NativeMethods.LcRmLinks_Update(LinkPtr(link), name, url, category);
            GC.KeepAlive(link);
        }

        internal static unsafe int GetNumAttachmentPoints(Hyperlink link)
        {
            int count = NativeMethods.LcRmLinks_GetNumAttachmentPoints(LinkPtr(link));
            GC.KeepAlive(link);
            return count;
        }

        internal static unsafe void ClearAttachmentPoints(Hyperlink link)
        {
            NativeMethods.LcRmLinks_ClearAttachmentPoints(LinkPtr(link));
            GC.KeepAlive(link);
        }

        internal static unsafe NamedConstant GetCategory(Hyperlink link)
        {
            NamedConstant category = NativeMethods.LcRmLinks_GetCategory(LinkPtr(link));
            GC.KeepAlive(link);
            return category;
        }

        internal static unsafe NamedConstantCollection GetCategories(PelvoTor.clr.LcOmWin32KernelEx state, ModelItem item, bool initial_build)
        {
            NamedConstantCollection categories = NativeMethods.LcRmLinks_GetCategories(StatePtr(state), (global::LcOaModelItem*)NativeHandleImpl.GetHandle(item), initial_build);
            GC.KeepAlive(state);
            GC.KeepAlive(item);
            return categories;
        }

        /// <summary>
        /// No handles are passed, so no KeepAlive is needed.
        /// </summary>
        internal static string BuildBrowseFilter()
        {
            return NativeMethods.LcRmLinks_BuildBrowseFilter();
        }
    }
}
