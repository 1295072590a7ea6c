// Engine stand-in: the host API's 3D rotation (Autodesk.Pelvotor.Api.Rotation3D), a unit quaternion
// (A, B, C imaginary, D real). Its handle is a native LcLRotation3f block.
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    public partial class Rotation3D : NativeHandle
    {
        protected Rotation3D(ref NativeHandleInit init) : base(ref init) { }

        private Rotation3D(NativeHandleInit init, double a, double b, double c, double d) : base(ref init)
        {
            var v = Values;
            v.A = a; v.B = b; v.C = c; v.D = d;
        }

        public Rotation3D() : this(0, 0, 0, 1) { }

        public unsafe Rotation3D(double a, double b, double c, double d)
            : this(new NativeHandleInit(NativeObjects.New<global::LcLRotation3f>(), NativeHandleOwnership.Owned, null), a, b, c, d) { }

        public Rotation3D(UnitVector3D axis, double angle)
            : this(axis.X * Math.Sin(angle / 2), axis.Y * Math.Sin(angle / 2), axis.Z * Math.Sin(angle / 2), Math.Cos(angle / 2)) { }

        public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            return new Rotation3D(ref reserved);
        }

        public static Rotation3D InternalCreator(IntPtr handle, NativeHandleOwnership ownership, NativeHandle parent)
        {
            if (handle == IntPtr.Zero)
                return null;
            var init = new NativeHandleInit(handle, ownership, parent);
            return new Rotation3D(ref init);
        }

        internal unsafe global::LcLRotation3f.Values Values
        {
            get { return NativeObjects.State<global::LcLRotation3f.Values>(m_handle.ToPointer()); }
        }

        public double A { get { return Values.A; } }
        public double B { get { return Values.B; } }
        public double C { get { return Values.C; } }
        public double D { get { return Values.D; } }

        // Rotations about X, then Y, then Z (radians).
        public static Rotation3D CreateFromEulerAngles(double x, double y, double z)
        {
            return new Rotation3D(UnitVector3D.UnitZ, z).Multiply(new Rotation3D(UnitVector3D.UnitY, y)).Multiply(new Rotation3D(UnitVector3D.UnitX, x));
        }

        // this * r: r is applied first.
        public Rotation3D Multiply(Rotation3D r)
        {
            return new Rotation3D(
                D * r.A + A * r.D + B * r.C - C * r.B,
                D * r.B - A * r.C + B * r.D + C * r.A,
                D * r.C + A * r.B - B * r.A + C * r.D,
                D * r.D - A * r.A - B * r.B - C * r.C);
        }

        public EulerAngleResult ToEulerAngles()
        {
            double x = Math.Atan2(2 * (D * A + B * C), 1 - 2 * (A * A + B * B));
            double sinY = 2 * (D * B - C * A);
            double y = Math.Abs(sinY) >= 1 ? Math.PI / 2 * Math.Sign(sinY) : Math.Asin(sinY);
            double z = Math.Atan2(2 * (D * C + A * B), 1 - 2 * (B * B + C * C));
            return new EulerAngleResult(x, y, z);
        }

        public Vector3D Rotate(Vector3D v)
        {
            var p = new Rotation3D(v.X, v.Y, v.Z, 0);
            var conj = new Rotation3D(-A, -B, -C, D);
            var r = Multiply(p).Multiply(conj);
            return new Vector3D(r.A, r.B, r.C);
        }
    }
}
