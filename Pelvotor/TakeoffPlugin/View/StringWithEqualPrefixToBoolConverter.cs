/*
 * Shows any bound value as its ToString text and turns edited text back into a double. Blank text
 * gives null, and a plain number is parsed directly. Any other text is treated as a formula: it
 * gets a leading '=' if it lacks one and is evaluated by
 * CommonUtilities.CalculateConstantExpressionFormula.
 */
using Autodesk.Pelvotor.Gui.Common.View;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Autodesk.Pelvotor.TakeoffPlugin.View
{
    [ValueConversionAttribute(typeof(object), typeof(string))]
    public sealed class StringWithEqualPrefixToBoolConverter : ValueConverterBase<object,string,object>
    {
        protected override bool ConvertCore(object value, Type targetType, object parameter, CultureInfo culture, out string output)
        {
            output = value.ToString();
            return true;
        }

        protected override bool ConvertBackCore(string value, Type targetType, object parameter, CultureInfo culture, out object output)
        {
            // Only leading spaces are removed, so text made only of spaces becomes empty, converts
            // to null and still counts as success.
            value = value.TrimStart(' ');
            output = null;
            bool success = false;
            if (string.IsNullOrEmpty(value))
            {
                success = true;
            }
            else 
            {
                double result = 0;
                success = double.TryParse(value, out result);

                if (!success)
                {
                    if (!value.StartsWith("="))
                    {
                        // For example '2*3' becomes '=2*3' before evaluation, while '=2*3' is
                        // passed on unchanged.
                        value = "=" + value;
                    }
                    success = CommonUtilities.CalculateConstantExpressionFormula(value, out result);
                }  

                if (success)
                {
                    output = result;    // we set the output to be a double if converted successfully
                }
            }

            return success;
        }
    }
}
