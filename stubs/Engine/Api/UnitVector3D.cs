// Engine stand-in: the host API's unit 3D vector (Autodesk.Pelvotor.Api.UnitVector3D): a Vector3D
// scaled to length one when made.
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    public partial class UnitVector3D : Vector3D
    {
        protected UnitVector3D(ref NativeHandleInit init) : base(ref init) { }

        public UnitVector3D() : this(0, 0, 1) { }

        public unsafe UnitVector3D(double x, double y, double z)
            : base(new NativeHandleInit(NativeObjects.New<global::LcLUnitVec3f>(), NativeHandleOwnership.Owned, null), x, y, z)
        {
            double length = Length;
            if (length == 0)
                throw new ArgumentException("A unit vector cannot be made from a zero vector");
            Set(x / length, y / length, z / length);
        }

        public UnitVector3D(Vector3D v) : this(v.X, v.Y, v.Z) { }

        public static UnitVector3D UnitX { get { return new UnitVector3D(1, 0, 0); } }
        public static UnitVector3D UnitY { get { return new UnitVector3D(0, 1, 0); } }
        public static UnitVector3D UnitZ { get { return new UnitVector3D(0, 0, 1); } }

        public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            return new UnitVector3D(ref reserved);
        }

        public static new UnitVector3D InternalCreator(IntPtr handle, NativeHandleOwnership ownership, NativeHandle parent)
        {
            if (handle == IntPtr.Zero)
                return null;
            var init = new NativeHandleInit(handle, ownership, parent);
            return new UnitVector3D(ref init);
        }
    }
}
