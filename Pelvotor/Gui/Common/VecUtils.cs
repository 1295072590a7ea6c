using System;
using System.Drawing;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.ToolkitWrappers;

using AppRes = Autodesk.Pelvotor.Api.Application.Resources;

namespace Autodesk.Pelvotor.Gui.Common
{
    using PelvoTor.clr;

	public static class VecUtils
	{
		/// <summary>
		/// Converts a color vector which is clamped to the 0-1 range into a System.Drawing.Color of 0-255
		/// </summary>
		/// <param name="col">Color Vector</param>
		/// <returns>System.Drawing.Color where each component is between 0 and 255</returns>
		public static System.Drawing.Color FromColorVec_0to1(Autodesk.Pelvotor.Api.Color col)
		{
			// Clamping first keeps FromArgb within range; 0.5 becomes 127 because the cast
			// truncates.
			Vector3D clVec = VecUtils.ClampVec(0.0, 1.0, col.ToVector3D());
			System.Drawing.Color returnColor = System.Drawing.Color.FromArgb((int)(clVec[0] * 255.00), (int)(clVec[1] * 255.00), (int)(clVec[2] * 255.00));
			return returnColor;
		}


		/// <summary>
		/// Converts a color vector which is clamped to the 0-255 range into a System.Drawing.Color
		/// </summary>
		/// <param name="col">Color Vector</param>
		/// <returns>System.Drawing.Color where each component is between 0 and 255</returns>
		public static System.Drawing.Color FromColorVec_0to255(Vector3D col)
		{
			Vector3D clVec = VecUtils.ClampVec(0.0, 255.0, col);
			// Fractions are truncated, so 254.9 becomes 254.
			System.Drawing.Color returnColor = System.Drawing.Color.FromArgb((int)clVec[0], (int)clVec[1], (int)clVec[2]);
			return returnColor;
		}

		/// <summary>
		/// Converts a system color into the API color equivalent
		/// </summary>
		/// <param name="col">System.Drawing.Color</param>
		/// <returns>Autodesk.Pelvotor.Api.Color</returns>
		public static Autodesk.Pelvotor.Api.Color FromColor(System.Drawing.Color col)
		{
			return Autodesk.Pelvotor.Api.Color.FromByteRGB(col.R, col.G, col.B);
		}

		/// <summary>
		/// Clamps all components of a Vector between two boundary values
		/// </summary>
		/// <param name="min">Vector Component Minimum</param>
		/// <param name="max">Vector Component Maximum</param>
		/// <param name="vec">Vector to Clamp</param>
		/// <returns>Clamped result</returns>
		public static Vector3D ClampVec(double min, double max, Vector3D vec)
		{
			double[] cpVec = new double[3];
			for (int i = 0; i != 3; ++i)
			{
				double compT = vec[i];
				if (compT < min)
				{
					compT = min;
				}
				else if (compT > max)
				{
					compT = max;
				}
				cpVec[i] = compT;
			}
			return new Vector3D(cpVec[0], cpVec[1], cpVec[2]);
		}

		/// <summary>
		/// Converts a vector to a position
		/// </summary>
		/// <param name="vec">Vector3D</param>
		/// <returns>The position, or null if the vector is null</returns>
		public static Point3D ToPos(Vector3D vec)
		{
			if (vec == null)
			{
				return null;
			}
			return vec.ToPoint3D();
		}

		/// <summary>
		/// Converts a position to a vector
		/// </summary>
		/// <param name="pos">Point3D</param>
		/// <returns>The vector, or null if the position is null</returns>
		public static Vector3D FromPos(Point3D pos)
		{
			if (pos == null)
			{
				return null;
			}
			return pos.ToVector3D();
		}

		/// <summary>
		/// Converts the given vector from one unit to another
		/// </summary>
		/// <param name="vec">Values to convert</param>
		/// <param name="from">Unit being converted from</param>
		/// <param name="to">Unit being converted to</param>
		/// <returns>A vector with the converted values</returns>
		public static Vector3D ScaleUnits(Vector3D vec, Units from, Units to)
		{
			double[] ret = new double[3];
			for (int i = 0; i != 3; ++i)
			{
				ret[i] = PelvoTor.clr.LcOaUnit.Convert(vec[i], from, to);
			}
			return new Vector3D(ret[0], ret[1], ret[2]);
		}

		/// <summary>
		/// Converts the given vector from one angular unit to another
		/// </summary>
		/// <param name="vec">Values to convert</param>
		/// <param name="from">Angular unit being converted from</param>
		/// <param name="to">Angular unit being converted to</param>
		/// <returns>A vector with the converted values</returns>
		public static Vector3D ScaleUnits(Vector3D vec, LcOaUnitAngular from, LcOaUnitAngular to)
		{
			double[] ret = new double[3];
			for (int i = 0; i != 3; ++i)
			{
				ret[i] = LcOaUnit.Convert(vec[i], from, to);
			}
			return new Vector3D(ret[0], ret[1], ret[2]);
		}

