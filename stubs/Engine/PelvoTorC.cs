// Engine stand-in: the native unit facility behind PelvoTor.clr.LcOaUnit, LcOaUnitProps and
// LcOaUnitState. Conversions use the units' definitions (a foot is 0.3048 m, a degree pi/180 rad); the
// unit preferences a caller sets are kept and read back, and a unit state is a snapshot of them (and of
// its partition's file units) that tells when they change. Display-format encoding has no stand-in
// meaning and gives 0.
using System;

internal static unsafe partial class PelvoTorC
{
    // --- LcOaUnit ------------------------------------------------------------------------------

    private static bool s_units_initialised;

    // Metres per unit, in the order of LcOaUnit.Linear.
    private static readonly double[] s_metres_per_unit =
    {
        1.0, 0.01, 0.001, 0.3048, 0.0254, 0.9144, 1000.0, 1609.344, 1e-6, 2.54e-5, 2.54e-8
    };

    // Radians per unit, in the order of LcOaUnit.Angular.
    private static readonly double[] s_radians_per_unit = { Math.PI / 180.0, 1.0 };

    internal static void LcOaUnit_Initialise()
    {
        s_units_initialised = true;
    }

    internal static void LcOaUnit_Terminate()
    {
        s_units_initialised = false;
    }

    internal static int LcOaUnit_IsInitialised()
    {
        return s_units_initialised ? 1 : 0;
    }

    internal static double LcOaUnit_ScaleFactor(int from, int to)
    {
        return s_radians_per_unit[from] / s_radians_per_unit[to];
    }

    internal static double LcOaUnit_ScaleFactorLinear(int from, int to)
    {
        return s_metres_per_unit[from] / s_metres_per_unit[to];
    }

    internal static double LcOaUnit_Convert(double v, int from, int to)
    {
        return v * LcOaUnit_ScaleFactor(from, to);
    }

    internal static double LcOaUnit_ConvertLinear(double v, int from, int to)
    {
        return v * LcOaUnit_ScaleFactorLinear(from, to);
    }

    internal static int LcOaUnit_EncodeLinearFormat(int units, int format)
    {
        return 0;
    }

    internal static int LcOaUnit_EncodeAngularFormat(int units, int format)
    {
        return 0;
    }

    internal static int LcOaUnit_GetMaxFractionalPrecision()
    {
        return 0;
    }

    internal static void LcOaUnit_SetupNames()
    {
    }

    // The class name the engine gives an object (see Module1.cxb).
    internal static string MarshalString(void* obj, sbyte* name)
    {
        return new string(Module1.cxb(obj, name));
    }

    // --- LcOaUnitProps: the user's unit preferences ---------------------------------------------

    private static int s_change_id;
    private static int s_linear_unit;
    private static int s_linear_format;
    private static int s_angular_unit;
    private static int s_angular_format;
    private static int s_decimal_places;
    private static int s_fractional_precision;

    internal static int LcOaUnitProps_GetChangeId() { return s_change_id; }
    internal static int LcOaUnitProps_GetLinearUnitPref() { return s_linear_unit; }
    internal static int LcOaUnitProps_GetLinearFormatPref() { return s_linear_format; }
    internal static int LcOaUnitProps_GetAngularUnitPref() { return s_angular_unit; }
    internal static int LcOaUnitProps_GetAngularFormatPref() { return s_angular_format; }
    internal static int LcOaUnitProps_GetDecimalPlacesPref() { return s_decimal_places; }
    internal static int LcOaUnitProps_GetFractionalPrecisionPref() { return s_fractional_precision; }

    internal static void LcOaUnitProps_SetLinearUnits(int value, int format)
    {
        s_linear_unit = value;
        s_linear_format = format;
        s_change_id++;
    }

    internal static void LcOaUnitProps_SetAngularUnits(int value, int format)
    {
        s_angular_unit = value;
        s_angular_format = format;
        s_change_id++;
    }

    internal static void LcOaUnitProps_SetDecimalPlacesPref(int value)
    {
        s_decimal_places = value;
        s_change_id++;
    }

    internal static void LcOaUnitProps_SetFractionalPrecisionPref(int value)
    {
        s_fractional_precision = value;
        s_change_id++;
    }

    // --- LcOaUnitState: a snapshot of the unit settings ------------------------------------------

    private sealed class UnitSnapshot
    {
        internal int linear, linear_format, angular, angular_format, linear_file;

        internal bool SameAs(UnitSnapshot o)
        {
            return linear == o.linear && linear_format == o.linear_format && angular == o.angular
                && angular_format == o.angular_format && linear_file == o.linear_file;
        }
    }

    // A partition's file units are the word at offset 140 (see PelvoTor.clr.LcOaPartition).
    private static UnitSnapshot Take(LcOaPartition* part)
    {
        return new UnitSnapshot
        {
            linear = s_linear_unit,
            linear_format = s_linear_format,
            angular = s_angular_unit,
            angular_format = s_angular_format,
            linear_file = part == null ? 0 : *(int*)((byte*)part + 140),
        };
    }

    internal static void* LcOaUnitState_new(uint size)
    {
        return Module1.@new(size);
    }

    internal static void LcOaUnitState_delete(void* p)
    {
        Module1.delete(p);
    }

    internal static LcOaUnitState* LcOaUnitState_LcOaUnitState(LcOaUnitState* state, LcOaPartition* part)
    {
        NativeObjects.State<Holder>(state).snapshot = Take(part);
        return state;
    }

    // Takes a new snapshot; true when it differs from the one held.
    internal static bool LcOaUnitState_UpdateHasChanged(LcOaUnitState* state, LcOaPartition* part)
    {
        Holder holder = NativeObjects.State<Holder>(state);
        UnitSnapshot now = Take(part);
        bool changed = holder.snapshot == null || !holder.snapshot.SameAs(now);
        holder.snapshot = now;
        return changed;
    }

    internal static int LcOaUnitState_GetLinear(LcOaUnitState* state) { return Snapshot(state).linear; }
    internal static int LcOaUnitState_GetLinearFormat(LcOaUnitState* state) { return Snapshot(state).linear_format; }
    internal static int LcOaUnitState_GetAngular(LcOaUnitState* state) { return Snapshot(state).angular; }
    internal static int LcOaUnitState_GetAngularFormat(LcOaUnitState* state) { return Snapshot(state).angular_format; }
    internal static int LcOaUnitState_LinearFile(LcOaUnitState* state) { return Snapshot(state).linear_file; }

    private sealed class Holder
    {
        internal UnitSnapshot snapshot;
    }

    private static UnitSnapshot Snapshot(LcOaUnitState* state)
    {
        return NativeObjects.State<Holder>(state).snapshot ?? new UnitSnapshot();
    }
}
