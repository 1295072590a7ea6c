// Engine stand-in: Autodesk.Pelvotor.Api.Interop.Matrix3, the 3x3 homogeneous matrix of the engine's 2D takeoff
// API (row vector convention: x' = x*m00 + y*m10 + m20, y' = x*m01 + y*m11 + m21, w = x*m02 + y*m12 + m22).
using System;

namespace Autodesk.Pelvotor.Api.Interop
{
    public class Matrix3
    {
        private readonly double[,] m_values = { { 1, 0, 0 }, { 0, 1, 0 }, { 0, 0, 1 } };

        public double Get(int row, int column)
        {
            return m_values[row, column];
        }

        public void Set(int row, int column, double value)
        {
            m_values[row, column] = value;
        }

        public bool IsIdentity()
        {
            for (int r = 0; r < 3; r++)
                for (int c = 0; c < 3; c++)
                    if (Math.Abs(m_values[r, c] - (r == c ? 1.0 : 0.0)) > 1e-12)
                        return false;
            return true;
        }
    }
}