		/// <summary>
		/// Determines the equivalence of two vectors using the default epsilon
		/// </summary>
		/// <param name="left">A vector left of the equals operation</param>
		/// <param name="right">A vector right of the equals operation</param>
		/// <returns>True if the two vectors are equivalent, false otherwise</returns>
		public static bool Equals(Vector3D left, Vector3D right)
		{
			return VecUtils.Equals(left, right, FloatUtils.COMMON_EPSILON);
		}

		/// <summary>
		/// Determines the equivalence of two vectors using an explicit epsilon
		/// </summary>
		/// <param name="left">A vector left of the eqals operation</param>
		/// <param name="right">A vector right of the equals operation</param>
		/// <param name="epsilon">Epsilon value to use for the equivalence calculation</param>
		/// <returns>True if the two vectors are equivalent, false otherwise</returns>
		public static bool Equals(Vector3D left, Vector3D right, double epsilon)
		{
            // Throws if left is null.
            return left.TolerantEquals (right, epsilon);
		}

		/// <summary>
		/// Parses formatted vector to a string using a common 4dp format string
		/// </summary>
		/// <param name="vec">Vector to parse</param>
		/// <returns>String representation of the vector</returns>
		public static string ParseVec(Vector3D vec)
		{
			// The layout comes from a resource string that must take three placeholders; values
			// are rounded to 4 places first.
			string format = AppRes.GetStringSafe("GenericGUI_ParseVec{0}{1}{2}");
			return string.Format(format, Math.Round (vec[0], 4), Math.Round (vec[1], 4), Math.Round (vec[2], 4));
		}

		/// <summary>
		/// Returns the Euler angles of a 'Rotation3D'
		/// </summary>
		/// <param name="rot">Rotation object to convert</param>
		/// <returns>Euler angles as a Vector3D</returns>
		public static Vector3D RotationXYZ(Rotation3D rot)
		{
            EulerAngleResult result = rot.ToEulerAngles();
            Vector3D ret = new Vector3D(result.X, result.Y, result.Z);

			return ret;
		}

		/// <summary>
		/// Creates a Rotation3D from a vector of Euler angles
		/// </summary>
		/// <param name="rotvec">Euler angles to convert</param>
		/// <returns>Rotation3D resulting from the calculation</returns>
		public static Rotation3D RotationFromXYZ(Vector3D rotvec)
		{
            Rotation3D ret = Rotation3D.CreateFromEulerAngles(rotvec[0], rotvec[1], rotvec[2]);

			return ret;
		}

		/// <summary>
		/// Gets the Euler angles of a rotation in the given angular unit
		/// </summary>
		/// <param name="rot">Input rotation</param>
		/// <param name="unit">Angular unit to use for the returned rotation</param>
		/// <returns>A result in the given unit converted from Api's internal degrees format</returns>
		public static Vector3D RotationXYZUnit(Rotation3D rot, LcOaUnitAngular unit)
		{
			Vector3D ret = RotationXYZ(rot);
			// The Euler angles come in degrees, so they are converted only from degrees.
			ret = ScaleUnits(ret, LcOaUnitAngular.eDEGREES, unit);

			return ret;
		}

		/// <summary>
		/// Gets a rotation from a unit rotation vector
		/// </summary>
		/// <param name="rotvec">Input rotation</param>
		/// <param name="unit">Angular unit the input vector is specified in</param>
		/// <returns>A rotation built from the vector converted to Api's internal degrees format</returns>
		public static Rotation3D RotationFromXYZUnit(Vector3D rotvec, LcOaUnitAngular unit)
		{
			Vector3D degs = ScaleUnits(rotvec, unit, LcOaUnitAngular.eDEGREES);
			return RotationFromXYZ(degs);
		}
	}

	public static class FloatUtils
	{
        public const double COMMON_EPSILON = 1e-5;

        /// <summary>
        /// Returns true if two doubles are equal to a given epsilon (machine precision limits).
        /// </summary>
		public static bool Equals (double left, double right, double epsilon)
        {
            // Strict comparisons, so a difference of exactly epsilon counts as unequal.
            return (left + epsilon > right && left - epsilon < right);
        }

        /// <summary>
        /// Returns true if two doubles are equal to the common epsilon (machine precision limits).
        /// </summary>
		public static bool Equals (double left, double right)
        {
            return Equals (left, right, COMMON_EPSILON);
		}

		/// <summary>
		/// Returns an epsilon corresponding to the user's decimal place preference.
		/// </summary>
		public static double UserDecimalPlacesEpsilon
		{
			get
			{
				int decPlaces = LcOaUnitProps.GetDecimalPlacesPref ();

				// 3 decimal places gives 0.001.
				double userEpsilon = Math.Pow (0.1, decPlaces);

				return userEpsilon;
			}
		}
	}
}
