using Autodesk.Pelvotor.Gui.Common.View;
using System;
using System.Windows.Data;

namespace Autodesk.Pelvotor.TakeoffPlugin.View
{
    /// <summary>
    /// An Enum/Bool Converter for checking Radio buttons
    /// </summary>
    [ValueConversion(typeof(Enum), typeof(bool))]
    public sealed class EnumToBooleanConverter : ValueConverterBase<Enum, bool, object>
    {
        #region Protected Methods
        /// <summary>
        /// Converts an Enum value to a boolean
        /// </summary>
        /// <param name="value">The value to be converted</param>
        /// <param name="targetType">The target type to be converted to</param>
        /// <param name="parameter">Parameters that change the ways the conversion works</param>
        /// <param name="culture">The CultureInfo to affect the conversion process</param>
        /// <param name="output">Output with the converted value if successful</param>
        /// <returns>
        /// True if the conversion succeeded
        /// </returns>
        /// <exception cref="System.ArgumentException">If parameter isn't an enum in the form of an string</exception>
        protected override bool ConvertCore(Enum value, Type targetType, object parameter, System.Globalization.CultureInfo culture, out bool output)
        {
            output = false;
            if (value == null)
            {
                // Nothing to set
                return false;
            }

            // Rejects a parameter that names no member of the bound enum's type, so Enum.Parse
            // below cannot throw for an unknown name.
            if (!Enum.IsDefined(value.GetType(), parameter))
            {
                // If the parameter is not a valid Enum string
                return false;
            }

            // A non-string parameter yields false, so the parameter must be given as the member
            // name, such as ConverterParameter=Metric.
            var enumString = parameter as string;
            if (enumString == null)
            {
                return false;
            }

            var parameterValue = (Enum)Enum.Parse(value.GetType(), enumString);
            // True only for the radio button whose parameter names the current value; every other
            // button in the group gets false.
            output = value.Equals(parameterValue);
            return true;
        }
        /// <summary>
        /// Converts a Boolean into an Enum
        /// </summary>
        /// <param name="value">The value to be converted</param>
        /// <param name="targetType">The target type to be converted to</param>
        /// <param name="parameter">Parameters that change the ways the conversion works</param>
        /// <param name="culture">The CultureInfo to affect the conversion process</param>
        /// <param name="output">Output with the converted value if successful</param>
        /// <returns>
        /// True if the conversion succeeded
        /// </returns>
        /// <exception cref="System.ArgumentException">If parameter isn't an enum in the form of an string</exception>
        protected override bool ConvertBackCore(bool value, Type targetType, object parameter, System.Globalization.CultureInfo culture, out Enum output)
        {
            output = null;

            // An unchecked button reports success with a null output, leaving the selection to the
            // button that became checked.
            if (!value)
            {
                // Nothing to set
                return true;
            }

            // The target type must be the enum type itself, or the check and the parse below do
            // not match the bound property.
            if (!Enum.IsDefined(targetType, parameter))
            {
                // If the parameter is not a valid Enum string
                return false;
            }
            var enumString = parameter as string;
            if (enumString == null)
            {
                return false;
            }
            // A checked button writes back the enum member named by its parameter.
            output = (Enum)Enum.Parse(targetType, enumString);
            return true;
        }
        #endregion
    }
}
