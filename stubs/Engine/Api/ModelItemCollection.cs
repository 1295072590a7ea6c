// Engine stand-in: Autodesk.Pelvotor.Api.ModelItemCollection, over a native selection
// (global::LcOpSelection).
using System;
using System.Collections.Generic;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    public partial class ModelItemCollection : NativeCollection<ModelItem>
    {
        private ModelItemCollection(NativeHandleInit init)
            : base(ref init)
        {
        }

        public ModelItemCollection()
            : this(NewBlock<global::LcOpSelection>())
        {
        }

        public ModelItemCollection(IEnumerable<ModelItem> items)
            : this()
        {
            AddRange(items);
        }

        public ModelItem First
        {
            get { return Count == 0 ? null : this[0]; }
        }

        /// <summary>The engine paths of the items' fragments: the stand-in has no geometry, so none.</summary>
        public PelvoTor.clr.LcOaPathLinkVector InternalGetPaths()
        {
            return new PelvoTor.clr.LcOaPathLinkVector();
        }

        public static ModelItemCollection InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            if (handleIn == IntPtr.Zero)
                return null;
            return new ModelItemCollection(new NativeHandleInit(handleIn, ownership, parent));
        }
    }
}
