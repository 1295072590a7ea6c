// Engine stand-in: Autodesk.Pelvotor.Api.SelectionSourceCollection, over a native locator
// (global::LcOpFindSelectionLocator).
using System;
using System.Collections.Generic;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    public partial class SelectionSourceCollection : NativeCollection<SelectionSource>
    {
        private SelectionSourceCollection(NativeHandleInit init)
            : base(ref init)
        {
        }

        public SelectionSourceCollection()
            : this(NewBlock<global::LcOpFindSelectionLocator>())
        {
        }

        public SelectionSourceCollection(IEnumerable<SelectionSource> sources)
            : this()
        {
            AddRange(sources);
        }

        public static SelectionSourceCollection InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            if (handleIn == IntPtr.Zero)
                return null;
            return new SelectionSourceCollection(new NativeHandleInit(handleIn, ownership, parent));
        }
    }
}
