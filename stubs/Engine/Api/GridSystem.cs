// Host API stand-in: Autodesk.Pelvotor.Api.GridSystem, a named grid system of a model: its origin, its
// levels in rising elevation, and the level it is locked to (none, until one is locked).
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Api
{
    public partial class GridSystem
    {
        public GridSystem(string displayName, Point3D origin, IEnumerable<GridLevel> levels)
        {
            DisplayName = displayName;
            Origin = origin;
            Levels = new List<GridLevel>(levels);
            Levels.Sort((a, b) => a.Elevation.CompareTo(b.Elevation));
        }

        public string DisplayName { get; private set; }

        public Point3D Origin { get; private set; }

        public List<GridLevel> Levels { get; private set; }

        public GridLevel LockedLevel { get; internal set; }

        public override string ToString() { return DisplayName; }
    }
}
