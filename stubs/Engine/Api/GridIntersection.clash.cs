// Engine stand-in: host API GridIntersection members the clash results use: the two grid lines
// that cross, and the location texts of a point near the crossing (the line names, the level and
// the point's offset from the level's elevation, in display units by the given scale).
using System.Globalization;

namespace Autodesk.Pelvotor.Api
{
    public partial class GridIntersection
    {
        public GridLine Line1 { get; set; }
        public GridLine Line2 { get; set; }

        public string FormatIntersectionDisplayString(Point3D point, double scale)
        {
            return Line1 == null || Line2 == null ? DisplayName : Line1.DisplayName + "-" + Line2.DisplayName;
        }

        public string FormatLevelDisplayString(Point3D point, double scale)
        {
            if (Level == null)
                return string.Empty;
            double offset = ((point == null ? 0 : point.Z) - Level.Elevation) * scale;
            return Level.DisplayName + (offset >= 0 ? " (+" : " (") + offset.ToString("0.###", CultureInfo.InvariantCulture) + ")";
        }
    }
}
