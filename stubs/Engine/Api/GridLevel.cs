// Host API stand-in: Autodesk.Pelvotor.Api.GridLevel, a named level (storey) of a grid system at an
// elevation.
namespace Autodesk.Pelvotor.Api
{
    public class GridLevel
    {
        public GridLevel(string displayName, double elevation)
        {
            DisplayName = displayName;
            Elevation = elevation;
        }

        public string DisplayName { get; private set; }

        public double Elevation { get; private set; }

        public override string ToString() { return DisplayName; }
    }
}
