// Engine stand-in: the host API's 3D vector (Autodesk.Pelvotor.Api.Vector3D). Its handle is a native
// LcLVec3f block whose components the engine stand-in reads and writes.
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    public partial class Vector3D : NativeHandle
    {
        protected Vector3D(ref NativeHandleInit init) : base(ref init) { }

        private protected Vector3D(NativeHandleInit init, double x, double y, double z) : base(ref init)
        {
            Set(x, y, z);
        }

        public Vector3D() : this(0, 0, 0) { }

        public unsafe Vector3D(double x, double y, double z)
            : this(new NativeHandleInit(NativeObjects.New<global::LcLVec3f>(), NativeHandleOwnership.Owned, null), x, y, z) { }

        public static Vector3D Zero { get { return new Vector3D(); } }

        public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            return new Vector3D(ref reserved);
        }

        public static Vector3D InternalCreator(IntPtr handle, NativeHandleOwnership ownership, NativeHandle parent)
        {
            if (handle == IntPtr.Zero)
                return null;
            var init = new NativeHandleInit(handle, ownership, parent);
            return new Vector3D(ref init);
        }

        internal unsafe global::LcLVec3f.Values Values
        {
            get { return NativeObjects.State<global::LcLVec3f.Values>(m_handle.ToPointer()); }
        }

        internal void Set(double x, double y, double z)
        {
            var v = Values;
            v.X = x; v.Y = y; v.Z = z;
        }

        public double X { get { return Values.X; } }
        public double Y { get { return Values.Y; } }
        public double Z { get { return Values.Z; } }

        public double this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0: return X;
                    case 1: return Y;
                    case 2: return Z;
                    default: throw new ArgumentOutOfRangeException(nameof(index));
                }
            }
        }

        public Point3D ToPos() { return new Point3D(X, Y, Z); }

        public Point3D ToPoint3D() { return ToPos(); }

        /// <summary>Whether each component is within tolerance of other's.</summary>
        public bool TolerantEquals(Vector3D other, double tolerance)
        {
            return Math.Abs(X - other.X) <= tolerance && Math.Abs(Y - other.Y) <= tolerance && Math.Abs(Z - other.Z) <= tolerance;
        }

        public double Length { get { return Math.Sqrt(X * X + Y * Y + Z * Z); } }

        public double Dot(Vector3D v) { return X * v.X + Y * v.Y + Z * v.Z; }
        public Vector3D Cross(Vector3D v) { return new Vector3D(Y * v.Z - Z * v.Y, Z * v.X - X * v.Z, X * v.Y - Y * v.X); }
        public UnitVector3D Normalize() { return new UnitVector3D(X, Y, Z); }

        public static Vector3D operator +(Vector3D a, Vector3D b) { return new Vector3D(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
        public static Vector3D operator -(Vector3D a, Vector3D b) { return new Vector3D(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
        public static Vector3D operator -(Vector3D a) { return new Vector3D(-a.X, -a.Y, -a.Z); }
        public static Vector3D operator *(Vector3D a, double s) { return new Vector3D(a.X * s, a.Y * s, a.Z * s); }
        public static Vector3D operator *(double s, Vector3D a) { return a * s; }
        public static Vector3D operator /(Vector3D a, double s) { return new Vector3D(a.X / s, a.Y / s, a.Z / s); }

        public override string ToString() { return string.Format("({0}, {1}, {2})", X, Y, Z); }
    }
}
