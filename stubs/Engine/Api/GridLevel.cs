// Engine stand-in: host API grid level (a named level of the document's grid system).
namespace Autodesk.Pelvotor.Api
{
    public class GridLevel
    {
        public string DisplayName { get; set; } = "";
        public double Elevation { get; set; }
        public override string ToString() { return DisplayName; }
    }
}
