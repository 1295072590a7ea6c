// Host API stand-in: Autodesk.Pelvotor.Api.ModelGeometry, the geometry of a model item (a native
// handle, as callers test it against null through NativeHandle) and its bounding box, kept as the
// maker of the geometry sets it (no file format is read here).
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    public partial class ModelGeometry : NativeHandle
    {
        public unsafe ModelGeometry()
            : this(new NativeHandleInit(NativeObjects.New<long>(), NativeHandleOwnership.Owned, null))
        {
        }

        private ModelGeometry(NativeHandleInit init)
            : base(ref init)
        {
        }

        public BoundingBox3D BoundingBox { get; set; } = BoundingBox3D.Empty;
    }
}
