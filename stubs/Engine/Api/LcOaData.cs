// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOaData, the engine's printer of data values. Called
// members only: a value prints in the given units (lengths are held in meters, angles in radians),
// with the unit's abbreviation when withUnits; other values print as themselves.
namespace Autodesk.Pelvotor.Api.Interop
{
    using PelvoTor.clr;

    public static partial class LcOaData
    {
        public static bool ConvertAndPrettyPrint(VariantData value, Units linearUnits, LcOaUnit.Angular angularUnits, out string output, bool withUnits)
        {
            string abbreviation = null;
            if (value.DataType == VariantDataType.DoubleLength)
            {
                LcOaUnit.PrettyPrint(LcOaUnit.Convert(value.ToDoubleLength(), Units.Meters, linearUnits), linearUnits, out output);
                LcOaUnit.GetUnitAbbreviation(linearUnits, LcOaUnitProps.GetLinearFormatPref(), out abbreviation);
            }
            else if (value.DataType == VariantDataType.DoubleAngle)
            {
                LcOaUnit.PrettyPrint(LcOaUnit.Convert(value.ToDoubleAngle(), LcOaUnit.Angular.eRADIANS, angularUnits), angularUnits, out output);
                LcOaUnit.GetUnitAbbreviation(angularUnits, LcOaUnitProps.GetAngularFormatPref(), out abbreviation);
            }
            else
            {
                output = value.ToString();
            }
            if (withUnits && !string.IsNullOrEmpty(abbreviation))
                output += " " + abbreviation;
            return true;
        }
    }
}
