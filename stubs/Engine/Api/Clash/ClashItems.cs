// Engine stand-in: one wrapper per native clash item (tests, results, result groups), so the clash
// values a caller stores on a test or result are read back through any path that reaches it
// (a group's Children, the document's tests).
using System;
using System.Collections.Generic;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Clash
{
    internal static class ClashItems
    {
        private static readonly Dictionary<IntPtr, SavedItem> s_wrappers = new Dictionary<IntPtr, SavedItem>();

        internal static void Register(SavedItem item)
        {
            lock (s_wrappers)
                s_wrappers[NativeHandleImpl.GetHandle(item)] = item;
        }

        internal static SavedItem Find(IntPtr handle)
        {
            lock (s_wrappers)
            {
                SavedItem item;
                s_wrappers.TryGetValue(handle, out item);
                return item;
            }
        }
    }
}
