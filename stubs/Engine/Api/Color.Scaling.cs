// Host API stand-in: scaling an Autodesk.Pelvotor.Api.Color by a factor (file options lighting scales the
// ambient colour by the ratio of the new intensity to the old).
namespace Autodesk.Pelvotor.Api
{
    public partial class Color
    {
        public static Color operator *(Color c, double s) { return new Color(c.R * s, c.G * s, c.B * s); }
    }
}
