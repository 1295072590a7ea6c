// Engine stand-in: the host API's colour (Autodesk.Pelvotor.Api.Color), red, green and blue from
// 0 to 1. Its handle is a native LcLColor3f block.
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    public partial class Color : NativeHandle
    {
        protected Color(ref NativeHandleInit init) : base(ref init) { }

        private Color(NativeHandleInit init, double r, double g, double b) : base(ref init)
        {
            var v = Values;
            v.R = r; v.G = g; v.B = b;
        }

        public Color() : this(0, 0, 0) { }

        public unsafe Color(double r, double g, double b)
            : this(new NativeHandleInit(NativeObjects.New<global::LcLColor3f>(), NativeHandleOwnership.Owned, null), r, g, b) { }

        public static Color FromByteRGB(byte r, byte g, byte b) { return new Color(r / 255.0, g / 255.0, b / 255.0); }

        public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            return new Color(ref reserved);
        }

        public static Color InternalCreator(IntPtr handle, NativeHandleOwnership ownership, NativeHandle parent)
        {
            if (handle == IntPtr.Zero)
                return null;
            var init = new NativeHandleInit(handle, ownership, parent);
            return new Color(ref init);
        }

        internal unsafe global::LcLColor3f.Values Values
        {
            get { return NativeObjects.State<global::LcLColor3f.Values>(m_handle.ToPointer()); }
        }

        public double R { get { return Values.R; } }
        public double G { get { return Values.G; } }
        public double B { get { return Values.B; } }

        /// <summary>Channel 0, 1 or 2 (red, green, blue).</summary>
        public double this[int index] { get { return ToVector3D()[index]; } }

        public Vector3D ToVector3D() { return new Vector3D(R, G, B); }
    }
}
