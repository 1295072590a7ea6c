// Host API stand-in: the parts of Autodesk.Pelvotor.Api.ClipPlaneSet that the section commands call. A
// set holds six planes, one of them current, and a box; it cuts with the planes or with the box (Mode),
// may be switched off as a whole (Enabled), and may move its planes together (Linked). Range limits
// where planes may go (empty: the model's bounds).
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Api
{
    public partial class ClipPlaneSet
    {
        internal sealed class SetState
        {
            public readonly List<ClipPlane> Planes = new List<ClipPlane>();
            public bool Enabled;
            public ClipPlaneSetMode Mode = ClipPlaneSetMode.Planes;
            public int CurrentPlaneIndex;
            public bool Linked;
            public BoundingBox3D Box = BoundingBox3D.Empty;
            public Rotation3D BoxRotation = new Rotation3D();
            public BoundingBox3D Range = BoundingBox3D.Empty;

            public SetState()
            {
                for (int i = 0; i < 6; i++)
                    Planes.Add(new ClipPlane());
            }
        }

        private unsafe SetState Contents
        {
            get { return NativeObjects.State<SetState>(m_handle.ToPointer()); }
        }

        public bool Enabled { get { return Contents.Enabled; } set { Contents.Enabled = value; } }

        public ClipPlaneSetMode Mode { get { return Contents.Mode; } set { Contents.Mode = value; } }

        public int CurrentPlaneIndex { get { return Contents.CurrentPlaneIndex; } set { Contents.CurrentPlaneIndex = value; } }

        public ClipPlane CurrentPlane { get { return Get(CurrentPlaneIndex); } }

        public bool Linked { get { return Contents.Linked; } set { Contents.Linked = value; } }

        public BoundingBox3D Box { get { return Contents.Box; } set { Contents.Box = value; } }

        public BoundingBox3D Range { get { return Contents.Range; } set { Contents.Range = value; } }

        /// <summary>In box mode the box's placement; otherwise the plane's (its normal is the local Z axis, its origin the translation).</summary>
        public Transform3D GetTransform(int index)
        {
            if (Mode == ClipPlaneSetMode.Box)
                return Transform3D.Multiply(new Transform3D(Contents.BoxRotation), Transform3D.CreateTranslation(Box.IsEmpty ? new Vector3D() : Box.Center.ToVector3D()));
            ClipPlane plane = Get(index);
            return Transform3D.Multiply(new Transform3D(RotationFromZ(plane.Normal)), Transform3D.CreateTranslation(plane.Origin.ToVector3D()));
        }

        public void SetTransform(int index, Transform3D transform)
        {
            if (Mode == ClipPlaneSetMode.Box)
            {
                Transform3DComponents parts = transform.Factor();
                Contents.BoxRotation = parts.Rotation;
                if (!Box.IsEmpty)
                    Box = Box.Translate(parts.Translation - Box.Center.ToVector3D());
                return;
            }
            ClipPlane plane = Get(index);
            Point3D tip = transform.Apply(new Point3D(0, 0, 1));
            Point3D origin = transform.Apply(new Point3D(0, 0, 0));
            plane.Normal = new UnitVector3D(tip - origin);
            plane.Origin = origin;
        }

        /// <summary>Applies a transform to every plane and to the box.</summary>
        public void Transform(Transform3D transform)
        {
            foreach (ClipPlane plane in Planes)
                plane.ApplyTransform(transform);
            if (!Box.IsEmpty)
                Box = new BoundingBox3D(transform.Apply(Box.Min), transform.Apply(Box.Max));
        }

        /// <summary>Moves the indexed plane (the box, in box mode; every plane when they are linked).</summary>
        public void Translate(int index, Vector3D v)
        {
            if (Mode == ClipPlaneSetMode.Box)
            {
                if (!Box.IsEmpty)
                    Box = Box.Translate(v);
                return;
            }
            Transform3D move = Transform3D.CreateTranslation(v);
            if (Linked)
                Transform(move);
            else
                Get(index).ApplyTransform(move);
        }

        public void FitToBox(BoundingBox3D box)
        {
            Box = box;
            Range = box;
        }

        public ClipPlaneSet CreateCopy()
        {
            var copy = new ClipPlaneSet();
            copy.CopyFrom(this);
            return copy;
        }

        public void CopyFrom(ClipPlaneSet other)
        {
            SetState mine = Contents, theirs = other.Contents;
            if (ReferenceEquals(mine, theirs))
                return;
            mine.Planes.Clear();
            foreach (ClipPlane plane in theirs.Planes)
                mine.Planes.Add(plane.Copy());
            mine.Enabled = theirs.Enabled;
            mine.Mode = theirs.Mode;
            mine.CurrentPlaneIndex = theirs.CurrentPlaneIndex;
            mine.Linked = theirs.Linked;
            mine.Box = theirs.Box;
            mine.BoxRotation = theirs.BoxRotation;
            mine.Range = theirs.Range;
        }

        public bool ValueEquals(object other)
        {
            var set = other as ClipPlaneSet;
            if (set == null)
                return false;
            SetState a = Contents, b = set.Contents;
            if (a.Enabled != b.Enabled || a.Mode != b.Mode || a.CurrentPlaneIndex != b.CurrentPlaneIndex || a.Linked != b.Linked
                || a.Planes.Count != b.Planes.Count || !SameBox(a.Box, b.Box) || !SameBox(a.Range, b.Range))
                return false;
            for (int i = 0; i < a.Planes.Count; i++)
                if (!a.Planes[i].ValueEquals(b.Planes[i]))
                    return false;
            return true;
        }

        private static bool SameBox(BoundingBox3D a, BoundingBox3D b)
        {
            if (a.IsEmpty || b.IsEmpty)
                return a.IsEmpty == b.IsEmpty;
            return (a.Min - b.Min).Length == 0 && (a.Max - b.Max).Length == 0;
        }

        /// <summary>The rotation taking the Z axis onto n.</summary>
        private static Rotation3D RotationFromZ(UnitVector3D n)
        {
            var z = UnitVector3D.UnitZ;
            double dot = z.Dot(n);
            if (dot > 1 - 1e-12)
                return new Rotation3D();
            if (dot < -1 + 1e-12)
                return new Rotation3D(UnitVector3D.UnitX, System.Math.PI);
            return new Rotation3D(new UnitVector3D(z.Cross(n)), System.Math.Acos(dot));
        }
    }
}
