using System;
using PelvoTor.clr;
using PelvoTor.Gui;

namespace PelvoTor.CommonGUI {

    public static class VecUtils {
        /// <summary>
        /// Transforms the supplied (OIV colour vec) to a .NET colour value
        /// </summary>
        /// <param name="vec">The vector (colour range 0-1)</param>
        /// <returns>The .NET colour value</returns>
        public static System.Drawing.Color FromColorVec_0to1(LcLVec3f vec) {
            // Components are clamped first so that out-of-range inputs cannot give FromArgb a
            // value outside 0 to 255. Example: 1.2 becomes 1.0 and then 255; 0.5 becomes 127
            // because the cast truncates.
            ClampVec(0.0, 1.0, ref vec);
            System.Drawing.Color colour = System.Drawing.Color.FromArgb(
                (int)(vec.GetValue(0) * 255.0),
                (int)(vec.GetValue(1) * 255.0),
                (int)(vec.GetValue(2) * 255.0));
            return colour;
        }

        /// <summary>
        /// Transforms the supplied (OIV colour vec) to a .NET colour value
        /// </summary>
        /// <param name="vec">The vector (colour range 0-255)</param>
        /// <returns>The .NET colour value</returns>
        public static System.Drawing.Color FromColorVec_0to255(LcLVec3f vec) {
            // Clamped to 0 to 255 and truncated. Example: 127.9 gives 127 and 300 gives 255.
            ClampVec(0.0, 255.0, ref vec);
            System.Drawing.Color colour = System.Drawing.Color.FromArgb(
                (int)vec.GetValue(0),
                (int)vec.GetValue(1),
                (int)vec.GetValue(2));
            return colour;
        }

        /// <summary>
        /// Transforms the supplied .NET colour value back to an OIV vector (colour range 0.0 - 1.0)
        /// </summary>
        /// <param name="col">The .NET colour value</param>
        /// <returns>The OIV colour vec</returns>
        public static LcLVec3f FromColor(System.Drawing.Color col) {
            LcLVec3f vec = new LcLVec3f();
            // Inverse of FromColorVec_0to1 except for truncation: 127 becomes about 0.498, which
            // converts back to 127.
            vec.SetValue((double)(col.R) / 255.0,
                (double)(col.G) / 255.0,
                (double)(col.B) / 255.0);
            return vec;
        }

        /// <summary>
        /// Ensures that the component values of the supplied vector are within bounds
        /// </summary>
        public static void ClampVec(double min, double max, ref LcLVec3f vec) {
            for (int i = 0; i != 3; ++i) {
                double val = vec.GetValue(i);
                // Only components that are out of range are written back; values already in range
                // are left untouched.
                if (val < min)
                    val = min;
                else if (val > max)
                    val = max;
                else
                    continue;
                vec.Set(i, val);
            }
        }

        /// <summary>
        /// Create a position from a vector
        /// </summary>
        public static LcLPos3f ToPos(LcLVec3f vec) {
            // A null input gives a null result rather than an exception; FromPos follows the same
            // rule.
            if (vec == null)
                return null;

            LcLPos3f pos = new LcLPos3f(
                vec.GetValue(0),
                vec.GetValue(1),
                vec.GetValue(2));
            return pos;
        }

        /// <summary>
        /// Create a vector from a position
        /// </summary>
        public static LcLVec3f FromPos(LcLPos3f pos) {
            if (pos == null)
                return null;

            LcLVec3f vec = new LcLVec3f(
                pos.GetValue(0),
                pos.GetValue(1),
                pos.GetValue(2));
            return vec;
        }

        /// <summary>
        /// Converts the units of the supplied linear vector from their current
        /// units to the target units. Since the scaling is the same for all dimensions we
        /// don't need to transform the distance relative to vector scale and then back.
        /// BEWARE: Modifies the supplied vector directly
        /// </summary>
        public static void ScaleUnits(ref LcLVec3f vec, LcOaUnit.Linear from, LcOaUnit.Linear to) {
            for (int i = 0; i != 3; ++i) {
                double val = vec.GetValue(i);
                // Every component uses the same factor, so converting each one separately matches
                // scaling the whole vector.
                val = LcOaUnit.Convert(val, from, to);
                vec.Set(i, val);
            }
        }

