// Written (no file holds them in this form): the background dialog converts colours between the host's
// colour vectors and System.Drawing colours as extension calls; the conversions stand in
// Autodesk.Pelvotor.Gui.Utilities.Converter.
namespace Autodesk.Pelvotor.Gui.Roamer
{
    internal static class ColorConversions
    {
        public static System.Drawing.Color ColorVectorToSystemColor(this Autodesk.Pelvotor.Api.Color color)
        {
            return Autodesk.Pelvotor.Gui.Utilities.Converter.ColorVectorToSystemColor(color);
        }

        public static Autodesk.Pelvotor.Api.Color SystemColorToColorVector(this System.Drawing.Color color)
        {
            return Autodesk.Pelvotor.Gui.Utilities.Converter.SystemColorToColorVector(color);
        }
    }
}
