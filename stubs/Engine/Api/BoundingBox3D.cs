// Engine stand-in: the host API's axis-aligned box (Autodesk.Pelvotor.Api.BoundingBox3D). Its handle
// is a native LcLBox3f block; an empty box has Min above Max.
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    public partial class BoundingBox3D : NativeHandle
    {
        protected BoundingBox3D(ref NativeHandleInit init) : base(ref init) { }

        private BoundingBox3D(NativeHandleInit init, Point3D min, Point3D max) : base(ref init)
        {
            Set(min.X, min.Y, min.Z, max.X, max.Y, max.Z);
        }

        public BoundingBox3D() : this(new Point3D(double.MaxValue, double.MaxValue, double.MaxValue), new Point3D(double.MinValue, double.MinValue, double.MinValue)) { }

        public unsafe BoundingBox3D(Point3D min, Point3D max)
            : this(new NativeHandleInit(NativeObjects.New<global::LcLBox3f>(), NativeHandleOwnership.Owned, null), min, max) { }

        public static BoundingBox3D Empty { get { return new BoundingBox3D(); } }

        public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            return new BoundingBox3D(ref reserved);
        }

        public static BoundingBox3D InternalCreator(IntPtr handle, NativeHandleOwnership ownership, NativeHandle parent)
        {
            if (handle == IntPtr.Zero)
                return null;
            var init = new NativeHandleInit(handle, ownership, parent);
            return new BoundingBox3D(ref init);
        }

        internal unsafe global::LcLBox3f.Values Values
        {
            get { return NativeObjects.State<global::LcLBox3f.Values>(m_handle.ToPointer()); }
        }

        internal void Set(double x0, double y0, double z0, double x1, double y1, double z1)
        {
            var v = Values;
            v.Min = new[] { x0, y0, z0 };
            v.Max = new[] { x1, y1, z1 };
        }

        public Point3D Min { get { var m = Values.Min; return new Point3D(m[0], m[1], m[2]); } }
        public Point3D Max { get { var m = Values.Max; return new Point3D(m[0], m[1], m[2]); } }
        public bool IsEmpty { get { var v = Values; return v.Min[0] > v.Max[0] || v.Min[1] > v.Max[1] || v.Min[2] > v.Max[2]; } }
        public Point3D Center { get { return new Point3D((Min.X + Max.X) / 2, (Min.Y + Max.Y) / 2, (Min.Z + Max.Z) / 2); } }
        public Vector3D Size { get { return IsEmpty ? new Vector3D() : Max - Min; } }

        public bool Contains(Point3D p)
        {
            return !IsEmpty && p.X >= Min.X && p.X <= Max.X && p.Y >= Min.Y && p.Y <= Max.Y && p.Z >= Min.Z && p.Z <= Max.Z;
        }

        public BoundingBox3D Extend(Point3D p)
        {
            if (IsEmpty)
                return new BoundingBox3D(p, p);
            return new BoundingBox3D(
                new Point3D(Math.Min(Min.X, p.X), Math.Min(Min.Y, p.Y), Math.Min(Min.Z, p.Z)),
                new Point3D(Math.Max(Max.X, p.X), Math.Max(Max.Y, p.Y), Math.Max(Max.Z, p.Z)));
        }
    }
}
