// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcTkUnit, what the 2D takeoff converts by: a value between two
// takeoff units of the same kind (length, area, volume, mass), and a sheet's model units to the takeoff units of
// a unit group (metric sheets to metres, imperial ones to feet).
using Autodesk.Pelvotor.Api.Takeoff;

namespace Autodesk.Pelvotor.Api.Interop
{
    public static partial class LcTkUnit
    {
        private const double FeetPerMeter = 1.0 / 0.3048;
        private const double PoundsPerKilogram = 1.0 / 0.45359237;

        /// <summary>False (result unchanged) when the two units are not of one kind.</summary>
        public static bool Convert(double value, TakeoffUnits from, TakeoffUnits to, ref double result)
        {
            if (from == to)
            {
                result = value;
                return true;
            }
            double factor;
            if (!FactorToMetric(from, out factor, out int kind_from))
                return false;
            double factor_to;
            if (!FactorToMetric(to, out factor_to, out int kind_to) || kind_from != kind_to)
                return false;
            result = value * factor / factor_to;
            return true;
        }

        private static bool FactorToMetric(TakeoffUnits units, out double factor, out int kind)
        {
            factor = 1.0;
            kind = 0;
            switch (units)
            {
                case TakeoffUnits.Meters: kind = 1; return true;
                case TakeoffUnits.Feet: kind = 1; factor = 1.0 / FeetPerMeter; return true;
                case TakeoffUnits.SquareMeters: kind = 2; return true;
                case TakeoffUnits.SquareFeet: kind = 2; factor = 1.0 / (FeetPerMeter * FeetPerMeter); return true;
                case TakeoffUnits.CubicMeters: kind = 3; return true;
                case TakeoffUnits.CubicFeet: kind = 3; factor = 1.0 / (FeetPerMeter * FeetPerMeter * FeetPerMeter); return true;
                case TakeoffUnits.Kilograms: kind = 4; return true;
                case TakeoffUnits.Pounds: kind = 4; factor = 1.0 / PoundsPerKilogram; return true;
                default: return false;
            }
        }

        public static TakeoffUnits ConvertNWUnitsToTakeoffUnits(Units units, TakeoffUnitGroup group)
        {
            bool imperial = units == Units.Feet || units == Units.Inches || units == Units.Yards || units == Units.Miles
                || units == Units.Mils || units == Units.Microinches;
            switch (group)
            {
                case TakeoffUnitGroup.Length: return imperial ? TakeoffUnits.Feet : TakeoffUnits.Meters;
                case TakeoffUnitGroup.Area: return imperial ? TakeoffUnits.SquareFeet : TakeoffUnits.SquareMeters;
                case TakeoffUnitGroup.Volume: return imperial ? TakeoffUnits.CubicFeet : TakeoffUnits.CubicMeters;
                case TakeoffUnitGroup.Mass: return imperial ? TakeoffUnits.Pounds : TakeoffUnits.Kilograms;
                default: return TakeoffUnits.NoUnits;
            }
        }
    }
}