        /// <summary>
        /// Converts the units of the supplied angular vector from their current
        /// units to the target units. Since the scaling is the same for all dimensions we
        /// don't need to transform the distance relative to vector scale and then back.
        /// BEWARE: Modifies the supplied vector directly
        /// </summary>
        public static void ScaleUnits(ref LcLVec3f vec, LcOaUnit.Angular from, LcOaUnit.Angular to) {
            for (int i = 0; i != 3; ++i) {
                double val = vec.GetValue(i);
                val = LcOaUnit.Convert(val, from, to);
                vec.Set(i, val);
            }
        }

        /// <summary>
        /// Copy the supplied vector
        /// </summary>
        public static LcLVec3f Copy(LcLVec3f from) {
            LcLVec3f clone = new LcLVec3f(
                from.GetValue(0),
                from.GetValue(1),
                from.GetValue(2));
            return clone;
        }

        /// <summary>
        /// Return true if the components in the two vectors are more or less the same
        /// </summary>
        public static bool Equals(LcLBaseVec3f left, LcLBaseVec3f right) {
            // Uses a fixed absolute tolerance of 1e-5, which can be too tight for large
            // coordinates.
            return Equals(left, right, FloatUtils.COMMON_EPSILON);
        }

        /// <summary>
        /// Return true if the dimensions of the two vectors are within +/- epsilon of each other
        /// </summary>
        public static bool Equals(LcLBaseVec3f left, LcLBaseVec3f right, double epsilon) {
            return
                FloatUtils.Equals(left.GetValue(0), right.GetValue(0), epsilon) &&
                FloatUtils.Equals(left.GetValue(1), right.GetValue(1), epsilon) &&
                FloatUtils.Equals(left.GetValue(2), right.GetValue(2), epsilon);
        }

        public static string ParseVec(LcLBaseVec3f vec) {
            string fmt_str = NWString.GetResString("GenericGUI_ParseVec{0}{1}{2}");
            // Each component is rounded to 4 decimal places before formatting. Example: 1.234567
            // is shown as 1.2346.
            return String.Format(fmt_str, Math.Round(vec.GetValue(0), 4), Math.Round(vec.GetValue(1), 4), Math.Round(vec.GetValue(2), 4));
        }

        /// <summary>
        /// Factors a transform into its scale, scale direction, rotation and translation
        /// </summary>
        public static void FactorTransform(LcLTransform3f transform, out LcLVec3f scale, out LcLRotation3f scaleDirection, out LcLRotation3f rot, out LcLVec3f trans) {
            scale = new LcLVec3f();
            scaleDirection = new LcLRotation3f();
            rot = new LcLRotation3f();
            trans = new LcLVec3f();
            transform.Factor(scale, scaleDirection, rot, trans);
        }

        /// <summary>
        /// Factors a rotation transform to retrieve the rotation angles
        /// </summary>
        public static LcLVec3f RotationXYZ(LcLRotation3f rot) {
            double x = 0.0, y = 0.0, z = 0.0;
            rot.FactorEulerXYZ(ref x, ref y, ref z);
            LcLVec3f rotvec = new LcLVec3f(x, y, z);
            return rotvec;
        }

        /// <summary>
        /// Builds a rotation transform from a triplet of Euler angles
        /// </summary>
        public static LcLRotation3f RotationFromXYZ(LcLVec3f rotvec) {
            LcLRotation3f rot = new LcLRotation3f();
            rot.SetEulerXYZ(rotvec.GetValue(0), rotvec.GetValue(1), rotvec.GetValue(2));
            return rot;
        }

        /// <summary>
        /// Factors a rotation transform to retrieve the rotation angles, converts the result to the supplied unit
        /// </summary>
        public static LcLVec3f RotationXYZUnit(LcLRotation3f rot, LcOaUnit.Angular unit) {
            LcLVec3f rotvec = RotationXYZ(rot);
            // FactorEulerXYZ gives radians; the result is converted to the requested unit for
            // display.
            ScaleUnits(ref rotvec, LcOaUnit.Angular.eRADIANS, unit);
            return rotvec;
        }

