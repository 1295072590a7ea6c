/*
 * Blanks out a string for display unless the boolean converter parameter is true, in which case
 * the string passes through unchanged; conversion always reports success, and converting back
 * throws NotSupportedException.
 */
using Autodesk.Pelvotor.Gui.Common.View;
using System;
using System.Globalization;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    internal class HideIfOffConverter : ValueConverterBase<string, string, bool> 
    {
        protected override bool ConvertCore(string value, Type targetType, bool parameter, CultureInfo culture, out string output)
        {
            if (parameter)
                output = value;
            else
                output = "";
            return true;
        }

        protected override bool ConvertBackCore(string value, Type targetType, bool parameter, CultureInfo culture, out string output)
        {
            throw new NotSupportedException();
        }
    }
}
