// Host API stand-in: Autodesk.Pelvotor.Api.ClipPlane, a sectioning plane: normal, distance from the
// origin along it, and whether it is on.
namespace Autodesk.Pelvotor.Api
{
    public partial class ClipPlane
    {
        public ClipPlane(UnitVector3D normal, double distance)
        {
            Normal = normal;
            Distance = distance;
            Enabled = true;
        }

        public UnitVector3D Normal { get; set; }
        public double Distance { get; set; }
        public bool Enabled { get; set; }

        /// <summary>Moves the plane along its normal.</summary>
        public void Move(double distance)
        {
            Distance += distance;
        }
    }
}