        /// <summary>
        /// Builds a rotation transform from a triplet of Euler angles, converted from the supplied unit
        /// </summary>
        public static LcLRotation3f RotationFromXYZUnit(LcLVec3f rotvec, LcOaUnit.Angular unit) {
            // The input is copied first because ScaleUnits changes its argument in place and the
            // caller's vector must stay unchanged.
            LcLVec3f mut = Copy(rotvec);
            ScaleUnits(ref mut, unit, LcOaUnit.Angular.eRADIANS);
            return RotationFromXYZ(mut);
        }

        /// <summary>
        /// Factors the matrix to retrieve the rotation
        /// </summary>
        public static LcLRotation3f FactorRotation(LcLTransform3f trans) {
            LcLRotation3f rot = new LcLRotation3f();
            LcLVec3f a = new LcLVec3f();
            LcLRotation3f b = new LcLRotation3f();
            LcLVec3f c = new LcLVec3f();
            // Factor fills all four outputs; only the rotation is kept and the scale and
            // translation are thrown away.
            trans.Factor(a, b, rot, c);
            return rot;
        }

        /// <summary>
        /// Factors a transformation to retrieve only the scale
        /// </summary>
        public static LcLVec3f FactorScale(LcLTransform3f trans, out LcLRotation3f angle) {
            angle = new LcLRotation3f();
            LcLVec3f scale = new LcLVec3f();
            LcLRotation3f rot = new LcLRotation3f();
            LcLVec3f c = new LcLVec3f();
            trans.Factor(scale, angle, rot, c);
            return scale;
        }

        /// <summary>
        /// Factors a transformation to retrieve its components
        /// </summary>
        public static LcLComponentAffine3f FactorComponents(LcLTransform3f transform) {
            LcLComponentAffine3f mut = new LcLComponentAffine3f();
            transform.Factor(mut);
            return mut;
        }

        /// <summary>
        /// Factors a transformation to retrieve its components, scaling around the supplied worldspace point
        /// </summary>
        public static LcLComponentAffine3f FactorComponents(LcLTransform3f transform, LcLVec3f worldCentre) {
            // A null centre falls back to factoring about the default origin.
            if (worldCentre == null)
                return FactorComponents(transform);

            LcLComponentAffine3f comps = new LcLComponentAffine3f();
            transform.Factor(worldCentre, comps);
            return comps;
        }

        /// <summary>
        /// Compose an independent component transform into a regular object-space transform
        /// </summary>
        public static LcLTransform3f ComposeTransform(LcLComponentAffine3f transform) {
            LcLTransform3f obj = new LcLTransform3f();
            transform.Combine(obj);
            return obj;
        }
    }

    /// <summary>
    /// Utility functions for comparing floats within a certain epsilon (i.e. always compare floats using these as
    /// rounding errors when you store 0.5 in a float will show up)
    /// </summary>
    public static class FloatUtils {

        public const double COMMON_EPSILON = 0.00001;

        /// <summary>
        /// Return true if the supplied IEEE floats are within epsilon of equal
        /// </summary>
        public static bool Equals(double left, double right, double epsilon) {
            // The comparison is strict, so values exactly epsilon apart count as unequal.
            return ((left + epsilon > right) && (left - epsilon < right));
        }

        /// <summary>
        /// Return true if the supplied IEEE floats are within epsilon of equal
        /// </summary>
        public static bool Equals(double left, double right) {
            return Equals(left, right, COMMON_EPSILON);
        }

        /// <summary>
        /// Gets epsilon for this user's settings (i.e. 1/10^(decimal places > a threshold)). Useful for deciding whether
        /// a readout number mis-match is because of rounding
        /// </summary>
        public static double UserDecimalPlacesEpsilon {
            get {
                int decimals = LcOaUnitProps.GetDecimalPlacesPref();
                // Example: 3 decimal places gives 0.1^3, which is 0.001.
                return Math.Pow(0.1, decimals);
            }
        }
    }
}
