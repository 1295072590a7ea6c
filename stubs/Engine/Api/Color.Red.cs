// Host API stand-in: Color.Red.
namespace Autodesk.Pelvotor.Api
{
    public partial class Color
    {
        public static Color Red { get { return new Color(1.0, 0.0, 0.0); } }
    }
}
