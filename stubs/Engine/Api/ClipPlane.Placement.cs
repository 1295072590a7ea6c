// Host API stand-in: the parts of Autodesk.Pelvotor.Api.ClipPlane that the section commands call: its
// alignment, whether it has been placed, the point it was placed at (its origin), and the ways of
// placing it (by orientation, by a pick, by a transform).
using System;

namespace Autodesk.Pelvotor.Api
{
    public partial class ClipPlane
    {
        private Point3D m_origin;

        public ClipPlane()
            : this(new UnitVector3D(0, 0, 1), 0)
        {
            Enabled = false;
        }

        public ClipPlaneAlignment Alignment { get; set; }

        public ClipPlaneState State { get; set; }

        /// <summary>The point the plane was placed at; the point of the plane nearest the world origin when none was given.</summary>
        public Point3D Origin
        {
            get
            {
                if (m_origin != null && Math.Abs(m_origin.ToVector3D().Dot(Normal) - Distance) < 1e-9)
                    return m_origin;
                return (Normal * Distance).ToPoint3D();
            }
            set
            {
                m_origin = value;
                Distance = value.ToVector3D().Dot(Normal);
            }
        }

        /// <summary>The engine's plane: its normal and distance.</summary>
        public unsafe PelvoTor.clr.LcLPlane3f Plane
        {
            get
            {
                var plane = new PelvoTor.clr.LcLPlane3f();
                var values = (double*)plane.Handle.ToPointer();
                values[0] = Normal.X;
                values[1] = Normal.Y;
                values[2] = Normal.Z;
                values[3] = Distance;
                return plane;
            }
        }

        private void Place(ClipPlaneAlignment alignment, UnitVector3D normal, Point3D origin)
        {
            Alignment = alignment;
            Normal = normal;
            Origin = origin;
            State = ClipPlaneState.ClipPlaneStatePlaced;
        }

        /// <summary>The normal of an axis alignment, from the model's up and front directions.</summary>
        private static UnitVector3D AxisNormal(ClipPlaneAlignment alignment, UnitVector3D up, UnitVector3D front)
        {
            Vector3D right = front.Cross(up);
            switch (alignment)
            {
                case ClipPlaneAlignment.Top: return up;
                case ClipPlaneAlignment.Bottom: return up.Negate();
                case ClipPlaneAlignment.Front: return front;
                case ClipPlaneAlignment.Back: return front.Negate();
                case ClipPlaneAlignment.Right: return new UnitVector3D(right);
                case ClipPlaneAlignment.Left: return new UnitVector3D(right.Negate());
                case ClipPlaneAlignment.Above: return up;
                case ClipPlaneAlignment.Below: return up.Negate();
                default: return null;
            }
        }

        public void Initialize(ClipPlaneAlignment alignment, Point3D point, UnitVector3D up, UnitVector3D front)
        {
            Place(alignment, AxisNormal(alignment, up, front) ?? Normal, point);
        }

        /// <summary>Turns the plane to an axis alignment; it keeps its origin.</summary>
        public void AlignToOrientation(ClipPlaneAlignment alignment, UnitVector3D up, UnitVector3D front)
        {
            Place(alignment, AxisNormal(alignment, up, front) ?? Normal, Origin);
        }

        public void AlignToPick(ClipPlaneAlignment alignment, Point3D point, UnitVector3D normal)
        {
            Place(alignment, normal, point);
        }

        public void ApplyTransform(Transform3D transform)
        {
            Point3D origin = transform.Apply(Origin);
            Point3D tip = transform.Apply(Origin + Normal);
            Normal = new UnitVector3D(tip - origin);
            Origin = origin;
        }

        internal ClipPlane Copy()
        {
            var copy = new ClipPlane(Normal, Distance)
            {
                Enabled = Enabled,
                Alignment = Alignment,
                State = State,
            };
            copy.m_origin = m_origin;
            return copy;
        }

        internal bool ValueEquals(ClipPlane other)
        {
            return Enabled == other.Enabled && Alignment == other.Alignment && State == other.State
                && Distance == other.Distance && Normal.TolerantEquals(other.Normal, 0);
        }
    }
}
