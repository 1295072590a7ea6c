// Engine stand-in: Autodesk.Pelvotor.Api.ModelItem, a model item wrapped over a native item
// (global::LcOaModelItem). Two wrappers over the same native item are the same item.
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    public partial class ModelItem : NativeHandle
    {
        protected ModelItem(ref NativeHandleInit init)
            : base(ref init)
        {
        }

        private ModelItem(NativeHandleInit init)
            : base(ref init)
        {
        }

        public unsafe ModelItem(string displayName)
            : this(new NativeHandleInit(NativeObjects.New<global::LcOaModelItem>(), NativeHandleOwnership.Owned, null))
        {
            DisplayName = displayName;
        }

        public string DisplayName { get; private set; }
        public ModelGeometry Geometry { get; set; }

        /// <summary>The geometry of this item, or null: the stand-in's items have no children to search.</summary>
        public ModelGeometry FindFirstGeometry()
        {
            return Geometry;
        }

        public static unsafe ModelItem InternalCustomCreator(IntPtr handleIn, NativeHandle parent)
        {
            if (handleIn == IntPtr.Zero)
                return null;
            return new ModelItem(new NativeHandleInit(handleIn, NativeHandleOwnership.Borrowed, parent));
        }

        public override bool Equals(object obj)
        {
            ModelItem other = obj as ModelItem;
            return other != null && other.m_handle == m_handle;
        }

        public override int GetHashCode()
        {
            return m_handle.GetHashCode();
        }
    }
}
