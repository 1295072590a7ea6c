// Engine stand-in: the partition's orientation (PelvoTor.clr.LcOaPartition, partial): Z up; the front
// direction is kept with the partition (see PartitionSide).
using Autodesk.Pelvotor.Api;

namespace PelvoTor.clr
{
    public partial class LcOaPartition
    {
        public UnitVector3D GetUpVector() { return new UnitVector3D(0, 0, 1); }

        public unsafe UnitVector3D GetFrontVector() { return PartitionSide.Of(Handle.ToPointer()).Front; }
    }
}
