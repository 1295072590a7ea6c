// Engine stand-in: the rest of a section pick's result (Autodesk.Pelvotor.Api.Interop.LcRmSectionPickReturn,
// partial): the picked point, the direction, the surface normal and the vector pointing away from the
// viewer. Nothing is drawn here, so no pick hits anything: a result holds no viewer and no fragment.
namespace Autodesk.Pelvotor.Api.Interop
{
    using Autodesk.Pelvotor.Api;
    using Autodesk.Pelvotor.Internal.ApiImplementation;

    public partial class LcRmSectionPickReturn
    {
        private sealed class PickSide
        {
            public Point3D Point = new Point3D(0, 0, 0);
            public UnitVector3D Direction = UnitVector3D.UnitZ;
            public UnitVector3D Normal = UnitVector3D.UnitZ;
            public UnitVector3D AwayVec = UnitVector3D.UnitZ;
        }

        private unsafe PickSide Side { get { return SideState<PickSide>.Of(GetNativePtr()); } }

        internal static unsafe LcRmSectionPickReturn Nothing()
        {
            return InternalCreator((System.IntPtr)NativeObjects.New<global::LcRmSectionPickReturn>(), NativeHandleOwnership.Owned, null);
        }

        public Point3D GetPoint() { return Side.Point; }

        public UnitVector3D GetDirection() { return Side.Direction; }

        public UnitVector3D GetNormal() { return Side.Normal; }

        public UnitVector3D GetAwayVec() { return Side.AwayVec; }
    }
}
