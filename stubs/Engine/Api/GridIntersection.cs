// Engine stand-in: host API grid intersection (where two grid lines cross on a level).
namespace Autodesk.Pelvotor.Api
{
    public partial class GridIntersection
    {
        public string DisplayName { get; set; } = "";
        public GridLevel Level { get; set; }
        public override string ToString() { return DisplayName; }
    }
}
