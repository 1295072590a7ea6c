// Engine stand-in: host API GridSystem members the clash results use: its intersections (kept as
// set), and the one closest to a point in plan whose level is the highest at or below the point.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Pelvotor.Api
{
    public partial class GridSystem
    {
        public List<GridIntersection> Intersections { get; } = new List<GridIntersection>();

        public GridIntersection ClosestIntersection(Point3D point)
        {
            if (point == null || Intersections.Count == 0)
                return null;
            var level = Levels.Where(l => l.Elevation <= point.Z).OrderByDescending(l => l.Elevation).FirstOrDefault()
                ?? Levels.OrderBy(l => l.Elevation).FirstOrDefault();
            var closest = Intersections.OrderBy(i => i.Position == null ? double.MaxValue
                : (i.Position.X - point.X) * (i.Position.X - point.X) + (i.Position.Y - point.Y) * (i.Position.Y - point.Y)).First();
            return new GridIntersection { DisplayName = closest.DisplayName, Line1 = closest.Line1, Line2 = closest.Line2, Position = closest.Position, Level = level };
        }
    }

    public partial class GridIntersection
    {
        public Point3D Position { get; set; }
    }
}
