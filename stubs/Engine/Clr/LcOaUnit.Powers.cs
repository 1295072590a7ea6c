// Engine stand-in: more forms of the engine's unit conversion and printing (PelvoTor.clr.LcOaUnit,
// partial): a conversion applied power times (areas, volumes), with the target given as the engine's
// linear unit; printing with the unit symbol after the value; the symbol of a unit raised to a power.
namespace PelvoTor.clr
{
    public partial class LcOaUnit
    {
        public static double Convert(double v, Autodesk.Pelvotor.Api.Units from, Autodesk.Pelvotor.Api.Units to, int power)
        {
            for (int i = 0; i < power; i++)
                v = Convert(v, from, to);
            return v;
        }

        public static double Convert(double v, Autodesk.Pelvotor.Api.Units from, Linear to, int power)
        {
            return Convert(v, from, (Autodesk.Pelvotor.Api.Units)to, power);
        }

        public static void PrettyPrint(double value, Linear units, out string text, bool withUnits, int power = 1)
        {
            PrettyPrint(value, units, out text);
            if (!withUnits)
                return;
            string abbreviation;
            GetUnitAbbreviation(units, LcOaUnitProps.GetLinearFormatPref(), out abbreviation, power);
            text += " " + abbreviation;
        }

        public static void PrettyPrint(double value, Angular units, out string text, bool withUnits)
        {
            PrettyPrint(value, units, out text);
            if (!withUnits)
                return;
            string abbreviation;
            GetUnitAbbreviation(units, LcOaUnitProps.GetAngularFormatPref(), out abbreviation);
            text += abbreviation;
        }
    }
}
