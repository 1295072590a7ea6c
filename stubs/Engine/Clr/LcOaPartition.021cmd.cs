// Engine stand-in: the partition's orientation (PelvoTor.clr.LcOaPartition, partial). Nothing loads a
// model here, so a partition has the default orientation: Z up, looking along +Y from the front.
using Autodesk.Pelvotor.Api;

namespace PelvoTor.clr
{
    public partial class LcOaPartition
    {
        public UnitVector3D GetUpVector() { return new UnitVector3D(0, 0, 1); }

        public UnitVector3D GetFrontVector() { return new UnitVector3D(0, -1, 0); }
    }
}
