// Engine stand-in: the host API's 3D point (Autodesk.Pelvotor.Api.Point3D). Its handle is a native
// LcLPos3f block whose coordinates the engine stand-in reads and writes.
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    public partial class Point3D : NativeHandle
    {
        protected Point3D(ref NativeHandleInit init) : base(ref init) { }

        private Point3D(NativeHandleInit init, double x, double y, double z) : base(ref init)
        {
            Set(x, y, z);
        }

        public Point3D() : this(0, 0, 0) { }

        public unsafe Point3D(double x, double y, double z)
            : this(new NativeHandleInit(NativeObjects.New<global::LcLPos3f>(), NativeHandleOwnership.Owned, null), x, y, z) { }

        public static Point3D Origin { get { return new Point3D(); } }

        public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            return new Point3D(ref reserved);
        }

        public static Point3D InternalCreator(IntPtr handle, NativeHandleOwnership ownership, NativeHandle parent)
        {
            if (handle == IntPtr.Zero)
                return null;
            var init = new NativeHandleInit(handle, ownership, parent);
            return new Point3D(ref init);
        }

        internal unsafe global::LcLPos3f.Values Values
        {
            get { return NativeObjects.State<global::LcLPos3f.Values>(m_handle.ToPointer()); }
        }

        internal void Set(double x, double y, double z)
        {
            var v = Values;
            v.X = x; v.Y = y; v.Z = z;
        }

        public double X { get { return Values.X; } }
        public double Y { get { return Values.Y; } }
        public double Z { get { return Values.Z; } }

        public Vector3D ToVector3D() { return new Vector3D(X, Y, Z); }

        public static Point3D operator +(Point3D p, Vector3D v) { return new Point3D(p.X + v.X, p.Y + v.Y, p.Z + v.Z); }
        public static Point3D operator -(Point3D p, Vector3D v) { return new Point3D(p.X - v.X, p.Y - v.Y, p.Z - v.Z); }
        public static Vector3D operator -(Point3D a, Point3D b) { return new Vector3D(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }

        public double DistanceTo(Point3D other) { return (this - other).Length; }

        public override string ToString() { return string.Format("({0}, {1}, {2})", X, Y, Z); }
    }
}
