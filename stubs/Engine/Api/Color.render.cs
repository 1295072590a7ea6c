// Engine stand-in: Autodesk.Pelvotor.Api.Color: white, and a channel as a byte.
using System;

namespace Autodesk.Pelvotor.Api
{
    public partial class Color
    {
        public static Color White { get { return new Color(1, 1, 1); } }

        /// <summary>Channel 0, 1 or 2 (red, green, blue) from 0 to 255, clamped.</summary>
        public byte GetClampedByteValue(int index)
        {
            return (byte)Math.Round(Math.Max(0.0, Math.Min(1.0, this[index])) * 255.0);
        }
    }
}
