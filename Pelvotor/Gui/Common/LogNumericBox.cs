/*
 * Lets callers read and write the text box as a double. Writes format the number using the user's
 * decimal-places preference, and reads parse the text back.
 */
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Logic;

namespace Autodesk.Pelvotor.Gui.Common
{
    using PelvoTor.clr;
    /// <summary>
    /// Specialised text box containing a floating point number.
    /// </summary>
    public class LogNumericBox : LogNumericTextBox
    {
        /// <summary>
        /// Access to the float value.
        /// </summary>
        public double Value
        {
            get
            {
                double val = 0;
                // double.TryParse sets val to 0 when it fails, so empty or non-numeric text reads
                // as 0.
                TryParseValue(out val);
                return val;
            }

            set
            {
                int decimalPlaces = LcOaUnitProps.GetDecimalPlacesPref();
                Text = LcUStringBufferFormat.FormatLocalizedFloat(value, decimalPlaces);
            }
        }

        public bool TryParseValue(out double value)
        {
            return double.TryParse(Text, out value);
        }
        public LogNumericBox()
            : base()
        { }
    }
}
