// Host API stand-in: Autodesk.Pelvotor.Api.Color, an RGB colour with channels from 0 to 1.
namespace Autodesk.Pelvotor.Api
{
    public class Color
    {
        public Color(double r, double g, double b)
        {
            R = r;
            G = g;
            B = b;
        }

        public double R { get; private set; }
        public double G { get; private set; }
        public double B { get; private set; }

        /// <summary>Channel 0, 1 or 2 (red, green, blue).</summary>
        public double this[int index]
        {
            get { return ToVector3D()[index]; }
        }

        public static Color FromByteRGB(byte r, byte g, byte b)
        {
            return new Color(r / 255.0, g / 255.0, b / 255.0);
        }

        public Vector3D ToVector3D()
        {
            return new Vector3D(R, G, B);
        }
    }
}
