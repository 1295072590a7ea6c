// Host API stand-in: the arithmetic of Autodesk.Pelvotor.Api.Transform3D that the section and object
// manipulation commands call. An affine transform: a 3x3 linear part and a translation, kept with the
// native block; p' = L p + t. Multiply(a, b) applies a first, then b.
using System;

namespace Autodesk.Pelvotor.Api
{
    public partial class Transform3D
    {
        internal sealed class Affine
        {
            public double[] L = { 1, 0, 0, 0, 1, 0, 0, 0, 1 };
            public double[] T = { 0, 0, 0 };
        }

        internal unsafe Affine Matrix
        {
            get { return NativeObjects.State<Affine>(m_handle.ToPointer()); }
        }

        private static Transform3D Make(double[] l, double[] t)
        {
            var result = new Transform3D();
            result.Matrix.L = l;
            result.Matrix.T = t;
            return result;
        }

        public Transform3D(Transform3D other)
            : this()
        {
            Matrix.L = (double[])other.Matrix.L.Clone();
            Matrix.T = (double[])other.Matrix.T.Clone();
        }

        public Transform3D(Rotation3D rotation)
            : this()
        {
            Matrix.L = RotationMatrix(rotation);
        }

        public static Transform3D CreateTranslation(Vector3D v)
        {
            return Make(new double[] { 1, 0, 0, 0, 1, 0, 0, 0, 1 }, new[] { v.X, v.Y, v.Z });
        }

        public Vector3D Translation
        {
            get { return new Vector3D(Matrix.T[0], Matrix.T[1], Matrix.T[2]); }
        }

        public static Transform3D Multiply(Transform3D first, Transform3D second)
        {
            double[] la = first.Matrix.L, ta = first.Matrix.T, lb = second.Matrix.L, tb = second.Matrix.T;
            var l = new double[9];
            for (int r = 0; r < 3; r++)
                for (int c = 0; c < 3; c++)
                    l[r * 3 + c] = lb[r * 3] * la[c] + lb[r * 3 + 1] * la[3 + c] + lb[r * 3 + 2] * la[6 + c];
            var t = new double[3];
            for (int r = 0; r < 3; r++)
                t[r] = lb[r * 3] * ta[0] + lb[r * 3 + 1] * ta[1] + lb[r * 3 + 2] * ta[2] + tb[r];
            return Make(l, t);
        }

        /// <summary>The transform followed by a translation by v.</summary>
        public static Transform3D TranslateRight(Vector3D v, Transform3D transform)
        {
            return Multiply(transform, CreateTranslation(v));
        }

        public Transform3D Inverse()
        {
            double[] m = Matrix.L;
            double det = m[0] * (m[4] * m[8] - m[5] * m[7]) - m[1] * (m[3] * m[8] - m[5] * m[6]) + m[2] * (m[3] * m[7] - m[4] * m[6]);
            if (det == 0)
                throw new InvalidOperationException("The transform cannot be inverted");
            var inv = new double[]
            {
                (m[4] * m[8] - m[5] * m[7]) / det, (m[2] * m[7] - m[1] * m[8]) / det, (m[1] * m[5] - m[2] * m[4]) / det,
                (m[5] * m[6] - m[3] * m[8]) / det, (m[0] * m[8] - m[2] * m[6]) / det, (m[2] * m[3] - m[0] * m[5]) / det,
                (m[3] * m[7] - m[4] * m[6]) / det, (m[1] * m[6] - m[0] * m[7]) / det, (m[0] * m[4] - m[1] * m[3]) / det,
            };
            double[] t = Matrix.T;
            var ti = new double[3];
            for (int r = 0; r < 3; r++)
                ti[r] = -(inv[r * 3] * t[0] + inv[r * 3 + 1] * t[1] + inv[r * 3 + 2] * t[2]);
            return Make(inv, ti);
        }

        public bool TolerantEquals(Transform3D other)
        {
            const double tolerance = 1e-6;
            for (int i = 0; i < 9; i++)
                if (Math.Abs(Matrix.L[i] - other.Matrix.L[i]) > tolerance)
                    return false;
            for (int i = 0; i < 3; i++)
                if (Math.Abs(Matrix.T[i] - other.Matrix.T[i]) > tolerance)
                    return false;
            return true;
        }

