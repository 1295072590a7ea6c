// Engine stand-in: host API GridLine, a named line of a grid system.
namespace Autodesk.Pelvotor.Api
{
    public class GridLine
    {
        public GridLine(string displayName) { DisplayName = displayName; }
        public string DisplayName { get; private set; }
        public override string ToString() { return DisplayName; }
    }
}
