// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOaData: the parse of a value the user typed, in
// the current culture, as the given kind of value; a length is typed in the display units and kept in
// the model's, an angle is typed in degrees and kept in radians. Text that does not parse leaves the
// value as it was (false).
using System;
using System.Globalization;

namespace Autodesk.Pelvotor.Api.Interop
{
    public static partial class LcOaData
    {
        public static bool ParseLocalisedStringAndConvert(string text, VariantDataType type, Units displayUnits, Units modelUnits, VariantData output)
        {
            text = (text ?? string.Empty).Trim();
            var culture = CultureInfo.CurrentCulture;
            double d;
            switch (type)
            {
                case VariantDataType.Double:
                case VariantDataType.DoubleLength:
                case VariantDataType.DoubleAngle:
                    if (!double.TryParse(text, NumberStyles.Float, culture, out d))
                        return false;
                    if (type == VariantDataType.DoubleLength)
                        d = PelvoTor.clr.LcOaUnit.Convert(d, displayUnits, modelUnits);
                    else if (type == VariantDataType.DoubleAngle)
                        d = d * Math.PI / 180.0;
                    output.Assign(type, d);
                    return true;
                case VariantDataType.Int32:
                    int i;
                    if (!int.TryParse(text, NumberStyles.Integer, culture, out i))
                        return false;
                    output.Assign(type, i);
                    return true;
                case VariantDataType.Boolean:
                    bool b;
                    if (!bool.TryParse(text, out b))
                        return false;
                    output.Assign(type, b);
                    return true;
                case VariantDataType.DateTime:
                    DateTime t;
                    if (!DateTime.TryParse(text, culture, DateTimeStyles.None, out t))
                        return false;
                    output.Assign(type, t);
                    return true;
                case VariantDataType.NamedConstant:
                    output.Assign(type, new NamedConstant(text));
                    return true;
                default:
                    output.Assign(VariantDataType.DisplayString, text);
                    return true;
            }
        }
    }
}