        public Point3D Apply(Point3D p)
        {
            double[] l = Matrix.L, t = Matrix.T;
            return new Point3D(
                l[0] * p.X + l[1] * p.Y + l[2] * p.Z + t[0],
                l[3] * p.X + l[4] * p.Y + l[5] * p.Z + t[1],
                l[6] * p.X + l[7] * p.Y + l[8] * p.Z + t[2]);
        }

        /// <summary>Scale, then rotation, then translation (about the origin).</summary>
        public Transform3DComponents Factor()
        {
            return Factor(Vector3D.Zero);
        }

        /// <summary>Scale and rotation about centre, then translation.</summary>
        public Transform3DComponents Factor(Vector3D centre)
        {
            double[] l = Matrix.L;
            // Columns of L are the scaled rotated axes.
            var sx = Math.Sqrt(l[0] * l[0] + l[3] * l[3] + l[6] * l[6]);
            var sy = Math.Sqrt(l[1] * l[1] + l[4] * l[4] + l[7] * l[7]);
            var sz = Math.Sqrt(l[2] * l[2] + l[5] * l[5] + l[8] * l[8]);
            var r = new[]
            {
                l[0] / sx, l[1] / sy, l[2] / sz,
                l[3] / sx, l[4] / sy, l[5] / sz,
                l[6] / sx, l[7] / sy, l[8] / sz,
            };
            // T = -L c + c + translation, so translation = T + L c - c.
            var lc = new[]
            {
                l[0] * centre.X + l[1] * centre.Y + l[2] * centre.Z,
                l[3] * centre.X + l[4] * centre.Y + l[5] * centre.Z,
                l[6] * centre.X + l[7] * centre.Y + l[8] * centre.Z,
            };
            double[] t = Matrix.T;
            return new Transform3DComponents(
                new Vector3D(sx, sy, sz),
                RotationFromMatrix(r),
                new Vector3D(t[0] + lc[0] - centre.X, t[1] + lc[1] - centre.Y, t[2] + lc[2] - centre.Z),
                centre);
        }

        internal static double[] RotationMatrix(Rotation3D q)
        {
            double x = q.A, y = q.B, z = q.C, w = q.D;
            return new[]
            {
                1 - 2 * (y * y + z * z), 2 * (x * y - z * w), 2 * (x * z + y * w),
                2 * (x * y + z * w), 1 - 2 * (x * x + z * z), 2 * (y * z - x * w),
                2 * (x * z - y * w), 2 * (y * z + x * w), 1 - 2 * (x * x + y * y),
            };
        }

        private static Rotation3D RotationFromMatrix(double[] m)
        {
            double trace = m[0] + m[4] + m[8];
            if (trace > 0)
            {
                double s = Math.Sqrt(trace + 1) * 2;
                return new Rotation3D((m[7] - m[5]) / s, (m[2] - m[6]) / s, (m[3] - m[1]) / s, s / 4);
            }
            if (m[0] > m[4] && m[0] > m[8])
            {
                double s = Math.Sqrt(1 + m[0] - m[4] - m[8]) * 2;
                return new Rotation3D(s / 4, (m[1] + m[3]) / s, (m[2] + m[6]) / s, (m[7] - m[5]) / s);
            }
            if (m[4] > m[8])
            {
                double s = Math.Sqrt(1 + m[4] - m[0] - m[8]) * 2;
                return new Rotation3D((m[1] + m[3]) / s, s / 4, (m[5] + m[7]) / s, (m[2] - m[6]) / s);
            }
            double s2 = Math.Sqrt(1 + m[8] - m[0] - m[4]) * 2;
            return new Rotation3D((m[2] + m[6]) / s2, (m[5] + m[7]) / s2, s2 / 4, (m[3] - m[1]) / s2);
        }

        internal static Transform3D Compose(Vector3D scale, Rotation3D rotation, Vector3D translation, Vector3D centre)
        {
            double[] r = RotationMatrix(rotation);
            var l = new double[9];
            for (int row = 0; row < 3; row++)
            {
                l[row * 3] = r[row * 3] * scale.X;
                l[row * 3 + 1] = r[row * 3 + 1] * scale.Y;
                l[row * 3 + 2] = r[row * 3 + 2] * scale.Z;
            }
            var t = new double[3];
            for (int row = 0; row < 3; row++)
                t[row] = -(l[row * 3] * centre.X + l[row * 3 + 1] * centre.Y + l[row * 3 + 2] * centre.Z) + centre[row] + translation[row];
            return Make(l, t);
        }
    }
}
