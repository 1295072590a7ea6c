// Host API stand-in: method forms of Autodesk.Pelvotor.Api.Vector3D's arithmetic that the commands call.
namespace Autodesk.Pelvotor.Api
{
    public partial class Vector3D
    {
        public Vector3D Multiply(double s) { return this * s; }
        public Vector3D Negate() { return -this; }
    }

    public partial class UnitVector3D
    {
        public new UnitVector3D Negate() { return new UnitVector3D(-X, -Y, -Z); }
    }

    public partial class Point3D
    {
        public Point3D Add(Vector3D v) { return this + v; }
        public double DistanceToSquared(Point3D other) { var d = this - other; return d.Dot(d); }
    }

    public partial class BoundingBox3D
    {
        public BoundingBox3D Translate(Vector3D v)
        {
            return IsEmpty ? new BoundingBox3D() : new BoundingBox3D(Min + v, Max + v);
        }

        /// <summary>The box that holds this one and box.</summary>
        public BoundingBox3D Extend(BoundingBox3D box)
        {
            return box.IsEmpty ? this : Extend(box.Min).Extend(box.Max);
        }

        /// <summary>The point of the box nearest p (p itself when inside).</summary>
        public Point3D ClosestPoint(Point3D p)
        {
            return new Point3D(
                System.Math.Min(System.Math.Max(p.X, Min.X), Max.X),
                System.Math.Min(System.Math.Max(p.Y, Min.Y), Max.Y),
                System.Math.Min(System.Math.Max(p.Z, Min.Z), Max.Z));
        }
    }
}

namespace Autodesk.Pelvotor.Api
{
    public partial class Point3D
    {
        public double this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0: return X;
                    case 1: return Y;
                    case 2: return Z;
                    default: throw new System.ArgumentOutOfRangeException(nameof(index));
                }
            }
        }
    }

    public partial class ModelItemCollection
    {
        public bool IsEmpty { get { return Count == 0; } }

        /// <summary>The items' bounds (hidden items left out when ignoreHidden).</summary>
        public BoundingBox3D BoundingBox(bool ignoreHidden)
        {
            BoundingBox3D box = BoundingBox3D.Empty;
            foreach (ModelItem item in this)
                if (!ignoreHidden || !item.IsHidden)
                    box = box.Extend(item.BoundingBox());
            return box;
        }
    }
}

namespace Autodesk.Pelvotor.Api
{
    public partial class ModelItemCollection
    {
        public bool IsContained(ModelItem item)
        {
            return item != null && Contains(item);
        }
    }
}
