/*
 * Supplies a one-way WPF converter that renders a bound value as its ToString text followed by the
 * converter parameter's text. A markup extension creates one static instance on first use and
 * reuses it everywhere. A null value renders as an empty string, and converting back throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using Autodesk.Pelvotor.Gui.Common.View;

namespace Autodesk.Pelvotor.TakeoffPlugin.View
{
    [System.Windows.Markup.MarkupExtensionReturnType(typeof(ObjectAndParamToStringConverter))]
    public sealed class ObjectAndParamToStringConverterExtension : System.Windows.Markup.MarkupExtension
    {
        private static ObjectAndParamToStringConverter m_converter;

        public ObjectAndParamToStringConverterExtension()
            : base()
        {
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (m_converter == null)
            {
                m_converter = new ObjectAndParamToStringConverter();
            }
            return m_converter;
        }
    }

    /// <summary>
    /// This class appends the converter parameter to the string of the value.
    /// </summary>
    [ValueConversion(typeof(object), typeof(string))]
    sealed public class ObjectAndParamToStringConverter : ValueConverterBase<object, string, object>
    {
        protected override bool ConvertCore(object value, Type targetType, object parameter,
                                            CultureInfo culture, out string output )
        {
            // Output is set before the null check so that the early return still yields an empty
            // string.
            output = String.Empty;
            if (value == null)
            {
                return true; // No text to display
            }
            output = value.ToString();
            // For example, value 12 with parameter " m" gives "12 m", and a null parameter leaves
            // just "12".
            if (parameter != null)
            {
                output += parameter.ToString();
            }
            return true;
        }

        protected override bool ConvertBackCore(string value, Type targetType, object parameter,
                                                CultureInfo culture, out object output)
        {
            // The joined string cannot be split back into the value and its suffix, so two-way
            // bindings fail here.
            throw new NotSupportedException("Not feasible to convert string back to an object");
        }
}

}
