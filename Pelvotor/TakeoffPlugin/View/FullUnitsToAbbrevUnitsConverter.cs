using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.Gui.Common.View;
using System;
using System.Windows.Data;

namespace Autodesk.Pelvotor.TakeoffPlugin.View
{
    /// <summary>
    /// Converts a TakeoffUnits display string into its Unit abbreviation string
    /// </summary>
    [ValueConversion(typeof(string), typeof(string))]
    public sealed class FullUnitsToAbbrevUnitsConverter : ValueConverterBase<string, string, object>
    {
        #region Protected Methods
        protected override bool ConvertCore(string value, Type targetType, object parameter, System.Globalization.CultureInfo culture, out string output)
        {
            TakeoffUnits unit = default(TakeoffUnits);
            // The return value is ignored, so a display string that matches no unit leaves unit at
            // default(TakeoffUnits) and the abbreviation of that default is returned.
            LcTkUnit.GetUnitByDisplayString(value, ref unit);
            // The result of this lookup decides whether the conversion counts as successful.
            return LcTkUnit.GetAbbrevByUnit(unit, out output);
        }

        /// <summary>
        /// Binding back from an abbreviation is not possible, so only OneWay bindings may use this
        /// converter.
        /// </summary>
        protected override bool ConvertBackCore(string value, Type targetType, object parameter, System.Globalization.CultureInfo culture, out string output)
        {
            // Converting an abbreviation back to the display string is not supported
            throw new NotSupportedException();
        }
        #endregion
    }
}
