/*
 * Checks a property value under a given culture and returns a message string.
 */
using System;
using System.Globalization;
using System.Windows.Controls;

namespace Autodesk.Pelvotor.Gui.Common.VM
{
    public interface IPropertyValidation
    {
        String Validate(Object property_data, CultureInfo culture_info);
    }
}
